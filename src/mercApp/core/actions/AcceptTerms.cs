/*
 * Server action with no fields and no result data; posting it is the whole request.
 */
namespace mercApp.core.actions {
    public class AcceptTerms : AAction<DefaultResult> {
    }
}
