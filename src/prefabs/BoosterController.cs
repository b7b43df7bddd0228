using System.Collections.Generic;
using UnityEngine.UI;
using static mercApp.models.Constants;

namespace prefabs {
    public class BoosterController {
        public readonly Dictionary<BoosterItem, int> counts = new Dictionary<BoosterItem, int>();

        public void OnBoosterPageSubmit(Button submitButton, BoosterItem booster, int amount) {
            submitButton.interactable = false;
            int count;
            counts.TryGetValue(booster, out count);
            counts[booster] = count + amount;
            submitButton.interactable = true;
        }
    }
}
