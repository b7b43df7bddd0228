/*
 * Holds only an empty result type for battle info.
 */
namespace mercApp.core.actions {
    public class GetBattleInfo {
        public class Result : AResult {
        }
    }
}
