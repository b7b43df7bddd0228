/*
 * Carries a new rank number. Fire hands this instance to the static On handlers, if any are
 * subscribed.
 */
namespace mercApp.core.serverEvent {
    public class ChallengeRankUpEvent : IServerEvent
    {
        public int newRank;

        public delegate void OnChallengeRankUpEventEventDelegate(ChallengeRankUpEvent e);

        public static event OnChallengeRankUpEventEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }
    }
}
