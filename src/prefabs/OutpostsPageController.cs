/*
 * Fullscreen outposts window whose text shows the ware type passed to SetType.
 */
using UnityEngine.UI;

namespace prefabs {
    public class OutpostsPageController : FullscreenWindow {
        public Text text;

        public void SetType(string wareType) {
            text.text = wareType;
        }
    }
}
