/*
 * Fills a pooled list of loot rows and a localized title for a map region. Rows are recycled from
 * a pool built from the prefab, and Mark/Trim bracket each refill.
 */
using System.Collections.Generic;
using mercApp.core;
using mercApp.models;
using scene;
using UnityEngine;
using UnityEngine.UI;

public class SectorDetails : MonoBehaviour {
    public Text titleText;

    public GameObject lootContainer;
    public SectorDetailLoot lootPrefab;

    private GOPool<SectorDetailLoot> _lootPool;

    public void SetRegion(string name, Dictionary<string, int> loot) {
        // The pool is created lazily on first use, so lootPrefab must be assigned before the first
        // call.
        if(_lootPool == null) {
            _lootPool = GOPool.Create(lootPrefab);
        }

        titleText.text = Models.i18n.Get("map.targetDetails", "name", name);

        // Mark is called before AddTo and Trim after the loop, so rows from an earlier call are
        // reused by the new entries and any left over are trimmed.
        _lootPool.Mark();
        foreach(var entry in loot) {
            // Every loot key must exist in ResourceHolder.rewardImagesNamed, or the dictionary
            // indexer throws.
            _lootPool.AddTo(lootContainer).SetData(ResourceHolder.rewardImagesNamed[entry.Key], entry.Value);
        }
        _lootPool.Trim();
    }
}
