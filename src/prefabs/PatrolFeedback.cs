/*
 * Feedback for a police patrol on a transport. It flags the transport of the event's ware type
 * with a patrol incident, shows the lost goods and activates itself.
 */
using mercApp.core.serverEvent;
using mercApp.models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public sealed class PatrolFeedback : AbstractFeedback<TransportPatrolEvent> {
        public Text text;

        private void OnEnable() {
            Sound.FEEDBACK.Play();
        }

        public override AbstractFeedback InitFromEvent(TransportPatrolEvent e) {
            SetData(e.wareType, e.amount);
            return this;
        }

        private void SetData(string wareType, int amount) {
            // The map's transport is looked up by ware type and changed before any text is set.
            Models.map.transports[wareType].SetPoliceIncident("patrol");
            text.text = Models.i18n.Get("feedback.message.patrol", 
                "loss", Models.i18n.Get("outpost.tradeWare." + wareType, "num", amount).Bold().Color("#C35F5F"));
            gameObject.SetActive(true);
        }
    }
}
