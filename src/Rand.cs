using UnityEngine;

public class Rand : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Logs a new value every second from the start.
		InvokeRepeating("rand",0,1);
	}
	void rand(){
		// The int overload leaves out the upper bound, so values run from 1 to 22.
		Debug.Log("id===="+Random.Range(1,23));
	}
}
