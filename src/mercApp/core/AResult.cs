/*
 * Base type for the result part of a server reply; AAction requires its result type to derive from
 * it.
 */
namespace mercApp.core {
    public abstract class AResult {
    }
}
