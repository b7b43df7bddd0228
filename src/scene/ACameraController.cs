/*
 * SetState and PanTo both record the target state and stop any running pan, so the latest call
 * wins. SetState applies the target at once, while PanTo runs the Pan coroutine, which blends from
 * the camera's current values. Both end in Ready, which raises OnCameraReady, and _animating is
 * true only from PanTo until its pan ends. IsLocked reads the last recorded state even while the
 * camera is still panning toward it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace scene {
    /// <summary>
    /// Moves a view's camera between presets, at once or animated over frames.
    /// </summary>
    public abstract class ACameraController : MonoBehaviour {
        [SerializeField] protected Camera camera;

        private CameraState _state;
        private bool _animating;
        private Action<ACameraController> _onCameraReady;

        /// <summary>
        /// Raised whenever the camera has reached a preset; a handler added while it rests on one is
        /// called at once.
        /// </summary>
        public event Action<ACameraController> OnCameraReady {
            add {
                _onCameraReady += value;
                // Before any state is set, or during a pan, the new handler is first called at the
                // next Ready.
                if(_state != null && !_animating) {
                    value(this);
                }
            }
            remove {
                _onCameraReady -= value;
            }
        }

        public void SetState(CameraState state) {
            // Stops an unfinished pan, which would otherwise keep moving the camera and later
            // clear _animating and raise the event for the old target.
            StopAllCoroutines();
            _animating = false;
            _state = state;
            Apply(state.position, state.rotation, state.fieldOfView);
            Ready();
        }

        public void PanTo(CameraState state) {
            StopAllCoroutines();
            _animating = true;
            _state = state;
            StartCoroutine(Pan(state));
        }

        public bool IsLocked() {
            return _state != null && _state.locked;
        }

        public bool IsAnimating() {
            return _animating;
        }

        private IEnumerator Pan(CameraState target) {
            Vector3 position = camera.transform.localPosition;
            Vector3 angles = camera.transform.localRotation.eulerAngles;
            Vector3 turn = target.rotation.eulerAngles - angles;
            // Wraps each delta into -180..180 so the turn goes the short way: turning from 350 to
            // 10 degrees, the raw -340 becomes 20.
            turn = new Vector3(ShortestAngle(turn.x), ShortestAngle(turn.y), ShortestAngle(turn.z));
            float fieldOfView = camera.fieldOfView;

            // When panDuration is zero or less the loop never runs, so the target is applied and
            // Ready is raised before PanTo returns.
            for(float time = 0; time < target.panDuration; time += Time.deltaTime) {
                float k = time / target.panDuration;
                Apply(Vector3.Lerp(position, target.position, k), Quaternion.Euler(angles + turn * k),
                      Mathf.Lerp(fieldOfView, target.fieldOfView, k));
                yield return null;
            }

            Apply(target.position, target.rotation, target.fieldOfView);
            _animating = false;
            Ready();
        }

        private static float ShortestAngle(float degrees) {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
        }

        private void Apply(Vector3 position, Quaternion rotation, float fieldOfView) {
            camera.transform.localPosition = position;
            camera.transform.localRotation = rotation;
            camera.fieldOfView = fieldOfView;
        }

        private void Ready() {
            if(_onCameraReady != null) {
                _onCameraReady(this);
            }
        }
    }
}
