/*
 * Shows Halloween progress for three independent collections: bats, pumpkins and spiders. Each
 * gets a bold, coloured counter and a claim button that enables once its goal is met. Marker
 * images for avatar items, town decorations and coin rewards are shown when the id parsed from the
 * marker's GameObject name is found in the user's data. Init reruns on every user change while the
 * page is enabled, and null data leaves the page unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

using scene.transitions;
using scene.audio;

using mercApp.models;
using mercApp.core;
using scene;
using mercApp.core.actions;

namespace prefabs.specialEvents {
    public class HalloweenEventPage : Page {
        public Text description;

        public Text batsProgress;
        public Button batClaimReward;

        public Text pumpkinsProgress;
        public Button pumpkinClaimReward;

        public Text spidersProgress;
        public Button spiderClaimReward;

        public Image[] avatarItemEarnedIndicators;
        public Image[] decorationItemEarnedIndicators;
		public Image[] coinsEarnedIndicators;

        /// <summary>
        /// Rich-text colour codes. The second is applied to a counter once its count reaches the
        /// goal.
        /// </summary>
        string _normalColor = "#CCCCCCFF";
        string _readyColor = "#00AA3DFF";

        public override string GetTitle() {
            return Models.i18n.Get ("HalloweenEvent.pageTitle");
        }

        void OnEnable() {
            User.Changed += OnUserChanged;
        }

        void OnDisable() {
            User.Changed -= OnUserChanged;
        }

        private void OnUserChanged() {
            Init (Models.user.halloweenEvent);
        }

        public void Init(User.HalloweenEvent halloweenData) {
            if (halloweenData == null) {
                return;
            }

            // Fills three named placeholders, each with its own localised plural phrase for the
            // required amount.
            description.text = Models.i18n.Get(
                "HalloweenEvent.description",
                "bats",
						Models.i18n.Get("HalloweenEvent.bats.number.pl", "num", halloweenData.batsNeeded).Color("#01ADEF"),
                "pumpkins",
						Models.i18n.Get("HalloweenEvent.pumpkins.number.pl", "num", halloweenData.pumpkinsNeeded).Color("#01ADEF"),
                "spiders",
						Models.i18n.Get("HalloweenEvent.spiders.number.pl", "num", halloweenData.spidersNeeded).Color("#01ADEF")
            );

            // Counter example: 1200 of 1500 bats reads "1,200 / 1,500" in the current culture's
            // format and in the normal colour. At 1500 it turns to the ready colour and the button
            // becomes interactable.
            string txtProgress = halloweenData.bats.ToString("N0") + " / " + halloweenData.batsNeeded.ToString("N0");
            batsProgress.text = txtProgress.Bold().Color(halloweenData.bats >= halloweenData.batsNeeded ? _readyColor : _normalColor);
            batClaimReward.interactable = halloweenData.bats >= halloweenData.batsNeeded;

            txtProgress = halloweenData.pumpkins.ToString("N0") + " / " + halloweenData.pumpkinsNeeded.ToString("N0");
            pumpkinsProgress.text = txtProgress.Bold().Color(halloweenData.pumpkins >= halloweenData.pumpkinsNeeded ? _readyColor : _normalColor);
            pumpkinClaimReward.interactable = halloweenData.pumpkins >= halloweenData.pumpkinsNeeded;

            txtProgress = halloweenData.spiders.ToString("N0") + " / " + halloweenData.spidersNeeded.ToString("N0");
            spidersProgress.text = txtProgress.Bold().Color(halloweenData.spiders >= halloweenData.spidersNeeded ? _readyColor : _normalColor);
            spiderClaimReward.interactable = halloweenData.spiders >= halloweenData.spidersNeeded;

            // Marker names act as ids: a marker named "42" is shown if the user owns avatar item
            // 42. Markers whose names aren't integers are skipped and keep their current state.
            foreach (var indicator in avatarItemEarnedIndicators) {
                int userAvatarItemId;
                if (!int.TryParse(indicator.name, out userAvatarItemId)) {
                    continue;
                }

                indicator.gameObject.SetActive(Models.user.avatarItems.ContainsKey(userAvatarItemId));
            }

            foreach (var indicator in decorationItemEarnedIndicators) {
                int userTownDecorationId;
                if (!int.TryParse(indicator.name, out userTownDecorationId)) {
                    continue;
                }

                // Same name-as-id rule, checked against the town decoration inventory.
                indicator.gameObject.SetActive(Models.user.townDecorationInventory.ContainsKey(userTownDecorationId));
            }

			foreach (var indicator in coinsEarnedIndicators) {
				int coins;
				if (!int.TryParse(indicator.name, out coins)) {
					continue;
				}

				// Reads Models.user.halloweenEvent rather than the halloweenData parameter, so it
				// reflects current user data whatever was passed in.
				indicator.gameObject.SetActive(Models.user.halloweenEvent.coinsEarned.ContainsKey(coins));
			}
        }

        /// <summary>
        /// Each claim button sends its own reward key. No callback is passed, so the display waits
        /// for the next user change.
        /// </summary>
        public void OnClaimBatRewardClick() {
            var action = new ClaimHalloweenReward(
                new ActionButton(batClaimReward),
                "halloweenBat"
            );

            action.Run();
        }

        public void OnClaimPumpkinRewardClick() {
            var action = new ClaimHalloweenReward(
                new ActionButton(pumpkinClaimReward),
                "halloweenPumpkin"
            );

            action.Run();
        }

        public void OnClaimSpiderRewardClick() {
            var action = new ClaimHalloweenReward(
                new ActionButton(spiderClaimReward),
                "halloweenSpider"
            );

            action.Run();
        }
    }
}
