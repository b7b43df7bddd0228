/*
 * Base for pages opened through Window.Show. Each page supplies a title, and Close only
 * deactivates the page.
 */
using UnityEngine;

namespace prefabs {
    public abstract class Page : MonoBehaviour {
        public abstract string GetTitle();

        protected void Close() {
            gameObject.SetActive(false);
        }
    }
}
