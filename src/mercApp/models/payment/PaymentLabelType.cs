/*
 * None is 0, so a product without a label gets None by default.
 */
namespace mercApp.models.payment {
public enum PaymentLabelType {
    None,
    Expire,
    Hot,
    Famous
}
}
