/*
 * Button with a label and a coin icon. The COINS style shows the icon, DEFAULT hides it, and
 * SetLabel sets the text.
 */
using UnityEngine.UI;

namespace prefabs {
    public class UpgradeButton2 : Button {
        public enum Style {
            DEFAULT,
            COINS
        }

        public Text label;
        public Image coinIcon;

        public void SetStyle(Style style) {
            coinIcon.SetActive(style == Style.COINS);
        }

        public void SetLabel(string text) {
            label.text = text;
        }
    }
}
