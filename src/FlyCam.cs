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
			Vector3 waypointInViewSpace = transform.InverseTransformPoint(new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z));
			Vector3 waypointPosition 	= new Vector3(WaypointCam.waypoints[currentWaypoint].position.x, WaypointCam.waypoints[currentWaypoint].position.y, WaypointCam.waypoints[currentWaypoint].position.z);
			Quaternion waypointRotation = Quaternion.LookRotation(waypointPosition - transform.position);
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
