using UnityEngine;

public class JewelMoveTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves down two units per second, whatever the frame rate.
		transform.Translate(Vector3.down * 2 * Time.deltaTime);
	}
}
