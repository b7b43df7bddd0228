/*
 * Feedback announcing a quest: the event's quest supplies icon and title through its GetCon
 * object, and the new-message sound plays whenever the object is enabled.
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
    public sealed class QuestFeedback : AbstractFeedback<QuestEvent> {
        public Image icon;
        public Text header;
        public Text description;
        public Text rewardText;
        public Text rewardSpacer;
        public Image rewardIcon;

        private void OnEnable() {
            Sound.NEW_MESSAGE.Play();
        }

        public override AbstractFeedback InitFromEvent(QuestEvent e) {
            SetData(e.quest);
            return this;
        }

        private void SetData(Quest quest) {
            // GetCon is called once and reused for both icon and title.
            var questCon = quest.GetCon();
            icon.sprite = questCon.GetIcon();
            header.text = questCon.GetTitle();
        }
    }
}
