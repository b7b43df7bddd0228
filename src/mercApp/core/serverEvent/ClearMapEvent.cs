/*
 * Carries a TownMapStats record: iteration, killed, lost, ops, duration, rank points and a reward
 * count per string key. Fire passes this instance to the static On handlers, if any.
 */
using System.Collections.Generic;

namespace mercApp.core.serverEvent {
    public class ClearMapEvent : IServerEvent
    {
        public TownMapStats townMapStats;

        public delegate void OnClearMapEventDelegate(ClearMapEvent e);

        public static event OnClearMapEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }

        public sealed class TownMapStats
        {
            public int iteration;
            public int killed;
            public int lost;
            public int ops;
            public int duration;
            public Dictionary<string, int> rewards;
            public int rankPoints;
        }
    }
}
