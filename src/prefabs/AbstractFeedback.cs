/*
 * The non-generic base lets popups for different events share one collection. The generic form
 * ties a popup to the server event it is built from and returns the popup to queue.
 */
using mercApp.core.serverEvent;
using UnityEngine;

namespace prefabs {
    public abstract class AbstractFeedback : MonoBehaviour {
    }

    public abstract class AbstractFeedback<TEvent> : AbstractFeedback where TEvent : IServerEvent {
        public abstract AbstractFeedback InitFromEvent(TEvent e);
    }
}
