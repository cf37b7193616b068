using UnityEngine;

/// <summary>
/// Empty script with no behaviour.
/// </summary>
public class FindAllObjs : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
