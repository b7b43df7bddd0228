/*
 * Empty result used by actions whose reply carries no result data.
 */
namespace mercApp.core {
    public class DefaultResult : AResult {
    }
}
