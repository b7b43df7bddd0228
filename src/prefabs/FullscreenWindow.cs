/*
 * Base for windows opened through Fullscreen.Show; subclasses may override Hide, which by default
 * only deactivates the window.
 */
using UnityEngine;

namespace prefabs {
    public class FullscreenWindow : MonoBehaviour {
        public virtual void Hide() {
            gameObject.SetActive(false);
        }
    }
}
