/*
 * Shows Easter egg progress. Init fills the progress bar, the counter and a description, and
 * enables the claim button once the egg goal is reached. It reruns on every user change while the
 * page is enabled. Null event data leaves the previous display as it was.
 */
using UnityEngine;
using UnityEngine.UI;

using scene.transitions;
using scene.audio;

using mercApp.models;
using mercApp.core;
using mercApp.core.actions;

namespace prefabs.specialEvents {
    public class EasterEventPage : Page {
        public Text description;
        public Slider progress;
        public Text progressText;
        public Button claimReward;

        public override string GetTitle() {
            return Models.i18n.Get ("easterEvent.pageTitle");
        }

        void OnEnable() {
            User.Changed += OnUserChanged;
        }

        void OnDisable() {
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged() {
            Init (Models.user.easterEvent);
        }

        public void Init(User.EasterEvent easterData) {
            if (easterData == null) {
                return;
            }

            // The maximum is set before the value, because a slider clamps its value to the
            // current range.
            progress.maxValue = easterData.eggsNeeded;
            progress.value = easterData.eggs;
            progressText.text = easterData.eggs + " / " + easterData.eggsNeeded;
            description.text = Models.i18n.Get(
                "easterEvent.description",
                "eggs",
                Models.i18n.Get(
                    "easterEvent.token.number.pl",
                    "num", easterData.eggsNeeded
                ).Color("#01ADEF")
            );
            // Reaching the goal exactly is enough: 10 of 10 enables the claim.
            claimReward.interactable = easterData.eggs >= easterData.eggsNeeded;
        }

        public void OnClaimRewardClick() {
            // No result callback is passed, so the page only updates on the next user change.
            var action = new ClaimEasterReward(
                new ActionButton(claimReward),
                "easterEggs"
            );

            action.Run();
        }
    }
}
