/*
 * Awake registers this HUD with UiController. Show and SetToggleMapButton decide which parts and
 * which toggle icon are active. The click handlers play the button sound and ask GameController to
 * switch between town and map, and ShowDefense fade-pans to the town's defense state.
 */
using mercApp.scene.ui;
using mercApp.town;
using scene.audio;
using scene.transitions;
using UnityEngine;

namespace scene.ui {
    /// <summary>
    /// The HUD: its main and map parts, and the button that toggles between town and map.
    /// </summary>
    public class HeadUpDisplay : MonoBehaviour {
        public RectTransform mainPart;
        public RectTransform mapPart;
        public RectTransform toTownIcon;
        public RectTransform toMapIcon;

        private void Awake() {
            UiController.headUpDisplay = this;
        }

        public void Show(HUDView parts) {
            // HUDView works as flags: MAIN | MAP shows both parts, and a value with neither bit
            // hides both.
            mainPart.SetActive((parts & HUDView.MAIN) != 0);
            mapPart.SetActive((parts & HUDView.MAP) != 0);
        }

        public void SetToggleMapButton(ToggleMapButtonTarget target) {
            toTownIcon.SetActive(target == ToggleMapButtonTarget.TOWN);
            toMapIcon.SetActive(target == ToggleMapButtonTarget.MAP);
        }

        public void ShowDefense() {
            Transitions.FadeAndPanTo(new TownController.BattleDefenseState());
        }

        public void OnToggleMapClick() {
            Sound.BUTTON.Play();
            GameController.instance.ToggleMap();
        }
    }
}
