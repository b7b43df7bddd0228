/*
 * Fills the map marker's two labels with localized text for a region.
 */
using mercApp.models;
using mercApp.scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace mercApp.map {
public sealed class RegionDetails : MonoBehaviour {

    public Text txtTarget;
    public Text txtRegion;

    public void SetRegion(ARegionController region) {
        txtTarget.text = Models.i18n.Get("map.targetRegion") +
                         (region.regionID <= 24 ? " " + region.regionID.ToString("N0") : string.Empty);
        txtRegion.text = Models.i18n.Get("map.targetDetails",
                                            "name", Models.map.GetRegionName(region.regionID));
    }
}
}
