/*
 * Action carrying a store receipt payload with the localized price and ISO currency code. Unlike
 * RecruitUnits, it uses the parameterless base constructor and has no button.
 */
namespace mercApp.core.actions {
    public class PayApplePayment : AAction<DefaultResult> {
        public string receiptPayload;
        public decimal localizedPrice;
        public string isoCurrencyCode;

        public PayApplePayment(string receiptPayload, decimal localizedPrice, string isoCurrencyCode) {
            this.receiptPayload = receiptPayload;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }
}
