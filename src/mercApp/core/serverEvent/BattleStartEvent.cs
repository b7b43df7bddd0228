/*
 * Carries a nested record with a battle ID and an end time. Fire calls the static On handlers with
 * this instance, doing nothing when none are subscribed.
 */
using System;

namespace mercApp.core.serverEvent {
    public class BattleStartEvent : IServerEvent
    {
        public BattleStart battleStart;

        public delegate void OnBattleStartEventDelegate(BattleStartEvent e);

        public static event OnBattleStartEventDelegate On;

        public void Fire()
        {
            if (On != null) On(this);
        }

        public class BattleStart
        {
            public int battleID;
            public DateTime dtEnd;
        }
    }
}
