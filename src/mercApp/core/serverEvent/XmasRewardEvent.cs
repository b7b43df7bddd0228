/*
 * Event with a SpecialEventReward.Clazz, a type string and a count. Fire passes it to whoever
 * subscribed to the static On event.
 */
using mercApp.models.types;

namespace mercApp.core.serverEvent {
    public class XmasRewardEvent : IServerEvent
    {
        public SpecialEventReward.Clazz clazz;
        public string type;
        public int num;

        public delegate void OnXmasRewardEventDelegate(XmasRewardEvent e);

        public static event OnXmasRewardEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }
    }
}
