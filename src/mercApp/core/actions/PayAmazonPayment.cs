/*
 * Server action posting a payment's user ID, receipt ID, localised price and ISO currency code. It
 * takes no button, so nothing is locked while it runs.
 */
namespace mercApp.core.actions {
    public class PayAmazonPayment : AAction<DefaultResult> {
        public string userId;
        public string receiptId;
        public decimal localizedPrice;
        public string isoCurrencyCode;

        public PayAmazonPayment(string userId, string receiptId, decimal localizedPrice, string isoCurrencyCode) {
            this.userId = userId;
            this.receiptId = receiptId;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }
}
