/*
 * Base for fullscreen subpages: toggles its own GameObject and makes each subclass supply a title.
 */
using UnityEngine;

namespace prefabs {
    public abstract class AFullscreenSubpage : MonoBehaviour {
        public void SetState(bool enable) {
            gameObject.SetActive(enable);
        }

        public abstract string GetTitle();
    }
}
