// Stand-in for Unity's event system (UnityEngine.EventSystems): pointer data, the handler interfaces, and a raycast against colliders.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) {
        }

        public Vector2 position { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool dragging { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
    }

    public struct RaycastResult {
        public GameObject gameObject { get; set; }
        public Vector3 worldPosition;
        public float distance;
    }

    public class EventSystem : Behaviour {
        public static EventSystem current { get; set; }

        void OnEnable() => current = this;

        // Every active collider that the main camera's ray through the pointer crosses, nearest first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
            raycastResults.Clear();
            // The ray always comes from Camera.main, which throws when no camera is active,
            // whereas Unity asks each raycaster component, each with its own camera.
            var ray = Camera.main.ScreenPointToRay(eventData.position);
            foreach (var c in Object.FindObjectsOfType<Collider>()) {
                if (c.bounds.IntersectRay(ray, out float d)) {
                    raycastResults.Add(new RaycastResult { gameObject = c.gameObject, worldPosition = ray.GetPoint(d), distance = d });
                }
            }
            raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        }
    }

    public interface IBeginDragHandler {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IScrollHandler {
        void OnScroll(PointerEventData eventData);
    }
}
