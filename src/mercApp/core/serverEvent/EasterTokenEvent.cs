/*
 * Carries a single count field. Fire calls the static On handlers with this instance when any are
 * subscribed.
 */
namespace mercApp.core.serverEvent {
    public class EasterTokenEvent : IServerEvent
    {
        public int easterEggs;

        public delegate void OnEasterEggEventDelegate(EasterTokenEvent e);

        public static event OnEasterEggEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }
    }
}
