/*
 * Opens the scene's single page of a type, found even when inactive. The init form configures the
 * page before activating it, so OnEnable and GetTitle see the new data.
 */
using System;
using Object = UnityEngine.Object;

namespace prefabs {
    public static class Window {
        public static void Show<T>() where T : Page {
            Object.FindObjectOfType<T>(true).gameObject.SetActive(true);
        }

        public static void Show<T>(Action<T> init) where T : Page {
            var page = Object.FindObjectOfType<T>(true);
            init(page);
            page.gameObject.SetActive(true);
        }
    }
}
