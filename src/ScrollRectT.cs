using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScrollRectT : MonoBehaviour {

	public ScrollRect _scrollRect;
	// Use this for initialization
	void Start () {
		// Only logs the normalized scroll position, from 0 to 1 on each axis.
		_scrollRect.onValueChanged.AddListener(OnValueChange);
	}

	public void OnValueChange(Vector2 pos){
		Debug.Log("pos======"+pos);

	}
	// Update is called once per frame
	void Update () {
	
	}
}
