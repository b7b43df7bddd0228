/*
 * Shows an integer with group separators, so 12000 appears as 12,000 in an English culture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class ResourceEntity : MonoBehaviour {
        public Text value;

        public void SetValue(int value, bool flag) {
            this.value.text = value.ToString("N0");
        }
    }
}
