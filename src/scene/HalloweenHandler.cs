/*
 * Switches the scene into and out of a Halloween look. Show and Hide toggle this object, a camera
 * overlay effect and the ground texture together, and only when the object's active state actually
 * changes. SetData ties visibility to whether event data exists, and shows the reward indicator
 * once any collection reaches its goal. The scarecrow follows whether a Halloween boss sector
 * exists; while the object is hidden, Map updates are unsubscribed.
 */
using mercApp.models;
using mercApp.core;
using UnityEngine;

namespace scene {
    public class HalloweenHandler : MonoBehaviour {
        public Transform rewardIndicator;
        public Material groundMat;
        public Texture2D defaultTexture;
        public Texture2D halloweenTexture;
        public UnityStandardAssets.ImageEffects.ScreenOverlay cameraMask;
        public GameObject scarecrow;

        User.HalloweenEvent _event;

        void OnEnable() {
            Map.Changed += OnMapChanged;
        }

        void OnDisable() {
            Map.Changed -= OnMapChanged;
        }
        /// <summary>
        /// Null event data hides the scene look; otherwise it is shown and the indicator is
        /// refreshed.
        /// </summary>
        public void SetData(User.HalloweenEvent e) {
            _event = e;

            if (_event == null) {
                Hide();
            } else {
                Show();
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

        private void Show() {
            // The object's active flag is the only state checked, so the overlay and texture
            // change only together with it.
            if (this.gameObject.activeSelf) {
                return;
            }

            this.gameObject.SetActive(true);
            SetCameraMask(true);
            groundMat.mainTexture = halloweenTexture;
        }

        private void Hide() {
            if (!this.gameObject.activeSelf) {
                return;
            }

            this.gameObject.SetActive(false);
            SetCameraMask(false);
            groundMat.mainTexture = defaultTexture;
        }

        private void SetCameraMask(bool active) {
            // Enabling the overlay component switches the camera effect on; disabling it leaves
            // the camera unaffected.
            cameraMask.enabled = active;
        }

        private void AdjustRewardIndicator ()
        {
            // Any single collection at its goal is enough. Bats at 5 of 5 shows the indicator even
            // when spiders and pumpkins are short.
            rewardIndicator.SetActive(
                _event.bats >= _event.batsNeeded ||
                _event.spiders >= _event.spidersNeeded ||
                _event.pumpkins >= _event.pumpkinsNeeded
            );
        }

        private void OnMapChanged() {
            var bossSector = Models.map.GetHalloweenBossSector();

            // The scarecrow appears only while the map has a Halloween boss sector.
            scarecrow.SetActive(bossSector != null);
        }
    }
}
