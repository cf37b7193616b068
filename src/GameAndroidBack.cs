/*
 * Turns the Escape key, which Unity reports for the Android back button, into a confirmation
 * dialog on the canvas. On the main screen with the SDK active, the exit is handed to the SDK,
 * which answers through ExitFromJava. Elsewhere, one dialog at a time offers to return to the main
 * screen.
 */
using UnityEngine;

/// <summary>
/// android返回按键
/// </summary>
public class GameAndroidBack : MonoBehaviour {
	public GameObject prefab;
	Transform canvas;
	GameObject dialog;
	void Start () {

	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log ("back");
			CreateObj ();
		}
	}
	/// <summary>
	/// 实例化皮肤
	/// </summary>
	void CreateObj(){
		if (canvas == null) {
			canvas = GameObject.Find ("Canvas").transform;
		}
		string name=string.Empty;
		// Without a spawner, name stays empty, so the dialog asks to return home and confirming
		// reloads scene 1.
		if (UICanvasSpawner.spawn != null) {
			name=UICanvasSpawner.spawn.GetNowObj().name;
		}
		//主界面退出
		if (name.Equals ("MainUI") && SdkManager.getInstance().bSDK) {
			SdkManager.getInstance().GameExitToJava(ExitFromJava);
			return;
		}

		// Only one dialog exists at a time; further presses are ignored until it is destroyed.
		if (dialog != null) {
			return;
		}
		dialog=Instantiate (prefab);
		dialog.transform.SetParent (canvas, true);

		// Zero offsets and a zero position make the dialog stretch over the whole canvas.
		RectTransform rect = dialog.GetComponent<RectTransform> ();
		rect.offsetMax = Vector2.zero;
		rect.offsetMin = Vector2.zero;
		rect.anchoredPosition3D = Vector3.zero;
		dialog.transform.localScale = Vector3.one;
		Transform title1 = dialog.transform.Find ("bg/title");
		Transform title2 = dialog.transform.Find ("bg/title/title");
		if (name.Equals ("MainUI")) {
			title1.GetComponent<UnityEngine.UI.Text> ().text = "是否退出游戏";
			title2.GetComponent<UnityEngine.UI.Text> ().text = "是否退出游戏";
		} else {
			title1.GetComponent<UnityEngine.UI.Text> ().text = "是否返回主页";
			title2.GetComponent<UnityEngine.UI.Text> ().text = "是否返回主页";
		}

		Transform sure = dialog.transform.Find ("bg/sure");
		// Clears listeners the prefab carries, so only this callback runs.
		sure.GetComponent<UnityEngine.UI.Button> ().onClick.RemoveAllListeners ();
		sure.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() =>
		{
			SureCallBack (name);
		});

		Transform cancel = dialog.transform.Find ("bg/cancel");
		cancel.GetComponent<UnityEngine.UI.Button> ().onClick.RemoveAllListeners ();
		cancel.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() =>
		{
			CancelCallBack ();
		});
	}

	void SureCallBack(string name){
		if (name.Equals ("MainUI")) {
			SdkManager.getInstance().GameExitToJava(ExitFromJava);
		} else {
			Destroy (dialog);
			if (UICanvasSpawner.spawn != null) {
				if (name.Equals ("MainUI")) {
					Application.Quit ();
				} else {
					UICanvasSpawner.spawn.CreateUIobj ("MainUI", 1);
				}
			} else {
				SceneSpawner.spawn.LoadScene (1, 0f);
				// timeScale persists across scene loads, so normal time is restored here.
				Time.timeScale = 1f;
			}
		}
	}

	/// <summary>
	/// Type 1 from the SDK quits the game; any other value just closes the dialog.
	/// </summary>
	public void ExitFromJava(int type){
		if (type == 1) {
			Application.Quit();
		} else {
			CancelCallBack ();
		}
	}

	void CancelCallBack(){
		Destroy (dialog);
	}
}
