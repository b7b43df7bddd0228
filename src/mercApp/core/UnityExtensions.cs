/*
 * Small helpers on Unity types: a tolerant colour comparison, a ray-plane intersection, and
 * creating an active copy of a prefab under a component.
 */
using UnityEngine;

namespace mercApp.core {
    public static class UnityExtensions {
        private const float COLOR_TOLERANCE = 1f / 255;

        /// <summary>
        /// Each channel must differ by strictly less than one 8-bit step. For example, 0.500 and
        /// 0.502 count as equal, while channels a full 1/255 apart do not.
        /// </summary>
        public static bool RoughlyEquals(this Color color, Color other) {
            return Mathf.Abs(color.r - other.r) < COLOR_TOLERANCE
                && Mathf.Abs(color.g - other.g) < COLOR_TOLERANCE
                && Mathf.Abs(color.b - other.b) < COLOR_TOLERANCE
                && Mathf.Abs(color.a - other.a) < COLOR_TOLERANCE;
        }

        /// <summary>
        /// Returns the point on the ray at the distance that Raycast reports.
        /// </summary>
        public static Vector3 GetIntersection(this Ray ray, Plane plane) {
            float distance;
            plane.Raycast(ray, out distance);
            return ray.GetPoint(distance);
        }

        public static T AddInstance<T>(this Component parent, T prefab) where T : Component {
            // The copy is placed under parent and activated, even if the prefab itself is
            // inactive.
            var instance = Object.Instantiate(prefab, parent.transform);
            instance.gameObject.SetActive(true);
            return instance;
        }
    }
}
