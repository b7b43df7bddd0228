/*
 * Map icon for one transport. It swaps its sprite by transport state and, on click, opens
 * transport details or the outposts page.
 */
using mercApp.models;
using prefabs;
using UnityEngine;
using UnityEngine.UI;

namespace mercApp.map {
public class TransportIcon : MonoBehaviour {
    /// <summary>
    /// Must be a key of Models.map.transports, or the indexer in OnClick throws.
    /// </summary>
    public string type;

    public Image icon;
    public Sprite transporting;
    public Sprite returning;
    public Sprite blocked;

    public void SetTransporting() {
        icon.sprite = transporting;
    }

    public void SetReturning() {
        icon.sprite = returning;
    }

    public void SetBlocked() {
        icon.sprite = blocked;
    }

    public void OnClick()
    {

        // A pending transport sector opens its details window. Without one, the outposts page
        // opens on this icon's type.
        Map.TransportSector transportSector = Models.map.TransportSectorOrDefault(Models.map.transports[type].outpostID);
        if (transportSector != null) {
            // Pending transport show details.
            Window.Show<TransportDetailsPage>(p => p.SetData(transportSector));
        } else {
            Fullscreen.Show<OutpostsPageController>(p => p.SetType(this.type));
        }
    }
}
}
