using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Simple container for the pinch eventdata, it offers access to a couple of helper functions too.
/// </summary>
public sealed class PinchEventData {

	private readonly PointerEventData _p1; // primary (the first pointer that was added)
	private readonly PointerEventData _p2; // secondary (when there are two pointers active)

	public PinchEventData(PointerEventData p1, PointerEventData p2) {
		_p1 = p1;
		_p2 = p2;
	}

	/// <summary>
	/// Shortcut for pinchEventData.First
	/// </summary>
	public PointerEventData First {
		get { return _p1; }
	}

	/// <summary>
	/// Shortcut for pinchEventData.Second
	/// </summary>
	public PointerEventData Second {
		get { return _p2; }
	}

	/// <summary>
	/// Computes the average position of both touch events
	/// </summary>
	public Vector2 AvgPosition() {
		// Midpoint of the two touches; for example, (0,0) and (10,4) give (5,2).
		return 0.5f * (_p1.position + _p2.position);
	}

	/// <summary>
	/// Computes the squared magnitude of the pinch vector.
	/// </summary>
	public float SqrDelta() {
		// Skips the square root, so it fits comparisons; (0,0) and (3,4) give 25.
		return (_p1.position - _p2.position).sqrMagnitude;
	}

	/// <summary>
	/// Computes the magnitude of the pinch vector. (less efficient than SqrDelta)
	/// </summary>
	public float Delta() {
		// Same pair as above gives 5.
		return Vector2.Distance(_p1.position, _p2.position);
	}
}
