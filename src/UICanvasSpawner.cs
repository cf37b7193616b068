/*
 * Manages full-screen UI panels under this canvas, showing one at a time. CreateUIobj loads a
 * prefab from Prefabs/UI/ on the first request for a name and caches it. Later requests reuse the
 * cached object. The previous panel is moved off-screen to (-10000,-10000) instead of being
 * deactivated. Each panel that is shown gets UIBase.Init with the requested type, and the top
 * bar's back button is hidden for a fixed set of root screens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UICanvasSpawner : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so the most recently awakened spawner is the one reachable here.
	/// </summary>
	public static UICanvasSpawner spawn;
	private GameObject nowObj;
	private string prefabPath = "Prefabs/UI/";
	public Dictionary<string,GameObject> uiObjDic = new Dictionary<string,GameObject>();
	private Vector3 actVec3=new Vector3(-10000, -10000, 0);
	/// <summary>
	/// SetBMain(false) must be called before Start for MainUI not to open automatically.
	/// </summary>
	private bool bMain=true;
	public void Awake()
	{
		spawn = this;
	}

	// Use this for initialization
	void Start () {
		if (bMain) {
			CreateUIobj ("MainUI",1);
		}
		SoundController.controller.BgSoundPlay ("inmenu");
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetBMain(bool b)
	{
		bMain = b;
	}
	public void CreateUIobj(string name,int type=1)
	{
		// An empty name, or a request for the panel already shown, returns early without calling
		// Init again.
		if (name.Length <= 0 || (nowObj != null && nowObj.name.Equals (name))) return;

		if (name.Equals ("MainUI") || 
			name.Equals ("NameUI") || 
			name.Equals ("UpLevelUI")||
			name.Equals ("ShopUI") ||
			name.Equals ("CheckInUI")) {
			UITop.ui.EnableBackBut (false);
		} else {
			UITop.ui.EnableBackBut (true);
		}

		if (uiObjDic.ContainsKey(name)) {
			GameObject uiObj = uiObjDic [name];
			// A cached panel is moved back to the origin, and MainUI also refreshes its ranking.
			uiObj.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
			if (name.Equals ("MainUI"))
				uiObj.GetComponent<UIMain> ().UpdateRank();
			nowObj.GetComponent<RectTransform> ().anchoredPosition3D = actVec3;
			nowObj = uiObj;
			uiObj.GetComponent<UIBase> ().Init (type);
		} else {
			GameObject prefab = Resources.Load(prefabPath+name, typeof(GameObject)) as GameObject;   
			GameObject uiObj = GameObject.Instantiate(prefab);
			uiObj.name = name;
			uiObj.transform.SetParent (this.transform,true);
			RectTransform rectT = uiObj.GetComponent<RectTransform> ();
			// Zero offsets stretch the new panel to fill its anchors.
			rectT.offsetMax = Vector2.zero;
			rectT.offsetMin = Vector2.zero;
			rectT.anchoredPosition3D = Vector3.zero;
			uiObj.transform.localScale = Vector3.one;
			if (nowObj != null)
				nowObj.GetComponent<RectTransform> ().anchoredPosition3D = actVec3;
			nowObj = uiObj;
			// The prefab must carry a UIBase component, since Init is called on it right after
			// caching.
			uiObjDic [uiObj.name] = uiObj;
			uiObj.GetComponent<UIBase> ().Init (type);
		}
	}
	public GameObject GetNowObj()
	{
		return nowObj;
	}
}
