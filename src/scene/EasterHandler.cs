/*
 * Shows or hides the Easter scene object from the event data and sets the reward-ready animation
 * flag. The bunny follows whether the map still has an Easter boss sector. Because Hide
 * deactivates this object, OnDisable removes the map subscription, so the bunny is not updated
 * while the object is hidden.
 */
using mercApp.models;
using UnityEngine;

namespace scene {
    public class EasterHandler : MonoBehaviour {
        public Animator rewardIndicator;
        public GameObject bunny;

        User.EasterEvent _event;

        void OnEnable() {
            Map.Changed += OnMapChanged;
        }

        void OnDisable() {
            Map.Changed -= OnMapChanged;
        }
        /// <summary>
        /// Null event data hides the object; otherwise it is shown and the indicator is updated.
        /// </summary>
        public void SetData(User.EasterEvent e) {
            _event = e;

            if (_event == null) {
                Hide();
            } else {
                Show();
                // Runs only for non-null data, since it reads _event directly.
                AdjustRewardIndicator();
            }
        }

        public void SetVisible(bool visible) {
            if (visible) {
                Show();
                return;
            }

            Hide();
        }

        /// <summary>
        /// Returns early when already in the wanted state, so calling it repeatedly has no effect.
        /// </summary>
        private void Show() {
            if (this.gameObject.activeSelf) {
                return;
            }

            this.gameObject.SetActive(true);
        }

        private void Hide() {
            if (!this.gameObject.activeSelf) {
                return;
            }

            this.gameObject.SetActive(false);
        }

        private void AdjustRewardIndicator ()
        {
            // The flag is on once eggs reach the goal, e.g. 10 of 10, and off below it.
            if (_event.eggs >= _event.eggsNeeded) {
                rewardIndicator.SetBool("OpenTheKekLoop", true);
            } else {
                rewardIndicator.SetBool("OpenTheKekLoop", false);
            }
        }

        private void OnMapChanged() {
            var bossSector = Models.map.GetEasterBossSector();

            // The bunny is shown while a boss sector exists and hidden once the map returns none.
            bunny.SetActive(bossSector != null);
        }
    }
}
