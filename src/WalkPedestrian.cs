/*
 * Moves a Rigidbody around the Waypoints in a closed loop, starting at index curWaypoint, and sets
 * a constant velocity toward each target once, at the moment that target is chosen.
 */
using UnityEngine;

public class WalkPedestrian : MonoBehaviour {

	public Transform[] Waypoints;
	public float Speed;
	private Rigidbody _rigidBody;
	private int _waypoint;
	private Vector3 _target;
	
	public int curWaypoint;

	void Start () {
		_rigidBody = GetComponent<Rigidbody>();
		_waypoint = curWaypoint;
		NextWaypoint();
	}
	
	void NextWaypoint()
	{
		_target = Waypoints[_waypoint].position;
		var direction = (_target - transform.position);
		_rigidBody.velocity = direction.normalized * Speed;
		transform.LookAt(_target);
	}
	
	void Update () {
		var distSquared = (_target - transform.position).sqrMagnitude;
		// Arrival means being within about 0.22 units, since 0.05 is compared against the squared
		// distance.
		if (distSquared < 0.05f)
		{
			_waypoint++;
			if (_waypoint >= Waypoints.Length)
			{
				_waypoint = 0;
			}
			NextWaypoint();
		}
	}
}
