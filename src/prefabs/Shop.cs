/*
 * Fullscreen shop that shows the page whose object name matches and hides all the others; an
 * unknown name hides every page.
 */
using UnityEngine;

namespace prefabs {
    public class Shop : FullscreenWindow {
        public GameObject[] pages;

        public void ShowPage(string pageName) {
            foreach (var page in pages) {
                page.SetActive(page.name == pageName);
            }
        }
    }
}
