/*
 * Server action posting an e-mail address, with its button locked meanwhile.
 */
namespace mercApp.core.actions {
    public class AddCredentials : AAction<DefaultResult> {
        public string email;

        public AddCredentials(ActionButton button, string email) : base(button) {
            this.email = email;
        }
    }
}
