/*
 * Section with no fields of its own, tagged Models.Types.wares for listeners.
 */
namespace mercApp.models {
public class Wares : ChangeEventSource<Wares> {
    public override Models.Types type {
        get {
            return Models.Types.wares;
        }
    }
}
}
