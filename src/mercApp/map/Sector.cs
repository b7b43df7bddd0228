using mercApp.core;
using UnityEngine;

namespace mercApp.map {
/// <summary>
/// Sector.
/// </summary>
public class Sector : MonoBehaviour {
    /// <summary>
    /// Same as Region, but only material slot 0 changes; any other slots are kept.
    /// </summary>
    public MeshRenderer mesh;

    /// <summary>The shared materials available for use.</summary>
    public Material[] sharedMaterials;

    /// <summary>
    /// Lazy loaded exclusive material. Only created if the color doesn't match
    /// any from the shared materials.
    /// </summary>
    private Material _exclusiveMaterial;

    /// <summary>
    /// Sets the color from one of the shared materials, or else it
    /// lazy creates the exclusive material if the color doesn't match.
    /// </summary>
    private void SharedOrExclusiveColor(Color color) {
        foreach(Material sharedMaterial in sharedMaterials) {
            if(sharedMaterial.color.RoughlyEquals(color)) {
                // sharedMaterials returns a copy, so the array is edited and then assigned back.
                Material[] mats = mesh.sharedMaterials;
                mats[0] = sharedMaterial;
                mesh.sharedMaterials = mats;
                return;
            }
        }

        if(_exclusiveMaterial == null) {
            _exclusiveMaterial = new Material(mesh.sharedMaterials[0]);
        }

        _exclusiveMaterial.color = color;
        Material[] mts = mesh.sharedMaterials;
        mts[0] = _exclusiveMaterial;
        mesh.sharedMaterials = mts;
    }

    /// <summary>
    /// Determines whether to use a shared material, or a unique
    /// material, and sets it based on the passed in color.
    /// </summary>
    public void SetColor(Color color) {
        SharedOrExclusiveColor(color);
    }
}
}
