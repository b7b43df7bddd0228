namespace mercApp.models.payment {
/// <summary>
/// A product that can be bought: the store's product joined with the server's model.
/// </summary>
public interface ISealPaymentProductModel {
    string GetProductID();

    string GetLocalizedPrice();

    PaymentLabelType GetPaymentLabelType();

    PaymentProductModel GetProduct();
}
}
