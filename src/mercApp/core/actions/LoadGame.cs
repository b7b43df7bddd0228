/*
 * Server action with no fields and no result data.
 */
namespace mercApp.core.actions {
    public class LoadGame : AAction<DefaultResult> {
    }
}
