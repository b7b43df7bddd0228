/*
 * Holds only the shape of a daily reward: class name, type and amount.
 */
namespace mercApp.core.actions {
    public class ClaimDailyReward {
        public class DailyReward {
            public string clazz;
            public string type;
            public int amount;
        }
    }
}
