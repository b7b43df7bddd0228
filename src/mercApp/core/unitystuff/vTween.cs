using System.Collections.Generic;
using UnityEngine;

namespace mercApp.core.unitystuff {
    /// <summary>
    /// A path through the positions of its child transforms, in child order.
    /// </summary>
    public class vTween : MonoBehaviour {
        /// <summary>
        /// Places go at fraction t of the path's length (0 = first waypoint, 1 = last).
        /// </summary>
        public void PutOnPath(GameObject go, float t) {
            var points = new List<Vector3>();
            foreach(Transform waypoint in transform) {
                points.Add(waypoint.position);
            }

            float length = 0;
            for(int i = 1; i < points.Count; i++) {
                length += Vector3.Distance(points[i - 1], points[i]);
            }

            float left = t * length;
            for(int i = 1; i < points.Count; i++) {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if(left < segment) {
                    go.transform.position = Vector3.Lerp(points[i - 1], points[i], left / segment);
                    return;
                }
                left -= segment;
            }
            go.transform.position = points[points.Count - 1];
        }
    }
}
