/*
 * Feedback for reaching a new rank. It shows the rank sprite, a localized header with the rank
 * name and a message with the player's name and the trooper reward, then activates itself.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class RankUpFeedback : AbstractFeedback<RankUpEvent> {
        public Image rankIcon;
        public Text header;
        public Text text;
        public Text reward;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(RankUpEvent e) {
            SetData(e.newRank);
            return this;
        }

        private void SetData(int newRank) {
            rankIcon.sprite = Models.con.GetRankSprite(newRank);
            // Rank names come from keys such as "rank_3".
            header.text = Models.i18n.Get("rankUp.header", "rank", Models.i18n.Get("rank_" + newRank));
            text.text = Models.i18n.Get("rankUp.message", "name", Models.user.name);
            // The reward count is 20 per rank, so rank 3 reads "x 60".
            reward.text = Models.i18n.Get("questReward.caption") + ": " + Models.i18n.Get("trooper") + " x " + (20 * newRank) + " "
                          + Models.i18n.Get("nowInInventory");
            gameObject.SetActive(true);
        }
    }
}
