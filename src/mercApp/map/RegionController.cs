/*
 * Controls one region's sector objects: the camera center used to frame them, showing or hiding
 * them in place of the region mesh and state icon, and coloring each from the map model.
 */
using mercApp.core.unitystuff;
using mercApp.models;
using scene;
using System;
using UnityEngine;

namespace mercApp.map {
public class RegionController : ARegionController {
    public Sector[] sectors;

    /// <summary>
    /// The camera center when the regions sectors are shown (as opposed to the regions pin/icon).
    /// </summary>
    /// <returns></returns>
    public CameraState GetCenter() {
        // Turns the mesh bounds center into local space and negates it. Example: a local center
        // (2, 0, 3) becomes (-2, 0, -3), and the camera position is (-2, 2, 0), with z going into
        // y plus 5.
        Vector3 pos = this.transform.InverseTransformPoint(region.mesh.bounds.center) * -1;
        return new CameraState(new Vector3(pos.x, pos.z + 5.0f, 0), MapCameraController.STATE_DEFAULT.rotation,
                               33.0f, 1.9f, false);
    }

    public void SetDisplayMode(RegionDisplayMode mode) {
        region.SetColor(mode.color);
    }

    public void ShowSectors() {
        // Sectors are colored before they are shown, and the region mesh and icon are hidden so
        // the two views never overlap.
        UpdateSectors();
        region.SetActive(false);
        stateIcon.SetActive(false);
    }

    public void UpdateSectors() {
        for(int i = 0; i < sectors.Length; i++) {
            var sector = sectors[i];
            // Sector object i takes its state from Models.map.sectors[i], so that list must have
            // at least as many entries as this array.
            Map.Sector mapSector = Models.map.sectors[i];

            sector.SetActive(true);
            // An active battle takes color precedence over liberation.
            if(mapSector.IsBattleActive()) {
                sector.SetColor(MapColors.battledSector);
            } else if(mapSector.isLiberated) {
                sector.SetColor(MapColors.conqueredSector);
            } else {
                sector.SetColor(MapColors.freeSector);
            }
        }
    }

    public int GetSectorIndex(GameObject go) {
        // Returns -1 when the object is not one of this region's sectors. Callers use that value
        // to ignore the tap.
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
