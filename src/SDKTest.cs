/*
 * On start, fetches the Unity player's current activity and passes it to the static Init of a Java
 * class. InitCallBack replaces the shown string, so a message sent back to it by name updates the
 * dark-blue label that OnGUI draws.
 */
using UnityEngine;

public class SDKTest : MonoBehaviour {
	// Use this for initialization
	private AndroidJavaClass androidCall=null;
	private AndroidJavaObject currentActivity=null;
	private string str="1111";
	void Start () {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		androidCall = new AndroidJavaClass ("com.example.test.MiCallMethod");
		androidCall.CallStatic("Init",currentActivity);
	}
	void OnGUI(){
		GUIStyle fontStyle=new GUIStyle();
		fontStyle.alignment = TextAnchor.UpperLeft;
		fontStyle.fontSize = 30;
		fontStyle.normal.textColor = new Color(0,0,0.5f,1);
		GUI.Label(new Rect(10,300,100,30),str,fontStyle);
	}
	public void InitCallBack(string s){
		str=s;
	}
}
