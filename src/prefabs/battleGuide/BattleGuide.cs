/*
 * Fullscreen guide that pages through the steps of one BattleGuideScenario chapter.
 * ShowUnitChapter or ShowBuildingChapter picks a chapter and resets to its first step. The 2D
 * content's enter and back buttons move one step at a time. Refresh redraws the 2D part and shows
 * the 3D part only for 3D steps. ShowForIntro opens the trooper chapter and returns a promise that
 * Hide resolves.
 */
using mercApp.core;
using RSG;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide {
    public class BattleGuide : FullscreenWindow {
        [SerializeField] private BattleGuideContent2D content2D;
        [SerializeField] private BattleGuideContent3D content3D;
        [SerializeField] private Button closeButton;

        private BattleGuideScenario.Chapter _currentChapter;
        private int _currentChapterStep;

        /// <summary>
        /// Static and used only for the intro; a second ShowForIntro replaces any earlier
        /// unresolved promise, and Hide clears it after resolving.
        /// </summary>
        private static Promise _introPromise;

        private void Awake() {
            content2D.InitButtons(OnEnterClick, OnBackClick);
            closeButton.onClick.AddListener(() => {
                Sound.BUTTON.Play();
                Hide();
            });
        }

        public override void Hide() {
            if (_introPromise != null) {
                _introPromise.Resolve();
                _introPromise = null;
            }

            base.Hide();
        }

        public static IPromise ShowForIntro() {
            _introPromise = new Promise();
            Fullscreen.Show<BattleGuide>(p => p.ShowUnitChapter("trooper"));
            return _introPromise;
        }

        public void ShowUnitChapter(string unitType) {
            // The given type first goes through BattleGuideUnit.FindTypeByOffenseAndDefense, and
            // the result picks the chapter.
            unitType = BattleGuideUnit.FindTypeByOffenseAndDefense(unitType);
            _currentChapter = BattleGuideScenario.FindChapter(unitType);
            _currentChapterStep = 0;
            Refresh();
        }

        public void ShowBuildingChapter(string buildingType) {
            _currentChapter = BattleGuideScenario.FindChapter(buildingType);
            _currentChapterStep = 0;
            Refresh();
        }

        private void OnEnterClick(Button button) {
            // The button is disabled while the step changes and is redrawn, then enabled again.
            button.interactable = false;
            _currentChapterStep++;
            Refresh();
            button.interactable = true;
        }

        private void OnBackClick(Button button) {
            button.interactable = false;
            _currentChapterStep--;
            Refresh();
            button.interactable = true;
        }

        private void Refresh() {
            // _currentChapterStep indexes steps directly, so it must stay within the chapter.
            var step = _currentChapter.steps[_currentChapterStep];
            content2D.Refresh(_currentChapter, step);
            if (step.Is3D) {
                content3D.Refresh(step);
            }

            content3D.SetActive(step.Is3D);
        }
    }
}
