using mercApp.core;
using UnityEngine;

namespace mercApp.map {
/// <summary>
/// Recolours a mesh, reusing a shared material when the colour roughly matches one, so batching is
/// kept.
/// </summary>
public sealed class Region : MonoBehaviour {

    public MeshRenderer mesh;

    /// <summary>The shared materials available for use.</summary>
    public Material[] sharedMaterials;

    /// <summary>
    /// Lazy loaded exclusive material. Only created if the color doesn't match
    /// any from the shared materials.
    /// </summary>
    private Material _exclusiveMaterial;

    /// <summary>Sets the color from one of the shared materials, or else it
    /// lazy creates the exclusive material if the color doesn't match.</summary>
    private void SharedOrExclusiveColor(Color color) {
        foreach(var sharedMaterial in sharedMaterials) {
            if(sharedMaterial.color.RoughlyEquals(color)) {
                mesh.sharedMaterial = sharedMaterial;
                return;
            }
        }

        // One exclusive copy per region is reused for every unmatched colour, so materials are not
        // created on each change.
        if(_exclusiveMaterial == null) {
            _exclusiveMaterial = new Material(mesh.sharedMaterial);
        }

        _exclusiveMaterial.color = color;
        mesh.sharedMaterial = _exclusiveMaterial;
    }

    /// <summary>Determines whether to use a shared material, or a unique
    /// material, and sets it based on the passed in color.</summary>
    public void SetColor(Color color) {
        SharedOrExclusiveColor(color);
    }
}
}
