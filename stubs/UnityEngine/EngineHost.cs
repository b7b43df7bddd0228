// The host's side of the engine stand-in (not Unity): runs frames, builds prefab-like objects, and records what the game asked the engine to do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class EngineHost {
        public static readonly List<string> openedUrls = new List<string>();
        public static readonly List<string> playedSounds = new List<string>();
        public static readonly List<string> logs = new List<string>();
        public static readonly List<string> animatorCalls = new List<string>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // A new start of the program: the clock at 0, no coroutines, nothing recorded.
        public static void Reset() {
            Time.now = 0;
            coroutines.Clear();
            openedUrls.Clear();
            playedSounds.Clear();
            logs.Clear();
            animatorCalls.Clear();
        }

        public static void Frame(float deltaTime = 0.02f) {
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            foreach (var r in Object.FindObjectsOfType<Rigidbody>()) {
                r.transform.position += r.velocity * deltaTime;
            }
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in behaviours) {
                if (b.on && !b.started) {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (var b in behaviours) {
                if (b.on) {
                    b.Send("Update");
                }
            }
            foreach (var c in coroutines.ToArray()) {
                if (coroutines.Contains(c) && c.Ready) {
                    c.Step();
                }
            }
        }

        // A mouse press at a screen point: as Unity does, OnMouseDown goes to the behaviours on the object of the nearest active collider under the pointer (the main camera's ray).
        public static void MouseDown(Vector2 screenPosition) {
            var ray = Camera.main.ScreenPointToRay(screenPosition);
            Collider hit = null;
            float nearest = float.PositiveInfinity;
            foreach (var c in Object.FindObjectsOfType<Collider>()) {
                if (c.bounds.IntersectRay(ray, out float d) && d < nearest) {
                    hit = c;
                    nearest = d;
                }
            }
            foreach (var b in hit?.gameObject.comps.OfType<MonoBehaviour>().ToArray() ?? new MonoBehaviour[0]) {
                b.Send("OnMouseDown");
            }
        }

        public static T Load<T>(bool active = true) where T : Component {
            var g = new GameObject(typeof(T).Name);
            g.SetActive(false);
            var c = (T)Fill(g, typeof(T), new List<Component>());
            g.SetActive(active);
            return c;
        }

        // Gives each null GameObject field a child object, each null asset field a blank placeholder, each null [Serializable] plain class field a new instance, and each null component field the component of that type on the path it was reached by (as a prefab wires
        // them to each other), else its own child object holding a new component of the field's type.
        static Component Fill(GameObject g, Type type, List<Component> path) {
            if (type.IsAssignableFrom(typeof(RectTransform))) {
                return g.transform;
            }
            var c = g.Add(type);
            path.Add(c);
            foreach (var f in Object.Fields(type)) {
                if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null) {
                    var o = new GameObject(f.Name);
                    o.transform.SetParent(g.transform, false);
                    f.SetValue(c, o);
                } else if (f.FieldType.IsSubclassOf(typeof(Object)) && !typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null) {
                    var asset = (Object)Activator.CreateInstance(f.FieldType);
                    asset.name = f.Name;
                    f.SetValue(c, asset);
                } else if (f.FieldType.IsClass && f.FieldType.IsSerializable && !f.FieldType.IsSubclassOf(typeof(Object)) && f.FieldType.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null) {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                } else if (path.Count < 6 && typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null) {
                    var found = path.Find(f.FieldType.IsInstanceOfType);
                    if (found == null) {
                        var k = new GameObject(f.Name);
                        k.transform.SetParent(g.transform, false);
                        found = Fill(k, f.FieldType, path);
                    }
                    f.SetValue(c, found);
                }
            }
            path.Remove(c);
            return c;
        }
    }
}
