/*
 * Feedback for a police raid on a transport. It marks that transport with a "razzia" incident,
 * shows the lost goods in a localized message and activates itself.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class RazziaFeedback : AbstractFeedback<TransportRazziaEvent> {
        public Text text;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(TransportRazziaEvent e) {
            SetData(e.wareType, e.amount);
            return this;
        }

        private void SetData(string wareType, int amount) {
            Models.map.transports[wareType].SetPoliceIncident("razzia");
            text.text = Models.i18n.Get("feedback.message.razzia", 
                "loss", Models.i18n.Get("outpost.tradeWare." + wareType, "num", amount).Bold().Color("#C35F5F"));
            gameObject.SetActive(true);
        }
    }
}
