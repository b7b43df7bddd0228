/*
 * Server action naming a skin type, with its button locked while the request runs.
 */
namespace mercApp.core.actions {
    public class ActivateSkinItem : AAction<DefaultResult> {
        public string skinType;

        public ActivateSkinItem(ActionButton button, string skinType) : base(button) {
            this.skinType = skinType;
        }
    }
}
