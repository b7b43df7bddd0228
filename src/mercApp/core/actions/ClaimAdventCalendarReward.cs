/*
 * Server action claiming the advent reward for one day. Its result carries the reward as a class
 * name, a type and an amount.
 */
namespace mercApp.core.actions {
    public class ClaimAdventCalendarReward : AAction<ClaimAdventCalendarReward.Result> {
        public int day;

        public ClaimAdventCalendarReward(ActionButton button, int day) : base(button) {
            this.day = day;
        }

        public class Result : AResult {
            public AdventCalenderReward reward;
        }

        public class AdventCalenderReward {
            public string clazz;
            public string type;
            public int amount;
        }
    }
}
