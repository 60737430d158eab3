/*
 * Each frame, steers this object toward the current entry in WaypointCam's shared waypoint array
 * by turning a little toward it and moving along its own forward axis. Once the waypoint is within
 * magnitudeMax, it moves on to the next one and wraps back to the first after the last.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour {

	public float rotateSpeed	= 1f;
	public float moveSpeed		= 10f;
	public float magnitudeMax 	= 10f;

	private int currentWaypoint;
	
	void Update () 
	{
		if (WaypointCam.waypoints.Length > 0)
		{
			Vector3 waypointInViewSpace = transform.InverseTransformPoint(WaypointCam.waypoints[currentWaypoint].position);
			Vector3 waypointPosition 	= WaypointCam.waypoints[currentWaypoint].position;
			Quaternion waypointRotation = Quaternion.LookRotation(waypointPosition - transform.position);
			// The turn eases in rather than snapping, and movement follows the current facing, so
			// the flight path curves into each waypoint.
			transform.rotation 			= Quaternion.Slerp(transform.rotation, waypointRotation, Time.deltaTime * rotateSpeed);
			Vector3 camForward 			= transform.TransformDirection(Vector3.forward);
			transform.position 		   += camForward * moveSpeed * Time.deltaTime;
			
			if (waypointInViewSpace.magnitude < magnitudeMax)
			{
				currentWaypoint++;
				if (currentWaypoint >= WaypointCam.waypoints.Length)
				{
					currentWaypoint = 0;
				}
			}
		}
	}
}
