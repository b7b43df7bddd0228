/*
 * Registration page for group wars. The text key depends on whether the user has a group and is
 * checked again each time the page is enabled.
 */
using mercApp.models;
using UnityEngine.UI;

namespace prefabs {
    public class GroupWarRegistrationPage : Page {
        public Text text;

        private void OnEnable() {
            text.text = Models.i18n.Get(Models.user.hasGroup ? "groupWar.registration.text" : "groupWar.registration.joinGroup");
        }

        public override string GetTitle() {
            return Models.i18n.Get("groupWar.registration.title");
        }
    }
}
