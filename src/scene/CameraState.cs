using UnityEngine;

namespace scene {
    /// <summary>
    /// Camera preset: local position and rotation of the camera, its field of view, the seconds a
    /// pan to it takes, and whether the player may move the camera while it holds.
    /// </summary>
    public class CameraState {
        public Vector3 position { get; private set; }
        public Quaternion rotation { get; private set; }
        public float fieldOfView { get; private set; }
        public float panDuration { get; private set; }
        public bool locked { get; private set; }

        public CameraState(Vector3 position, Quaternion rotation, float fieldOfView, float panDuration, bool locked) {
            this.position = position;
            this.rotation = rotation;
            this.fieldOfView = fieldOfView;
            this.panDuration = panDuration;
            this.locked = locked;
        }
    }
}
