/*
 * Holds the full list of ware type names as plain strings.
 */
namespace mercApp.models.types {
public static class WareTypes {
    public static string[] ALL = { "money", "fur", "gold", "wood", "cattle" };
}
}
