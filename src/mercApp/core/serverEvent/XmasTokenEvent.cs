/*
 * Event carrying a xmasStars count. Fire forwards it to the handlers on the static On event when
 * any exist.
 */
namespace mercApp.core.serverEvent {
    public class XmasTokenEvent : IServerEvent
    {
        public int xmasStars;

        public delegate void OnXmasTokenEventDelegate(XmasTokenEvent e);

        public static event OnXmasTokenEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }
    }
}
