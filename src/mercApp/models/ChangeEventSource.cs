using System;

namespace mercApp.models {
/// <summary>
/// Base of every model section: the loaded section of type T and its static change event. A handler
/// added while the section is loaded is called at once.
/// </summary>
public abstract class ChangeEventSource<T> where T : ChangeEventSource<T> {
    private static Action _changed;

    internal static T section;

    public static event Action Changed {
        add {
            _changed += value;
            if (section != null) {
                value();
            }
        }
        remove {
            _changed -= value;
        }
    }

    public static void MaybeFire() {
        if (section == null) {
            return;
        }
        if (_changed != null) {
            _changed();
        }
        Models.Notify(section.type);
    }

    public abstract Models.Types type { get; }
}
}
