/*
 * Action carrying a purchase's JSON and its signature, the same pair GooglePlayReceipt holds, plus
 * the localized price and ISO currency code. It passes no button to its base.
 */
namespace mercApp.core.actions {
    public class PayGooglePayment : AAction<DefaultResult> {
        public string json;
        public string signature;
        public decimal localizedPrice;
        public string isoCurrencyCode;

        public PayGooglePayment(string json, string signature, decimal localizedPrice, string isoCurrencyCode) {
            this.json = json;
            this.signature = signature;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }
}
