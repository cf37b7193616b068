/*
 * Logs, at start, the world positions of screen points seen through the attached camera: the
 * bottom-left corner, (720,1280), and that screen's centre at the near clip plane.
 */
using UnityEngine;

public class ScreenToWord : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Vector3 v1=transform.GetComponent<Camera>().ScreenToWorldPoint(new Vector2(0,0));
		Debug.Log("v1======="+v1);
		// A Vector2 becomes a Vector3 with z 0, so this point is taken at zero distance from the
		// camera.
		Vector3 v2=transform.GetComponent<Camera>().ScreenToWorldPoint(new Vector2(720,1280));
		Debug.Log("v2======="+v2);

		Vector3 v3=transform.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(360,640,transform.GetComponent<Camera>().nearClipPlane));
		Debug.Log("v3======="+v3);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
