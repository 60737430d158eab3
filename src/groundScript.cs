using UnityEngine;

public class groundScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	void OnTriggerEnter(Collider other)
	{

		print ("other");
		// Only objects tagged myPlayer die here, which requires a healthScript on that object.
		if (other.gameObject.CompareTag ("myPlayer")) {

			print ("Collided");
			other.gameObject.GetComponent<healthScript> ().Die ();
		}
	}


}
