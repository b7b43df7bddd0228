/*
 * Receipt data: a user ID and a receipt ID, as plain fields with no checks.
 */
namespace mercApp.core.payment {
    public sealed class AmazonReceipt {
        public string userId;
        public string receiptId;
    }
}
