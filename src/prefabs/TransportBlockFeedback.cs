/*
 * Feedback for a blocked transport. It fills one message from the robbery text key, naming a
 * non-player aggressor and the outpost of the event's ware type.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class TransportBlockFeedback : AbstractFeedback<TransportBlockEvent> {
        public Text message;
    
        public override AbstractFeedback InitFromEvent(TransportBlockEvent e) {
            SetData(e);
            return this;
        }
    
        private void SetData(TransportBlockEvent e) {
            // The event contributes only its ware type.
            message.text = Models.i18n.Get("outpostRobbery.feedback.text",
                    "aggressor", Models.i18n.Get("npc").Bold().Color("#FFED02"),
                    "wareType", Models.i18n.Get("outpost.title." + e.wareType).Bold().Color("#01ADEF"));
        }
    }
}
