/*
 * Tracks whether a view object is live. Init puts it back at the position recorded on its first
 * Init and sets state 1, and Update sets state 0 once it is more than 30 pixels below the screen.
 */
using UnityEngine;

public class ViewObj : MonoBehaviour {
	int iState;
	void Start () {

	}
	Vector3 bornPos=Vector3.zero;//出生点位置

	//初始化
	public void Init(){
		//决定出生点
		if (bornPos==Vector3.zero) {
			bornPos=this.transform.position;
		} else {
			this.transform.position=bornPos;
		}

		_State=1;
	}

	//检查是否会超出屏幕下部
	void Update () {
		if (iState!=0) {
			//检查是否超出屏幕下部
			OutScreenY();
		}
	}
	public int _State{
		set{
			iState=value;
		}
		get{
			return iState;
		}
	}
	/// <summary>
	/// 检查超出屏幕下部.
	/// </summary>
	void OutScreenY(){
		if (Camera.main.WorldToScreenPoint (this.transform.position).y<-30 && gameObject.activeSelf) {
			iState=0;
		}
	}
}
