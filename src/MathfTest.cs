using UnityEngine;

public class MathfTest : MonoBehaviour {
	
	// Use this for initialization
	private float speed=5;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Eases x toward 10 over about 5 seconds; speed carries the damping velocity from frame to
		// frame.
		transform.position=new Vector3(Mathf.SmoothDamp(transform.position.x,10,ref speed,5),transform.position.y,transform.position.z);
		Debug.Log("speed====="+speed);
	}
}
