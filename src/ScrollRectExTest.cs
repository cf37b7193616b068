/*
 * Holds one pooled list item. Setting Index moves the item to the scroller's slot for that index
 * and shows the number, so Scroller must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectExTest : MonoBehaviour {
	
	private ScrollRectTest _scroller;
	private int _index;
	
	public int Index{
		get { 
			return _index; 
		}
		set
		{
			_index = value;
			this.transform.localPosition = _scroller.GetPosition(_index);
			gameObject.GetComponentInChildren<Text>().text = value.ToString();
		}
	}
	
	public ScrollRectTest Scroller{
		set
		{
			_scroller = value;
		}
	}
	
	
}
