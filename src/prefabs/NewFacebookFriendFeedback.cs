/*
 * Feedback introducing a new Facebook friend. The event fills the friend's logo, profile picture
 * and a text naming both their Facebook name and in-game name, then the object activates and plays
 * the feedback sound.
 */
using mercApp.core;
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class NewFacebookFriendFeedback : AbstractFeedback<NewFacebookFriendEvent> {
        public Image friendFbImage;
        public Text friendText;
        public Logo friendLogo;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(NewFacebookFriendEvent e) {
            Init(e);
            return this;
        }

        private void Init(NewFacebookFriendEvent e) {
            friendLogo.SetData(e.profile, true);
            // The picture is requested for the event's portal user ID at 200 by 200.
            FacebookHelper.LoadProfileImage(e.portalUserID, friendFbImage, new Vector2(200, 200));
            friendText.text = Models.i18n.Get("feedback.newFacebookFriend.text",
                "facebookName", (e.firstName + " " + e.lastName).Bold().Color("#3b5998"),
                "ingameName", e.profile.name.Bold().Color("#00AA3D"));
            gameObject.SetActive(true);
        }
    }
}
