/*
 * Feedback for a new daily quest, showing the quest's icon, a localized "new quest" header with
 * its title and the time left until it ends. The new-message sound plays on enable.
 */
using mercApp;
using mercApp.core;
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using Quest = mercApp.models.User.UserQuest;

namespace prefabs {
    public sealed class QuestDailyFeedback : AbstractFeedback<QuestDailyEvent> {
        public Image icon;
        public Text iconTimerText;
        public Text header;
        public Text description;
        public Text rewardText;
        public Text rewardSpacer;
        public Image rewardIcon;

        private void OnEnable() {
            Sound.NEW_MESSAGE.Play();
        }

        public override AbstractFeedback InitFromEvent(QuestDailyEvent e) {
            SetData(e.quest);
            return this;
        }

        private void SetData(Quest quest) {
            var questCon = quest.GetCon();
            icon.sprite = questCon.GetIcon();
            header.text = Models.i18n.Get("newQuest_name", "name", questCon.GetTitle());
            // dtEnd must hold a value, since Nullable.Value throws otherwise; the time left is its
            // difference to server time, in seconds.
            iconTimerText.text = Utilities.FormatTime((quest.dtEnd.Value - App.ServerNow).TotalSeconds);
        }
    }
}
