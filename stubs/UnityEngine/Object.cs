// Stand-in for the Unity engine's Object: the base of scene objects and assets, with Instantiate, Destroy and the finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = go.Copy(map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map) {
                if (pair.Key is Component c && !(c is Transform)) {
                    foreach (var f in Fields(c.GetType())) {
                        f.SetValue(pair.Value, Map(f.GetValue(c), map));
                    }
                }
            }
            if (parent == null) {
                copy.transform.localPosition = go.transform.position;
                copy.transform.localRotation = go.transform.rotation;
            } else {
                copy.transform.SetParent(parent, false);
            }
            copy.Refresh();
            return (T)map[original];
        }

        static object Map(object v, Dictionary<Object, Object> map) {
            if (v is Object o) {
                return map.TryGetValue(o, out var m) ? m : v;
            }
            if (v is IList l) {
                var c = (IList)(v is Array a ? a.Clone() : Activator.CreateInstance(v.GetType(), v));
                for (int i = 0; i < c.Count; i++) {
                    c[i] = Map(c[i], map);
                }
                return c;
            }
            // Other values, such as instances of plain serializable classes, are shared with the
            // original, unlike Unity, which gives the clone its own copy.
            return v;
        }

        // The fields Unity serializes: public or [SerializeField] ones, and the engine components' own state.
        internal static IEnumerable<FieldInfo> Fields(Type t) {
            for (; t != typeof(Component); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!f.IsInitOnly && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Namespace?.StartsWith("UnityEngine") == true)) {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>
        /// This takes effect at once, sending OnDisable and OnDestroy now, unlike Unity, which
        /// destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject g) {
                g.Kill();
                g.transform.p?.kids.Remove(g.transform);
                g.transform.p = null;
            } else if (obj is Component c) {
                c.Kill();
            }
            obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object {
            return GameObject.all.Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object {
            return FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        }
    }

    public class SerializeField : Attribute {
    }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }
}
