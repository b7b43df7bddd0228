/*
 * Keeps a running count per booster. The page opened for a booster reports back through
 * OnBoosterPageSubmit, which adds the submitted amount to that booster's tally.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using static mercApp.models.Constants;

namespace prefabs {
    public class BoosterController {
        public readonly Dictionary<BoosterItem, int> counts = new Dictionary<BoosterItem, int>();

        public void ShowBoosterPage(BoosterItem booster) {
            Window.Show<BattleBoosterPage>(p => p.SetData(this, booster));
        }

        public void OnBoosterPageSubmit(Button submitButton, BoosterItem booster, int amount) {
            submitButton.interactable = false;
            int count;
            // TryGetValue leaves count at 0 for a booster not yet seen, so a first submit of 3
            // stores 3 and a second submit of 2 makes 5.
            counts.TryGetValue(booster, out count);
            counts[booster] = count + amount;
            submitButton.interactable = true;
        }
    }
}
