/*
 * Swaps the map region for the group war's sectors and back. ShowSectors recolors every sector
 * before hiding the region and its state icon, and HideSectors reverses the visibility.
 */
using System;
using mercApp.models;
using UnityEngine;

namespace mercApp.map {
/// <summary>
/// The group war region; like RegionController, but its scene sectors match
/// Models.group.groupWar.sectors by index.
/// </summary>
public class GroupWarRegionController : ARegionController {
    public Sector[] sectors;

    public void ShowSectors() {
        UpdateSectors();
        region.SetActive(false);
        stateIcon.SetActive(false);
    }

    /// <summary>
    /// Requires Models.group.groupWar to hold at least as many sectors as this array. When choosing
    /// a color, a running battle wins over an owner.
    /// </summary>
    public void UpdateSectors() {
        for(int i = 0; i < sectors.Length; i++) {
            var sector = sectors[i];
            Group.GroupWar.Sector warSector = Models.group.groupWar.sectors[i];

            sector.SetActive(true);
            if(warSector.GetActiveBattle() != null) {
                sector.SetColor(MapColors.battledSector);
            } else if(warSector.owner != null) {
                sector.SetColor(MapColors.conqueredSector);
            } else {
                sector.SetColor(MapColors.freeSector);
            }
        }
    }

    /// <summary>
    /// Returns -1 when no sector owns the given object.
    /// </summary>
    public int GetSectorIndex(GameObject go) {
        return Array.FindIndex(sectors, sector => sector.gameObject == go);
    }

    public void HideSectors() {
        region.SetActive(true);
        foreach(var sector in sectors) {
            sector.SetActive(false);
        }
        stateIcon.SetActive(true);
    }
}
}
