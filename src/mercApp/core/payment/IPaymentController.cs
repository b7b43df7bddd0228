/*
 * Contract for a store controller: check readiness, fetch ISealPaymentProductModel items as a
 * promise, and start a purchase.
 */
using mercApp.models.payment;
using RSG;

namespace mercApp.core.payment {
    public interface IPaymentController {
        bool IsInitialized();

        IPromise<ISealPaymentProductModel[]> GetProducts();

        void PurchaseProduct(PaymentProductModel product);
    }
}
