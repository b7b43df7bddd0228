/*
 * Callbacks for input that can both drag and pinch. Each gesture has begin, update and end calls:
 * drags receive pointer data, pinches receive pinch data.
 */
using UnityEngine.EventSystems;

public interface IPinchAndDragHandler {
	void OnBeginDrag(PointerEventData e);
	void OnDrag(PointerEventData e);
	void OnEndDrag(PointerEventData e);
	void OnBeginPinch(PinchEventData e);
	void OnPinch(PinchEventData e);
	void OnEndPinch(PinchEventData e);
}
