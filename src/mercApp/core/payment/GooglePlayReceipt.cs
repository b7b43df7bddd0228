/*
 * Receipt data: the purchase JSON and its signature, as plain fields with no checks.
 */
namespace mercApp.core.payment {
    public sealed class GooglePlayReceipt {
        public string json;
        public string signature;
    }
}
