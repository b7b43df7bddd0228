/*
 * Carries a group's tag and name. Fire calls the static On handlers with this instance when any
 * exist.
 */
namespace mercApp.core.serverEvent {
    public class DeleteGroupEvent : IServerEvent
    {
        public string tag;
        public string name;

        public delegate void OnDeleteGroupEventDelegate(DeleteGroupEvent e);

        public static event OnDeleteGroupEventDelegate On;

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
