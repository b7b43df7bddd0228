/*
 * Feedback that speaks one tutorial step through a male or female guide. SetData stores the step,
 * shows its text and activates the object. The guide button advances the feedback, and for
 * training hints it first opens the battle guide's shooting-range chapter.
 */
using prefabs.battleGuide;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using mercApp.core;
using mercApp.tutorial;

namespace prefabs {
    public sealed class TutorialFeedback : AbstractFeedback {
        public Text text;
        public Image guy;
        public Image girl;
        public Button guideButton;
        private ATutorialStep _step;

        private void Awake() {
            guideButton.onClick.AddListener(() => {
                Sound.BUTTON.Play();
                if (_step is TrainingHint) {
                    Fullscreen.Show<BattleGuide>(p => p.ShowBuildingChapter("shootingrange"));
                }

                Feedback.Next();
            });
        }

        private void OnEnable() {
            // This reads _step, so SetData must run before the object is enabled.
            if (!_step.noSound) {
                Sound.FEEDBACK.Play();
            }
        }

        public void SetData(ATutorialStep step) {
            _step = step;
            text.text = _step.text;
            gameObject.SetActive(true);
            guy.SetActive(!step.useFemaleSpeaker);
            girl.SetActive(step.useFemaleSpeaker);
        }
    }
}
