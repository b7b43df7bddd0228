/*
 * Reuses instantiated copies of a prefab across rebuilds of a list. Calls go in the order Mark,
 * then AddTo once per item to show, then Trim. AddTo hands out existing copies in order and
 * instantiates new ones only past the end; Trim destroys whatever was not handed out. For example,
 * with five copies, Mark followed by three AddTo calls reuses copies 0 to 2, and Trim destroys
 * copies 3 and 4, leaving Count at 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace mercApp.core {
    public static class GOPool {
        public static GOPool<T> Create<T>(T prefab) where T : Component {
            return new GOPool<T>(prefab);
        }
    }

    public class GOPool<T> : IEnumerable<T> where T : Component {
        private readonly T _prefab;
        private readonly List<T> _items = new List<T>();
        /// <summary>
        /// Number of copies handed out since the last Mark.
        /// </summary>
        private int _used;

        internal GOPool(T prefab) {
            _prefab = prefab;
        }

        public int Count {
            get { return _items.Count; }
        }

        /// <summary>
        /// Neither deactivates nor moves any copy; unused copies stay as they are until Trim.
        /// </summary>
        public void Mark() {
            _used = 0;
        }

        public T AddTo(GameObject parent) {
            return AddTo(parent.transform);
        }

        public T AddTo(Component parent) {
            T item;
            if (_used < _items.Count) {
                item = _items[_used];
                // Passing false keeps the copy's local position, rotation and scale under its new
                // parent.
                item.transform.SetParent(parent.transform, false);
            } else {
                item = Object.Instantiate(_prefab, parent.transform);
                _items.Add(item);
            }
            _used++;
            item.gameObject.SetActive(true);
            return item;
        }

        public void Trim() {
            for (int i = _used; i < _items.Count; i++) {
                Object.Destroy(_items[i].gameObject);
            }
            _items.RemoveRange(_used, _items.Count - _used);
        }

        /// <summary>
        /// Enumerates every copy, including those not handed out since Mark.
        /// </summary>
        public IEnumerator<T> GetEnumerator() {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
