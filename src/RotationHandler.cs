using UnityEngine;

public class RotationHandler : MonoBehaviour {


	public GameObject FpsMainObject;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Copies only the yaw of FpsMainObject and keeps this object's own pitch and roll.
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, FpsMainObject.transform.eulerAngles.y, transform.eulerAngles.z);

	}
}
