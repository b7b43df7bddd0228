/*
 * Carries four descriptive strings and a coin amount. Fire passes this instance to the static On
 * handlers, if any are subscribed.
 */
namespace mercApp.core.serverEvent {
    public class FreeCoinEarnEvent : IServerEvent
    {
        public string topic;
        public string clazz;
        public string type;
        public string subtype;
        public int coin;

        public delegate void OnFreeCoinEarnEventDelegate(FreeCoinEarnEvent e);

        public static event OnFreeCoinEarnEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }
    }
}
