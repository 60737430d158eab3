using UnityEngine;

public class RotateBehaviour : MonoBehaviour {

	public Vector3 RotationAmount;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Scaling by frame time turns RotationAmount into degrees per second, so a value of 90 on
		// y turns a quarter circle each second.
		transform.Rotate (RotationAmount * Time.deltaTime);
	}

}
