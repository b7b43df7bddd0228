/*
 * Shows one upgrade requirement: either a duration formatted from seconds, or a required amount
 * with group separators that turns the warning colour when more is required than is available.
 */
using mercApp.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class UpgradeResource : MonoBehaviour {
        private static readonly Color _warningColor = new Color32(0xC3, 0x5F, 0x5F, 0xFF);

        public Text value;

        public void SetTime(int seconds) {
            value.text = Utilities.FormatTime(seconds);
        }

        public void SetValues(int required, int available) {
            value.text = required.ToString("N0");
            // Equal amounts stay white, so 500 required with 500 available is not a warning.
            value.color = required > available ? _warningColor : Color.white;
        }
    }
}
