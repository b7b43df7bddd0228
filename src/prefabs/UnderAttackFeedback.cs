/*
 * Feedback warning the player of an attack. It keeps the started battle's ID and shows a localized
 * warning with the player's own name. Its next button opens that battle and advances the feedback.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    /// <summary>
    /// Attack warning; the next button calls ShowBattle to open the battle that started.
    /// </summary>
    public sealed class UnderAttackFeedback : AbstractFeedback<BattleStartEvent> {
        public Text text;
        public Button next;
        /// <summary>
        /// Set in SetData and read only when the next button is clicked.
        /// </summary>
        private int _battleID;

        private void Awake() {
            next.onClick.AddListener(ShowBattle);
        }

        public override AbstractFeedback InitFromEvent(BattleStartEvent e) {
            SetData(e.battleStart.battleID);
            return this;
        }

        private void SetData(int battleID) {
            _battleID = battleID;
            text.text = Models.i18n.Get("attackWarning.text.warning", "username", Models.user.name);
        }

        public void ShowBattle() {
            Controllers.battle.ShowBattlePlay(_battleID);
            Feedback.Next();
        }
    }
}
