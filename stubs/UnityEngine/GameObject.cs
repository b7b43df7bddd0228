// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour with Unity's lifecycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true;

        public GameObject(string name) {
            this.name = name;
            // Every object gets a RectTransform, unlike Unity, where a new GameObject gets a plain
            // Transform.
            comps.Add(transform = new RectTransform { go = this });
            all.Add(this);
        }

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            self = value;
            Refresh();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            comps.Add(c);
            c.Refresh();
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive) {
            if (includeInactive || activeInHierarchy) {
                list.AddRange(comps.OfType<T>());
                foreach (var t in transform.kids) {
                    t.gameObject.Collect(list, includeInactive);
                }
            }
        }

        internal void Refresh() {
            foreach (var c in comps.ToArray()) {
                if (!c.destroyed) {
                    c.Refresh();
                }
            }
            foreach (var t in transform.kids.ToArray()) {
                t.gameObject.Refresh();
            }
        }

        internal void Kill() {
            foreach (var t in transform.kids.ToArray()) {
                t.gameObject.Kill();
            }
            foreach (var c in comps.ToArray()) {
                c.Kill();
            }
            destroyed = true;
            all.Remove(this);
        }

        internal GameObject Copy(Dictionary<Object, Object> map) {
            var g = new GameObject(name) { self = self, tag = tag };
            map[this] = g;
            map[transform] = g.comps[0] = g.transform = transform.Clone(g);
            foreach (var c in comps.Skip(1)) {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var t in transform.kids) {
                var k = t.gameObject.Copy(map).transform;
                k.p = g.transform;
                g.transform.kids.Add(k);
            }
            return g;
        }
    }

    public class Component : Object {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal GameObject go;
        internal bool awoken, on, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        internal virtual bool Enabled => true;

        internal void Refresh() {
            if (go.activeInHierarchy && !awoken) {
                awoken = true;
                Send("Awake");
            }
            bool b = go.activeInHierarchy && Enabled && !destroyed;
            if (b != on) {
                on = b;
                Send(b ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy) {
                (this as MonoBehaviour)?.StopAllCoroutines();
            }
        }

        internal void Kill() {
            if (on) {
                on = false;
                Send("OnDisable");
            }
            if (awoken) {
                Send("OnDestroy");
            }
            (this as MonoBehaviour)?.StopAllCoroutines();
            destroyed = true;
            go.comps.Remove(this);
        }

        internal void Send(string message) {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var m)) {
                for (var t = key.Item1; m == null && t != typeof(Component); t = t.BaseType) {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[key] = m;
            }
            // DoNotWrapExceptions lets an exception thrown in Awake, OnEnable or any other message
            // reach the caller, unlike Unity, which logs it and carries on.
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Behaviour : Component {
        bool en = true;

        public bool enabled {
            get => en;
            set {
                en = value;
                Refresh();
            }
        }

        public bool isActiveAndEnabled => on;

        internal override bool Enabled => en;
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>
        /// This starts even on an inactive object, unlike Unity, which refuses with an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { routine = routine, owner = this };
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => EngineHost.coroutines.Remove(routine);

        public void StopAllCoroutines() => EngineHost.coroutines.RemoveAll(c => c.owner == this);
    }

    public sealed class Coroutine {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object wait;
        float until;

        internal bool Ready => wait is Coroutine c ? c.done : !(wait is WaitForSeconds) || Time.time >= until;

        internal void Step() {
            if (!routine.MoveNext()) {
                done = true;
                EngineHost.coroutines.Remove(this);
                return;
            }
            wait = routine.Current;
            if (wait is WaitForSeconds w) {
                until = Time.time + w.seconds;
            } else if (wait is IEnumerator e) {
                wait = owner.StartCoroutine(e);
            }
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
