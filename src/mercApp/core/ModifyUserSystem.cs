/*
 * Server action that posts a key and a value as JSON fields and expects no result data.
 */
namespace mercApp.core {
    public class ModifyUserSystem : AAction<DefaultResult> {
        public string key;
        public string value;

        public ModifyUserSystem(string key, string value) {
            this.key = key;
            this.value = value;
        }
    }
}
