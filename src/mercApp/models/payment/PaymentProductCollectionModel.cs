namespace mercApp.models.payment {
/// <summary>
/// A collection that can be bought once.
/// </summary>
public class PaymentProductCollectionModel : PaymentProductModel {
    public bool bought;

    public bool IsBought() {
        return bought;
    }
}
}
