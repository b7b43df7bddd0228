/*
 * Event arguments that carry the previous and current values of a change-event model, exposed
 * read-only.
 */
using System;

namespace mercApp.models {
/// <summary>
/// The constraint restricts T to model types that raise their own change events.
/// </summary>
public class ChangedArgs<T> : EventArgs where T : ChangeEventSource<T> {
    private T _old;
    private T _now;

    public ChangedArgs(T old, T now) {
        _old = old;
        _now = now;
    }

    public T Old {
        get {
            return _old;
        }
    }

    public T Now {
        get {
            return _now;
        }
    }
}
}
