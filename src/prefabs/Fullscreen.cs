/*
 * Activates the scene's single window of the given type, found even when inactive. The second form
 * runs init on the window before activating it, so the window's OnEnable sees the new data.
 */
using System;
using Object = UnityEngine.Object;

namespace prefabs {
    public static class Fullscreen {
        public static void Show<T>() where T : FullscreenWindow {
            Object.FindObjectOfType<T>(true).gameObject.SetActive(true);
        }

        public static void Show<T>(Action<T> init) where T : FullscreenWindow {
            var window = Object.FindObjectOfType<T>(true);
            init(window);
            window.gameObject.SetActive(true);
        }
    }
}
