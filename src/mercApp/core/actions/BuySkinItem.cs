/*
 * Server action naming a skin type, with its button locked while the request runs.
 */
namespace mercApp.core.actions {
    public class BuySkinItem : AAction<DefaultResult> {
        public string skinType;

        public BuySkinItem(ActionButton button, string skinType) : base(button) {
            this.skinType = skinType;
        }
    }
}
