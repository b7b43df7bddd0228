/*
 * Feedback for an outpost robbery by a non-player aggressor; the message names the outpost by the
 * event's ware type.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class OutpostRobberyFeedback : AbstractFeedback<OutpostRobberyEvent> {
        public Text message;
    
        public override AbstractFeedback InitFromEvent(OutpostRobberyEvent e) {
            SetData(e);
            return this;
        }
    
        private void SetData(OutpostRobberyEvent e) {
            // The outpost name reads "outpost.title." plus the ware type, not the ware-and-amount
            // phrase.
            message.text = Models.i18n.Get("outpostRobbery.feedback.text",
                    "aggressor", Models.i18n.Get("npc").Bold().Color("#FFED02"),
                    "wareType", Models.i18n.Get("outpost.title." + e.wareType).Bold().Color("#01ADEF"));
        }
    }
}
