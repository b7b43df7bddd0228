/*
 * Feedback for a Christmas event reward. RewardFeedbackHelper supplies its icon and text with keys
 * prefixed by "xmasEvent", then the object activates and plays the feedback sound.
 */
using mercApp.core.serverEvent;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class XmasRewardFeedback : AbstractFeedback<XmasRewardEvent> {
        public Text text;
        public Image image;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(XmasRewardEvent e) {
            Init(e);
            return this;
        }

        private void Init(XmasRewardEvent e) {
            // A failed lookup yields the helper's empty fallbacks, not an exception.
            image.sprite = RewardFeedbackHelper.GetSprite(e.clazz, e.type);
            text.text = RewardFeedbackHelper.GetText("xmasEvent", e.clazz, e.type, e.num);
            gameObject.SetActive(true);
        }
    }
}
