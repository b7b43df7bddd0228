/*
 * Holds fixed application naming strings as compile-time constants.
 */
namespace mercApp.utils {
    public static class METADATA {
        public const string APP_COMPANY_NAME = "example";
        public const string APP_NAME_NEW = "game";
    }
}
