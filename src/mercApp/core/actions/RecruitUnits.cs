/*
 * Action to recruit count units of one class, tied through the base constructor to the button that
 * triggered it.
 */
using mercApp.models.types;

namespace mercApp.core.actions {
    public class RecruitUnits : AAction<DefaultResult> {
        public UnitClass unitClass;
        public int count;

        public RecruitUnits(ActionButton button, UnitClass unitClass, int count) : base(button) {
            this.unitClass = unitClass;
            this.count = count;
        }
    }
}
