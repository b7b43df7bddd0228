/*
 * Feedback for collected Christmas stars. A localized text names the event, the stars just gained,
 * and either how many more are needed or that the reward is ready, then the object activates
 * itself.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class XmasTokenFeedback : AbstractFeedback<XmasTokenEvent> {
        public Text text;

        private enum StarsType {
            ARTICLE,
            NUMBER
        }

        private XmasTokenEvent _event;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(XmasTokenEvent e) {
            Init(e);
            return this;
        }

        private void Init(XmasTokenEvent e) {
            _event = e;
            // Stars still needed come from the user's event state: 10 needed minus 7 held gives 3
            // and the plural "needed" text, while 0 or less selects the ready text.
            var starsNeeded = Models.user.xmasEvent.starsNeeded - Models.user.xmasEvent.stars;
            string neededText;
            if (starsNeeded > 0) {
                neededText = Models.i18n.Get("xmasEvent.needed", "needed", GetStarsText(starsNeeded, StarsType.NUMBER));
            } else {
                neededText = Models.i18n.Get("xmasEvent.ready");
            }

            text.text = Models.i18n.Get("xmasEvent.text"
                , "title", Models.i18n.Get("xmasEvent.title").Bold()
                , "stars", GetStarsText(_event.xmasStars, StarsType.ARTICLE)
                , "needed", neededText
            );
            gameObject.SetActive(true);
        }

        /// <summary>
        /// A count of 1 picks the article or singular form; every other count, including 0, uses
        /// the plural with num.
        /// </summary>
        private string GetStarsText(int num, StarsType starsType) {
            if (num == 1) {
                if (starsType == StarsType.ARTICLE) {
                    return Models.i18n.Get("xmasEvent.stars.article");
                } else {
                    return Models.i18n.Get("xmasEvent.stars.number.sg");
                }
            }

            return Models.i18n.Get("xmasEvent.stars.number.pl", "num", num);
        }
    }
}
