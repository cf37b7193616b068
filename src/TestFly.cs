using UnityEngine;

public class TestFly : MonoBehaviour {
	/// <summary>
	/// Assigned in the Inspector; nothing reads it here.
	/// </summary>
	public Sprite[] flySprites;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
