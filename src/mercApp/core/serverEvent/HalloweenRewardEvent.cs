/*
 * Carries a reward class, a type string and a count. Fire passes this instance to the static On
 * handlers, if any are subscribed.
 */
using mercApp.models.types;

namespace mercApp.core.serverEvent {
    public class HalloweenRewardEvent : IServerEvent
    {
        public SpecialEventReward.Clazz clazz;
        public string type;
        public int num;

        public delegate void OnHalloweenRewardEventDelegate(HalloweenRewardEvent e);

        public static event OnHalloweenRewardEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }
    }
}
