using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This is a wrapper class to convert multiple pointer events
/// into events that can be handled by a simple event handler API.
/// </summary>
public sealed class Pincho : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	/// <summary>
	/// Assigned in the inspector; it must implement IPinchAndDragHandler, or Awake throws.
	/// </summary>
	public MonoBehaviour PinchAndDragHandler;
	private IPinchAndDragHandler _pinchAndDragHandler;

	private bool pinching;
	private PointerEventData p1;
	private PointerEventData p2;

	/// <summary>
	/// The value -1 marks an empty slot.
	/// </summary>
	private int pointerId1 = -1;
	private int pointerId2 = -1;

	private void Awake() {
	    _pinchAndDragHandler = PinchAndDragHandler as IPinchAndDragHandler;
		if (_pinchAndDragHandler == null)
			throw new System.InvalidOperationException("pinchAndDragHandler is null");
	}

	public void OnBeginDrag(PointerEventData data) {
		if (pointerId1 == -1) {
			p1 = data;
			pointerId1 = p1.pointerId;

		} else if (pointerId2 == -1) {
			p2 = data;
			pointerId2 = p2.pointerId;

			// end ordinary drag
			_pinchAndDragHandler.OnEndDrag(p1);

			// begin pinch
			_pinchAndDragHandler.OnBeginPinch(new PinchEventData(p1, p2));
			pinching = true;
		}

		if (!pinching) {
			_pinchAndDragHandler.OnBeginDrag(data);
		}
		// Ends the drag at once if the event system already dropped the drag target.
		MaybeFireEndDrag(data);
	}


	public void OnDrag(PointerEventData data) {

		if (data.pointerId == pointerId1) {

			p1 = data;

			if (pinching) {
			    _pinchAndDragHandler.OnPinch(new PinchEventData(p1, p2));
			}

		} else if (data.pointerId == pointerId2) {

			p2 = data;

			if (pinching) {
			    _pinchAndDragHandler.OnPinch(new PinchEventData(p1, p2));
			}
		}

		if (!pinching) {
			// drag only when not pinching
			_pinchAndDragHandler.OnDrag(data);
		}
		MaybeFireEndDrag(data);
	}


	public void OnEndDrag(PointerEventData data) {

		// If one of the touches is lifted, the pinch is finished.
		// We lose the information about the previous drag
		// because this would be too cumbersome to track,
		// so we just cancel the gesture prematurely.

		if (data.pointerId == pointerId1) {

			p1 = data;
			// The second pointer moves into the first slot, so the remaining touch carries on as
			// the primary one.
			pointerId1 = pointerId2;
			pointerId2 = -1;

			if (pinching) {
				FireEndPinch(p2);
				return;
			}

		} else if (data.pointerId == pointerId2) {

			p2 = data;
			pointerId2 = -1;

			if (pinching) {
				FireEndPinch(p1);
				return;
			}
		}

		if (!pinching) {
		    _pinchAndDragHandler.OnEndDrag(data);
		}
	}

	/// <summary>
	/// Ends any tracked pointer whose pointerDrag has gone null, because an OnEndDrag may never
	/// come for it.
	/// </summary>
	private void MaybeFireEndDrag(PointerEventData data) {
		if (pinching) {
			if (p1.pointerDrag == null) {
				OnEndDrag(p1);
			}
			if (p2.pointerDrag == null) {
				OnEndDrag(p2);
			}
		} else if (data.pointerDrag == null) {
			OnEndDrag(data);
		}
	}

	private void FireEndPinch(PointerEventData otherData) {
	    _pinchAndDragHandler.OnEndPinch(new PinchEventData(p1, p2));
		// Continue with a single pointer drag with the otherData
		// without this, the pointer data is lost, and an OnEndDrag for remaining pointer data will not cause an event.
		// this way it more seamlessly continues without a new BeginDrag()
	    _pinchAndDragHandler.OnBeginDrag(otherData);
		pinching = false;
		MaybeFireEndDrag(otherData);
	}
}
