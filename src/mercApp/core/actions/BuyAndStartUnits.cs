/*
 * Server action posting a unit class, a count and a coin amount, with its button locked while the
 * request runs.
 */
using mercApp.models.types;

namespace mercApp.core.actions {
    public class BuyAndStartUnits : AAction<DefaultResult> {
        public UnitClass unitClass;
        public int count;
        public int coins;

        public BuyAndStartUnits(ActionButton button, UnitClass unitClass, int count, int coins) : base(button) {
            this.unitClass = unitClass;
            this.count = count;
            this.coins = coins;
        }
    }
}
