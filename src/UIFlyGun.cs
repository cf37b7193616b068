/*
 * Shows the player's owned fly guns in a scroll list and, when the player holds at least 50 chips,
 * opens a draw box over it. The box button is a two-press cycle tracked by butTouch: the first
 * press reveals the gun picked by the player's box id and records its max level, and the second
 * destroys the box. After a reveal Init runs again, so if chips still reach 50 the box is reset
 * for another draw instead of closing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIFlyGun : UIBase {

	/// <summary>
	/// 0 means the next box press draws; 1 means it closes the box.
	/// </summary>
	private int butTouch = 0;

	private ScrollRectEx ex;

	private GameObject boxObj;

	private Transform but;
	private Transform box;
	private Transform flybg;
	private Transform flybgnew;

	private Text title;
	private Animation animation;

	private GameObject Handle;

	private Coroutine handleDelay;

	/// <summary>
	/// Draw table indexed by playerFlyBoxId; ids past the end use the last entry.
	/// </summary>
	private int[] flys = new int[]{1, 16, 6, 31, 46, 21, 51, 36, 61, 11, 76, 26, 66, 56, 41, 71, 81, 86};

	void Awake(){
		ex = transform.Find ("Mid/ScrollView").GetComponent<ScrollRectEx> ();
		// The row count is taken from the owned list once, on Awake.
		ex.MaxCount = PlayerInfo.Info.GetPlayerFlyGunList ().Count;

		title = transform.Find ("Top/titlebg/title").GetComponent<Text> ();

		if (transform.GetComponent<Animation> ()) {
			animation = transform.GetComponent<Animation> ();
		}

		transform.Find ("Mid/ScrollView").GetComponent<ScrollRect> ().onValueChanged.RemoveAllListeners ();
		transform.Find ("Mid/ScrollView").GetComponent<ScrollRect> ().onValueChanged.AddListener (OnValueChange);
		Handle = transform.Find ("Mid/ScrollView/Scrollbar Vertical/Sliding Area/Handle").gameObject;
		Handle.SetActive (false);
	}

	public override void Init(int type = 1){
		base.Init (1);

		if (animation != null) {
			animation.Play ("ui_init");
		}

		Transform chipValue = transform.Find ("Top/chip/valuebg/value");
		chipValue.GetComponent<Text> ().text = PlayerInfo.Info.GetPlayer ().playerChip.ToString();

		if (PlayerInfo.Info.GetPlayer ().playerChip >= 50) {
			//显示大喇叭
			CreateFlyGunBox ();
		} else {
			RemoveButListener ();
		}
	}

	//滚动条监听
	public void OnValueChange(Vector2 pos){
		Handle.SetActive (true);
		if (handleDelay != null) {
			StopCoroutine (handleDelay);
		}
		// Restarting the coroutine keeps the handle visible until one second after the last scroll
		// change.
		handleDelay = StartCoroutine (HandleDisableDelay ());
	}

	IEnumerator HandleDisableDelay(){
		yield return new WaitForSeconds (1f);
		Handle.SetActive (false);
	}



	//抽小喇叭
	void CreateFlyGunBox(){
		// A destroyed box also compares equal to null in Unity, so a box closed by SureCallBack is
		// rebuilt here.
		if (boxObj == null) {
			GameObject Pop = (GameObject)Resources.Load ("Prefabs/UI/FlyGunBoxUI",typeof(GameObject));
			boxObj = GameObject.Instantiate (Pop);
			boxObj.name = "FlyGunBoxUI";
			boxObj.transform.SetParent (transform.parent,true);
			RectTransform rect = boxObj.GetComponent<RectTransform> ();
			rect.offsetMax = new Vector2 (0f, 0f);
			rect.offsetMin = new Vector2 (0f, 0f);
			rect.anchoredPosition3D = Vector3.zero;
			boxObj.transform.localScale = Vector3.one;

			box = boxObj.transform.Find ("bg/box");
			box.GetComponent<Animation> ().Play ();

			//加载完成的时候时候剩余的小喇叭
			flybg = boxObj.transform.Find ("bg/flybg");
			//更新时候剩余的小喇叭
			flybgnew = boxObj.transform.Find ("bg/flybgnew");

			but = boxObj.transform.Find ("bg/but");

			but.GetComponent<Button> ().onClick.AddListener (()=>{SureCallBack(boxObj,but,box,flybg);});

			//TopUI backbut隐藏
			UITop.ui.EnableBackBut(false);
		} else {
			// The box is already open after a draw: show the chip price again and step butTouch
			// back from 1 to 0 so the next press draws again.
			but = boxObj.transform.Find ("bg/but");
			but.Find ("chip").gameObject.SetActive (true);
			but.Find ("name").gameObject.SetActive (false);
			butTouch--;

			RemoveButListener ();
		}
	}


	//去除but按钮侦听
	void RemoveButListener(){
		// There is nothing to rewire before the box has been built.
		if (but == null) {
			return;
		}
		but.GetComponent<Button> ().onClick.RemoveAllListeners ();
		but.GetComponent<Button> ().onClick.AddListener (()=>{SureCallBack(boxObj,but,box,flybg);});
	}

	void SureCallBack(GameObject boxObj, Transform but, Transform box, Transform flybg){
		SoundController.controller.ButSoundPlay ();
		if (butTouch == 0) {

			box.GetComponent<Animation> ().Stop ();
			but.Find ("chip").gameObject.SetActive (false);
			but.Find ("name").gameObject.SetActive (true);
			flybgnew.gameObject.SetActive (true);
			flybg.gameObject.SetActive (true);

			int flyBoxId =  PlayerInfo.Info.GetPlayer().playerFlyBoxId;
			// Example: box id 20 is clamped to 17, giving flys[17] = 86.
			flyBoxId = Mathf.Min (flyBoxId, flys.Length - 1);
			int flyId = flys[flyBoxId];//爆出的id

			FlyGun pItem = FlyGunManager.getInstance ().GetFlyGunById (flyId);
			var playerGunList = PlayerInfo.Info.GetPlayerFlyGunList ();
			int index = 0;
			// Records the max level for the first owned gun of the same type; index follows the
			// loop, so with no match it ends at the last list position.
			for (int i = 0; i < playerGunList.Count; i++) {
				index = i;
				FlyGun ownedGun = FlyGunManager.getInstance().GetFlyGunById(playerGunList[i].GunId);
				if (ownedGun.GunType == pItem.GunType) {
					PlayerInfo.Info.RecordPlayerFlyGunMaxLevel(index);
					break;
				}
			}

			//玩家爆出的小喇叭
			int pGunMaxLevel = PlayerInfo.Info.GetPlayerFlyGunList()[index].GunMaxLevel;

			//爆出来的小喇叭
			Transform name = flybg.Find ("info/name"); 
			Transform name1 = flybg.Find ("info/name/name");
			name.GetComponent<Text> ().text = pItem.GunName; 
			name1.GetComponent<Text>().text = pItem.GunName; 
			Sprite sp = Resources.Load<Sprite>("Textures/UI/FlyGunBoxUI/" + pItem.GunType);

			// One pick per five max levels, rounded up: max level 12 gives 3.
			int nowPick = Mathf.CeilToInt (pGunMaxLevel / 5f);
			//pick
			Transform pick = name.Find ("upid");
			Transform pickValue = pick.Find ("value");
			pickValue.GetComponent<Text>().text = nowPick.ToString();
			// Places the pick badge 5 units to the right of the name text's width.
			float pickX = name.GetComponent<RectTransform> ().rect.size.x + 5;
			pick.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (pickX, pick.localPosition.y, 0);

			flybg.Find ("fly").GetComponent<Image> ().sprite = sp;

			flybg.GetComponent<Animation> ().Play ();

			Button closeBut = flybg.Find ("btu").GetComponent<Button> ();
			closeBut.onClick.RemoveAllListeners ();
			closeBut.onClick.AddListener(() => {	
				flybgnew.gameObject.SetActive (false);
				flybg.gameObject.SetActive (false);
			});

			butTouch++;

			// Re-entering Init refreshes the chip count and decides whether the box stays drawable
			// or switches to its closing press.
			Init (1);
			ex.UpdateItem ();

		} else {
			//TopUI backbut开启
			UITop.ui.EnableBackBut(true);
			//销毁boxUI
			GameObject.Destroy (boxObj);
			// Resets so that a newly built box starts at the draw press.
			butTouch = 0;
		}
	}

	public void Title(string desc){
		title.text = desc;
	}
}
