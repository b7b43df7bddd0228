/*
 * Labels a logo for any profile. A group shows its tag; any other profile is cast to a user
 * profile and shows its name, and the cast throws if the profile is not one.
 */
using mercApp.models;
using mercApp.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class Logo : MonoBehaviour {
        public Text label;

        public void SetData(IProfile profile, bool flag) {
            var group = profile as Group;
            label.text = group != null ? group.tag : ((IUserProfile)profile).name;
        }
    }
}
