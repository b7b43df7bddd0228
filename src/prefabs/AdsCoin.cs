/*
 * Hides its object whenever Refresh is called; nothing here shows it again.
 */
using UnityEngine;

namespace prefabs {
    public class AdsCoin : MonoBehaviour {
        public void Refresh() {
            gameObject.SetActive(false);
        }
    }
}
