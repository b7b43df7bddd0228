/*
 * Feedback for an unlocked challenge; it takes no data from the event and only plays the victory
 * sound when enabled.
 */
using mercApp;
using mercApp.core.serverEvent;
using mercApp.models;
using scene;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class UnlockChallengeFeedback : AbstractFeedback<UnlockChallengeEvent> {
        private void OnEnable() {
            Sound.VICTORY.Play();
        }

        public override AbstractFeedback InitFromEvent(UnlockChallengeEvent e) {
            return this;
        }
    }
}
