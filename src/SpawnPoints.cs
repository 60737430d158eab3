using UnityEngine;

/// <summary>
/// Holds no logic; the spawn positions come from the SpawnPoints array in NetworkManagerScript.
/// </summary>
public class SpawnPoints : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
