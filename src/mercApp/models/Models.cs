/*
 * Static registry of the server's model sections. Each property reads or writes the matching
 * class's shared section, and Update swaps in whatever sections a response brought. Listeners
 * subscribe with a Types bit mask, and Notify calls every listener whose mask overlaps the given
 * type.
 */
using System;
using System.Collections.Generic;
using mercApp.core;

namespace mercApp.models {
public static class Models {
    [Flags]
    public enum Types {
        user = 1,
        town = 2,
        all = 4,
        map = 8,
        group = 16,
        wares = 32,
        payment = 64,
        i18n = 128,
        con = 256
    }

    private static readonly List<KeyValuePair<Types, Action>> _listeners = new List<KeyValuePair<Types, Action>>();

    public static User user { get { return User.section; } set { User.section = value; } }
    public static Town town { get { return Town.section; } set { Town.section = value; } }
    public static Map map { get { return Map.section; } set { Map.section = value; } }
    public static Group group { get { return Group.section; } set { Group.section = value; } }
    public static Wares wares { get { return Wares.section; } set { Wares.section = value; } }
    public static Payment payment { get { return Payment.section; } set { Payment.section = value; } }
    public static All all { get { return All.section; } set { All.section = value; } }
    public static Localization i18n { get { return Localization.section; } set { Localization.section = value; } }
    public static Constants con { get { return Constants.section; } set { Constants.section = value; } }

    /// <summary>
    /// Stores every section the response brought, then fires each one's Changed once.
    /// </summary>
    public static void Update(Response.Models sections) {
        // All sections are stored before any MaybeFire runs, so a handler reacting to one section
        // already sees every other section from the same response.
        var fire = new List<Action>();
        Store(sections.user, fire);
        Store(sections.town, fire);
        Store(sections.map, fire);
        Store(sections.group, fire);
        Store(sections.wares, fire);
        Store(sections.payment, fire);
        Store(sections.all, fire);
        Store(sections.i18n, fire);
        Store(sections.con, fire);
        foreach (var f in fire) {
            f();
        }
    }

    private static void Store<T>(T section, List<Action> fire) where T : ChangeEventSource<T> {
        // A missing section keeps the previously stored one and queues nothing.
        if (section == null) {
            return;
        }
        ChangeEventSource<T>.section = section;
        fire.Add(ChangeEventSource<T>.MaybeFire);
    }

    /// <summary>
    /// Like a section's Changed: the listener is also called at once if one of its sections is loaded.
    /// </summary>
    public static void AddListener(Types types, Action listener) {
        _listeners.Add(new KeyValuePair<Types, Action>(types, listener));
        // Builds a mask of the sections loaded now; TypeOf adds 0 for a section that is not
        // loaded.
        var loaded = TypeOf(user) | TypeOf(town) | TypeOf(map) | TypeOf(group) | TypeOf(wares)
            | TypeOf(payment) | TypeOf(all) | TypeOf(i18n) | TypeOf(con);
        if ((types & loaded) != 0) {
            listener();
        }
    }

    public static void RemoveListener(Action listener) {
        // Removes every entry with an equal delegate, whatever mask it was added with.
        _listeners.RemoveAll(l => l.Value == listener);
    }

    internal static void Notify(Types type) {
        // Iterates a snapshot, so listeners may add or remove listeners while being notified.
        foreach (var l in _listeners.ToArray()) {
            // A listener is called once if any bit overlaps, e.g. a mask of 9 matches Notify(map)
            // because 9 & 8 is 8.
            if ((l.Key & type) != 0) {
                l.Value();
            }
        }
    }

    private static Types TypeOf<T>(ChangeEventSource<T> section) where T : ChangeEventSource<T> {
        return section == null ? 0 : section.type;
    }
}
}
