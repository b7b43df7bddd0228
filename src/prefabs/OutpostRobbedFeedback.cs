/*
 * Feedback telling the player that a non-player aggressor robbed an outpost; it fills a single
 * localized message from the event.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class OutpostRobbedFeedback : AbstractFeedback<OutpostRobbedEvent> {
        public Text message;

        public override AbstractFeedback InitFromEvent(OutpostRobbedEvent e) {
            SetData(e);
            return this;
        }

        private void SetData(OutpostRobbedEvent e) {
            // The ware phrase reads "outpost.tradeWare." plus the ware type, with the event amount
            // as its num argument.
            message.text = Models.i18n.Get("outpostRobbed.feedback.text",
                    "aggressor", Models.i18n.Get("npc").Bold().Color("#FFED02"),
                    "wareType", Models.i18n.Get("outpost.tradeWare." + e.wareType, "num", e.amount.ToString().Bold().Color("#00AA3D"))
                        .Bold()
                        .Color("#01ADEF"));
        }
    }
}
