/*
 * Carries a group's tag and name. Fire passes this instance to the static On handlers when any are
 * subscribed.
 */
namespace mercApp.core.serverEvent {
    public class DismissedFromGroupEvent : IServerEvent
    {
        public string tag;
        public string name;

        public delegate void OnDismissedFromGroupEventDelegate(DismissedFromGroupEvent e);

        public static event OnDismissedFromGroupEventDelegate On;

        public void Fire()
        {
            if (On != null)
                On(this);
        }

        /// <summary>
        /// Tag "ABC" and name "Wolves" give "[ABC] Wolves".
        /// </summary>
        public string groupText
        {
            get { return string.Format("[{0}] {1}", tag, name); }
        }
    }
}
