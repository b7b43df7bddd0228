/*
 * Shows one step of a battle-guide chapter with forward and back buttons. The caller supplies the
 * click handlers once, and Refresh shows back only after the first step and forward only before
 * the last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide {
    public class BattleGuideContent2D : MonoBehaviour {
        public Text title;
        public Text text;
        public Button enterButton;
        public Button backButton;

        public void InitButtons(Action<Button> onEnter, Action<Button> onBack) {
            // Listeners are added, not replaced, so calling InitButtons twice makes each click run
            // both handlers.
            enterButton.onClick.AddListener(() => onEnter(enterButton));
            backButton.onClick.AddListener(() => onBack(backButton));
        }

        public void Refresh(BattleGuideScenario.Chapter chapter, BattleGuideScenario.Step step) {
            // IndexOf returns -1 for a step that is not in the chapter, which hides back. With 3
            // steps, index 0 hides back and index 2 hides enter.
            var index = Array.IndexOf(chapter.steps, step);
            title.text = chapter.title;
            text.text = step.text;
            backButton.gameObject.SetActive(index > 0);
            enterButton.gameObject.SetActive(index < chapter.steps.Length - 1);
        }
    }
}
