/*
 * Labels the logo with the group's tag.
 */
using mercApp.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class GroupLogo : MonoBehaviour {
        public Text label;

        public void SetData(Group group, bool flag) {
            label.text = group.tag;
        }
    }
}
