/*
 * Subclass chosen when a product's JSON clazz is "withBags"; it adds no members.
 */
namespace mercApp.models.payment {
public class PaymentProductWithBagsModel : PaymentProductModel {
}
}
