/*
 * Town camera that pans by dragging and zooms by changing the field of view, either with the
 * scroll wheel or with a two-finger pinch. Clicks are passed to the town. Drag and pinch each
 * record their starting values in a Begin handler, and the matching Drag or Pinch handler reads
 * them. Every FOV change recomputes the pan limits through SetFovFactor, which must first run
 * through OnCameraReady. Until then both limits are zero and ClampPosition pins the camera to the
 * origin. Input is ignored while the camera is locked or animating.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using scene;
using mercApp.core;
using System.Collections.Generic;

namespace mercApp.town
{
    public class TownCameraController : ATownCameraController, IPointerClickHandler, IScrollHandler, IPinchAndDragHandler
    {
        public const string IGNORE_DURING_VISIT_LAYER = "ignoreDuringVisit";
        public const string IGNORE_DURING_VISIT_AND_INTRO_LAYER = "ignoreDuringVisitAndIntro";
        
        /// <summary>
        /// Preset camera poses. The battle states are used by the battle controllers: START by
        /// reset, MIDDLE and END by pans, and SPECIAL_EVENT by special-event battles.
        /// </summary>
        public static readonly CameraState STATE_DEFAULT = new CameraState(new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0), 12, 1.8f, false); 
        public static readonly CameraState STATE_INTRO = new CameraState(new Vector3(-3.78f, -8.5f, 123.8f), Quaternion.Euler(-7.28f, 1.27f, -0.49f), 13, 1.8f, true);
        public static readonly CameraState STATE_BATTLE_DEFENSE = new CameraState(new Vector3(49.6f, -2.9f, 11.73f), Quaternion.Euler(4.1f, -16.2f, 4), 6, 1f, true);
        public static readonly CameraState STATE_BATTLE_START = new CameraState(new Vector3(58.3f, -2.9f, 0.4f), Quaternion.Euler(4.69f, -16.56f, 4), 5.5f, 1f, true);
        public static readonly CameraState STATE_BATTLE_MIDDLE = new CameraState(new Vector3(15.19f, -18.24f, 33.78f), Quaternion.Euler(-2.58f, -6.17f, 3.58f), 6f, 1f, true);
        public static readonly CameraState STATE_BATTLE_END = new CameraState(new Vector3(-13.07f, -23.94f, 41.66f), Quaternion.Euler(-6.31f, 3.84f, -1.61f), 5, 1f, true);
        public static readonly CameraState STATE_BATTLE_SPECIAL_EVENT = new CameraState(new Vector3(67, -3.8f, 3.8f), Quaternion.Euler(4f, -20f, 4), 5.5f, 1f, true);

	    /// <summary>
	    /// Bounds take a centre and a size. At maximum FOV the pan area spans x -20..16 and y
	    /// -6..16. At minimum FOV it spans x -38..34 and y -17..27. Zero depth keeps the local z
	    /// clamp at 0.
	    /// </summary>
	    private static readonly Bounds BOUNDS_MAX_FOV = new Bounds(new Vector3(-2, 5, 0), new Vector3(36, 22, 0));
        private static readonly Bounds BOUNDS_MIN_FOV = new Bounds(new Vector3(-2, 5, 0), new Vector3(72, 44, 0));
        
        public TownController town;

        private Vector3 _startMovePosition;
        private Vector3 _startLocalCameraPosition;
        /// <summary>
        /// The FOV range for all zooming. Scroll and pinch clamp to it, and SetFovFactor maps it
        /// onto 0..1.
        /// </summary>
        private const float MAX_FOV = 13f;
        private const float MIN_FOV = 4f;
        /// <summary>
        /// Pan limits in local position. SetFovFactor writes them and ClampPosition reads them.
        /// </summary>
        private Vector3 _minClamp;
        private Vector3 _maxClamp;
        /// <summary>
        /// Pinch start values, written by OnBeginPinch and read by every OnPinch.
        /// </summary>
        private float _sqrDeltaStart;
        private float _fovStart;
        
        /// <summary>
        /// The pan limits are computed only when the base class signals that the camera is ready.
        /// </summary>
        private void Start()
        {
            OnCameraReady += UpdateScalesAndFactors;
        }

        private void UpdateScalesAndFactors(ACameraController cameraController)
        {
            SetFovFactor();
        }
        
        /// <summary>
        /// Records where the drag started, both the hit point and the camera position, so OnDrag
        /// can work out the offset.
        /// </summary>
        public void OnBeginDrag(PointerEventData e)
        {
            if (IsLocked() || IsAnimating()) {
                // Clearing pointerDrag cancels the drag, so no OnDrag calls follow while the
                // camera is locked or animating.
                e.pointerDrag = null;
                return;
            }
            
            Vector3? localWorldPosition = GetLocalWorldPosition(e);
            if (localWorldPosition == null) {
                e.pointerDrag = null;
                return;
            }
            
            // The hit point is stored in camera space, so later hits can be compared with it
            // however far the camera has moved.
            _startMovePosition = camera.transform.InverseTransformPoint(localWorldPosition.Value);
            _startLocalCameraPosition = camera.transform.localPosition;
        }

        public void OnDrag(PointerEventData e)
        {
            Vector3? localWorldPosition = GetLocalWorldPosition(e);
            if (localWorldPosition == null) {
                e.pointerDrag = null;
                return;
            }
            
            Vector3 pos = camera.transform.InverseTransformPoint(localWorldPosition.Value);
            // Moves the camera by the hit point's shift in camera space, measured from the start
            // position, so the grabbed point stays under the pointer. Each step is clamped to the
            // current limits.
            ClampPosition(_startLocalCameraPosition + (_startMovePosition - pos));
        }

        public void OnEndDrag(PointerEventData e)
        {
        }

        /// <summary>
        /// Horizontal plane through the origin. Zoom centring projects screen points onto it.
        /// </summary>
        private static readonly Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
        
        /// <summary>
        /// Shifts the camera so the ground point under zoomCenter moves to the ground point at the
        /// centre of the safe area. UnfocusZoomCenter undoes this after the FOV change, with new
        /// rays.
        /// </summary>
        private void FocusZoomCenter(Vector3 zoomCenter)
        {
            Vector3 screenCenter = camera.ScreenPointToRay(Screen.safeArea.center).GetIntersection(groundPlane);
            Vector3 point = camera.ScreenPointToRay(zoomCenter).GetIntersection(groundPlane);
            camera.transform.position += point - screenCenter;
        }

        /// <summary>
        /// Applies the opposite shift, recomputed at the new FOV. Because of the FOV change, the
        /// two shifts differ, and the point under the pointer stays roughly fixed.
        /// </summary>
        private void UnfocusZoomCenter(Vector3 zoomCenter)
        {
            Vector3 point = camera.ScreenPointToRay(zoomCenter).GetIntersection(groundPlane);
            Vector3 screenCenter = camera.ScreenPointToRay(Screen.safeArea.center).GetIntersection(groundPlane);
            camera.transform.position += screenCenter - point;
        }
        
        public void OnScroll(PointerEventData e)
        {
            if (IsLocked() || IsAnimating()) {
                return;
            }

            FocusZoomCenter(e.position);
            float oldFov = camera.fieldOfView;
            // A positive scrollDelta.y lowers the FOV, which zooms in. The result is clamped to
            // 4..13.
            camera.fieldOfView = Mathf.Clamp(camera.fieldOfView - e.scrollDelta.y, MIN_FOV, MAX_FOV);
            UnfocusZoomCenter(e.position);

            // Limits are recomputed and reapplied only when the FOV actually changed, for example
            // not when already at a limit.
            if (oldFov != camera.fieldOfView) {
                SetFovFactor();
                ClampPosition(camera.transform.localPosition);
            }
        }

        /// <summary>
        /// Cancels both touches when locked or animating, so OnPinch is not reached.
        /// </summary>
        public void OnBeginPinch(PinchEventData e)
        {
            if (IsLocked() || IsAnimating()) {
                e.First.pointerDrag = null;
                e.Second.pointerDrag = null;
                return;
            }

            // The floor of 10000 keeps a tiny starting value from making later ratios huge.
            _sqrDeltaStart = Mathf.Max(e.SqrDelta(), 10000);
            _fovStart = camera.fieldOfView;
        }

        public void OnPinch(PinchEventData e)
        {
            Vector2 position = e.AvgPosition();
            FocusZoomCenter(position);
            float oldFov = camera.fieldOfView;
            // The FOV scales with the square root of the SqrDelta ratio. For example, with a start
            // FOV of 12 and SqrDelta going from 40000 to 160000, the factor is sqrt(0.25) = 0.5,
            // giving an FOV of 6. A SqrDelta of zero gives infinity, which clamps to 13.
            camera.fieldOfView = Mathf.Clamp(_fovStart * Mathf.Sqrt(_sqrDeltaStart / e.SqrDelta()), MIN_FOV, MAX_FOV);
            UnfocusZoomCenter(position);
            
            if (oldFov != camera.fieldOfView) {
                SetFovFactor();
                ClampPosition(camera.transform.localPosition);
            }
        }

        public void OnEndPinch(PinchEventData e)
        {
        }

        /// <summary>
        /// Returns where the pointer hits this object. The event's own raycast is used if it
        /// already hit this object, otherwise every raycast result is searched. Returns null if
        /// this object is not hit.
        /// </summary>
        private Vector3? GetLocalWorldPosition(PointerEventData e)
        {
            if (e.pointerCurrentRaycast.gameObject == gameObject) {
                return e.pointerCurrentRaycast.worldPosition;
            }

            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(e, raycastResults);
            foreach (RaycastResult raycastResult in raycastResults) {
                if (raycastResult.gameObject == gameObject) {
                    return raycastResult.worldPosition;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Clamps each axis separately to the limits set by SetFovFactor.
        /// </summary>
        private void ClampPosition(Vector3 pos)
        {
            camera.transform.localPosition = new Vector3(
                Mathf.Clamp(pos.x, _minClamp.x, _maxClamp.x),
                Mathf.Clamp(pos.y, _minClamp.y, _maxClamp.y),
                Mathf.Clamp(pos.z, _minClamp.z, _maxClamp.z)
            );
        }

        /// <summary>
        /// The warning only reports the value. Vector3.Lerp clamps its factor to 0..1, so an FOV
        /// outside the range still uses the nearest bounds.
        /// </summary>
        private void SetFovFactor()
        {
            if (camera.fieldOfView < MIN_FOV || camera.fieldOfView > MAX_FOV) {
                Debug.LogWarning("fieldOfView = " + camera.fieldOfView + " [" + MIN_FOV + ", " + MAX_FOV + "]");
            }
            // 0 at FOV 4 and 1 at FOV 13. For example, FOV 8.5 gives 0.5, so the x limits become
            // -29..25.
            float factor = (camera.fieldOfView - MIN_FOV) / (MAX_FOV - MIN_FOV);

            _minClamp = Vector3.Lerp(BOUNDS_MIN_FOV.min, BOUNDS_MAX_FOV.min, factor);
            _maxClamp = Vector3.Lerp(BOUNDS_MIN_FOV.max, BOUNDS_MAX_FOV.max, factor);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click that ends a drag is ignored, so panning never triggers a town touch.
            if (IsLocked() || IsAnimating() || eventData.dragging) {
                return;
            }
            town.ProcessTouch(eventData.pressPosition, eventData.pointerPressRaycast.gameObject);
        }
    }
}
