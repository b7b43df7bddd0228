using mercApp.models;
using UnityEngine;

namespace scene {
    /// <summary>
    /// Scene decoration for the Christmas event, shown while the user has the event.
    /// </summary>
    public class XmasHandler : MonoBehaviour {
        public void SetData(User.XmasEvent e) {
            gameObject.SetActive(e != null);
        }
    }
}
