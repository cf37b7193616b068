using UnityEngine;
public class Test : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// NameToLayer returns -1 when no layer has that name.
		Debug.Log("111==="+LayerMask.NameToLayer("role"));
		Debug.Log("222==="+LayerMask.NameToLayer("Default"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Empty placeholder.
	/// </summary>
	public void JsonToJewel(){
		
	}
}
