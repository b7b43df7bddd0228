using UnityEngine;

namespace mercApp.map {
/// <summary>
/// A clickable region of the map with its mesh and its state icon.
/// </summary>
public abstract class ARegionController : MonoBehaviour {
    public int regionID;
    public Region region;

    /// <summary>
    /// Holds one child per icon state, named by the state ("active", "money", a ware type).
    /// </summary>
    public GameObject stateIcon;

    /// <summary>
    /// Shows the icon child named state; "none" or any unknown state shows none.
    /// </summary>
    public void SetState(string state) {
        foreach(Transform child in stateIcon.transform) {
            child.gameObject.SetActive(child.name == state);
        }
    }
}
}
