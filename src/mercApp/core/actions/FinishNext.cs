/*
 * Server action posting nextID, with its button locked during the request.
 */
namespace mercApp.core.actions {
    public class FinishNext : AAction<DefaultResult> {
        public int nextID;

        public FinishNext(ActionButton button, int nextID) : base(button) {
            this.nextID = nextID;
        }
    }
}
