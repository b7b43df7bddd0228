/*
 * Feedback for a player's result at the end of a happening. The event's type, place, coins and
 * score fill a localized message and coin amount. One placement badge is switched on and the
 * object activates itself. The feedback sound plays on each enable.
 */
using mercApp.core;
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class HappeningWinFeedback : AbstractFeedback<HappeningWinEvent> {
        public Text message;
        public Text amount;
        public GameObject first;
        public GameObject second;
        public GameObject third;
        public GameObject topten;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(HappeningWinEvent e) {
            SetData(e.type, e.pos, e.coins, e.score);
            return this;
        }

        private void SetData(string type, int place, int coins, int score) {
            // The header joins the "happening.end" text with the title key built from the event
            // type; numbers are formatted with N0 grouping.
            message.text = (Models.i18n.Get("happening.end") + " " + Models.i18n.Get("happening." + type + ".title")).Bold() + "\n" +
                           Models.i18n.Get("happening.winner.player",
                               "coins", coins.ToString("N0").Bold(),
                               "score", score.ToString("N0").Color("#01ADEF"),
                               "place", place.ToString("N0").Bold());
            amount.text = coins.ToString("N0");
            // Places 1 to 3 get their own badge, and any other value, such as 7 or 0, gets the
            // top-ten badge.
            if (place == 1) {
                first.SetActive(true);
            } else if (place == 2) {
                second.SetActive(true);
            } else if (place == 3) {
                third.SetActive(true);
            } else {
                topten.SetActive(true);
            }
            gameObject.SetActive(true);
        }
    }
}
