// Stand-in for the Unity engine's Transform and RectTransform: the parent chain and world values computed from it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position {
            get => p == null ? localPosition : p.TransformPoint(localPosition);
            set => localPosition = p == null ? value : p.InverseTransformPoint(value);
        }

        public Quaternion rotation {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        /// <summary>
        /// This is internal here, while Unity exposes lossyScale publicly.
        /// </summary>
        internal Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public Transform parent {
            get => p;
            set => SetParent(value);
        }

        public int childCount => kids.Count;

        public Transform GetChild(int index) => kids[index];

        public IEnumerator GetEnumerator() => kids.GetEnumerator();

        /// <summary>
        /// With worldPositionStays set, only position and rotation are kept; unlike Unity, the
        /// local scale is not adjusted for the new parent's scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true) {
            var pos = position;
            var rot = rotation;
            p?.kids.Remove(this);
            p = parent;
            p?.kids.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
            }
            gameObject.Refresh();
        }

        public Vector3 TransformPoint(Vector3 position) {
            var v = localPosition + localRotation * Vector3.Scale(localScale, position);
            return p == null ? v : p.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 position) {
            if (p != null) {
                position = p.InverseTransformPoint(position);
            }
            var v = Quaternion.Inverse(localRotation) * (position - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) {
            localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Vector3 worldPosition) {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        internal RectTransform Clone(GameObject g) {
            var t = (RectTransform)MemberwiseClone();
            t.go = g;
            t.p = null;
            t.kids = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta { get; set; }
    }
}
