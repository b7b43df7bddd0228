/*
 * Feedback for a hall-of-fame placement. The event's message key, place and coins fill a localized
 * message, a coin amount and one placement badge, and the victory sound plays on enable.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class UserHofFeedback : AbstractFeedback<UserHofEvent> {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        private void OnEnable() {
            Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(UserHofEvent e) {
            SetData(e.place, e.coins, e.messageID);
            return this;
        }

        public void SetData(int place, int coins, string msg) {
            // The message key comes from the event, with coins as its argument.
            message.text = Models.i18n.Get(msg, "coins", coins);
            amount.text = coins.ToString("N0");
            // Places above 3, or 0, show the top-ten badge.
            if (place == 1) {
                first.SetActive(true);
            } else if (place == 2) {
                second.SetActive(true);
            } else if (place == 3) {
                third.SetActive(true);
            } else {
                topten.SetActive(true);
            }
        }
    }
}
