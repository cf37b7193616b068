/*
 * Fills one reused row of the fly gun scroll list from the owned-gun entry at Index: equipped
 * mark, picture, name, level segments, pick markers, upgrade cost and lock state. Tapping the row
 * shows the gun's description and equips it if it has been picked. Tapping the upgrade button goes
 * through PlayerInfo when money allows. Both handlers then refresh every row through the scroller.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIFlyGunScrollItem : ScrollRectItem {

	private UIFlyGun uiFlyGun;

	/// <summary>
	/// Looks up the list screen lazily from the spawner's dictionary and caches it.
	/// </summary>
	void FlyGunPar(){
		if (uiFlyGun == null) {
			uiFlyGun = UICanvasSpawner.spawn.uiObjDic ["FlyGunUI"].GetComponent<UIFlyGun> ();
		}
	}

	public override int Index {
		get {
			return _index;
		}
		// Setting the index both moves the recycled row into place and rebuilds its content.
		set {
			_index = value;

			this.transform.localPosition = _scroller.GetPosition (_index);
			CreateItem ();
		}
	}





	public override void CreateItem(){
		int flyId = PlayerInfo.Info.GetPlayerFlyGunList () [Index].GunId;//获取玩家小喇叭数据
		int maxLevel = PlayerInfo.Info.GetPlayerFlyGunList () [Index].GunMaxLevel;
		int pick = PlayerInfo.Info.GetPlayerFlyGunList () [Index].GunPick;



		/**
		 * 玩家中FlyGun对象字典转小喇叭对象如下所示
		 */
		FlyGun pItem = FlyGunManager.getInstance().GetFlyGunById(flyId);







		// The check mark shows only on the row whose gun id is the equipped one.
		if (flyId != PlayerInfo.Info.GetPlayer ().playerFlyGunId) {
			this.transform.Find ("surei").GetComponent<Image> ().enabled = false;
		} else {
			this.transform.Find ("surei").GetComponent<Image> ().enabled = true;
		}

		Transform item = this.transform.Find ("item");
		// Rows are reused, so old listeners are cleared before this row's gun is bound.
		item.GetComponent<Button>().onClick.RemoveAllListeners();
		//小喇叭的描述
		item.GetComponent<Button> ().onClick.AddListener(()=>{DescCallBack(pItem, pick);});








		//小喇叭图片
		Transform gun = this.transform.Find("gun");
		Sprite spGun = Resources.Load<Sprite>("Textures/UI/FlyGunUI/" + pItem.GunImageName);
		gun.GetComponent<Image> ().sprite = spGun;

		//名字
		string nameStr = pItem.GunName;
		Transform name = this.transform.Find("name");
		name.GetComponent<Text> ().text = nameStr;
		Transform name1 = name.Find ("name");
		name1.GetComponent<Text> ().text = nameStr;
		//等级
		Transform lv = this.transform.Find ("lv/value");
		lv.GetComponent<Text> ().text = pItem.GunLevel.ToString();

		//设置进度条
		Transform slider = this.transform.Find("slider");
		Transform mid = slider.Find("mid");
		Transform up = slider.Find ("up");
		int nowPick = Mathf.CeilToInt (maxLevel / 5f);
		// Lights one segment per current level, out of as many segments as the type's max level.
		for (int i = 0; i < FlyGunManager.getInstance().GetFlyGunMaxLevel(pItem.GunType); i++) {

			if (i < pItem.GunLevel) {
				mid.GetChild (i).GetComponent<Image> ().enabled = true;
			} else {
				mid.GetChild (i).GetComponent<Image> ().enabled = false;
			} 

		}

		
		// The first nowPick markers are hidden and the rest are shown: max level 12 gives nowPick
		// 3, hiding markers 0 to 2.
		for (int i = 0; i < up.childCount; i++) {
			if (i < nowPick) {
				up.GetChild (i).GetComponent<Image> ().enabled = false;
			} else {
				up.GetChild (i).GetComponent<Image> ().enabled = true;
			} 
		}


		Transform lvBut = this.transform.Find ("lvBut");
		Text lvText = lvBut.Find ("Text").GetComponent<Text> ();
		lvText.text = pItem.GunLevelValue.ToString ();

		//升级按钮
		lvBut.GetComponent<Button> ().onClick.RemoveAllListeners ();
		lvBut.GetComponent<Button> ().onClick.AddListener (()=>{ClickBack(pItem);});

		Transform redG = lvBut.Find ("red");
		// The red dot stays on only when money covers the cost, the gun is below its max level and
		// it has been picked; each of the checks below can turn it off.
		redG.GetComponent<Image> ().enabled = true;

		if (PlayerInfo.Info.GetPlayer ().playerMoney < pItem.GunLevelValue) {
			redG.GetComponent<Image> ().enabled = false;
		}

		if(pItem.GunLevel >= PlayerInfo.Info.GetPlayerFlyGun (pItem.GunId).GunMaxLevel){
			lvBut.GetComponent<Button> ().enabled = false;
			redG.GetComponent<Image> ().enabled = false;
		}else{
			lvBut.GetComponent<Button> ().enabled = true;
		}

		Transform notTouch = this.transform.Find ("notTouch");
		Transform Lock = this.transform.Find ("lock");
		// An unpicked gun (pick 0) is locked: overlay on, upgrade button off.
		if (pick == 0) {
			notTouch.GetComponent<Image> ().enabled = true;
			Lock.GetComponent<Image> ().enabled = true;
			redG.GetComponent<Image> ().enabled = false;

			lvBut.GetComponent<Button> ().enabled = false;
		}else{
			notTouch.GetComponent<Image> ().enabled = false;
			Lock.GetComponent<Image> ().enabled = false;
		}


	}

	void DescCallBack(FlyGun pItem,int pick){
		FlyGunPar ();

		uiFlyGun.Title (pItem.BulletDesc);

		// Only a picked gun can be equipped, but the player data is saved either way.
		if (pick == 1) {
			PlayerInfo.Info.GetPlayer().playerFlyGunId = pItem.GunId;
		}

		PlayerInfo.Info.RecordPlayerData ();


		_scroller.UpdateItem ();


		SoundController.controller.ButSoundPlay ();

	}



	void ClickBack(FlyGun pItem){
		SoundController.controller.ButSoundPlay ();

		// Not enough money shows a tip and changes nothing.
		if (PlayerInfo.Info.GetPlayer ().playerMoney < pItem.GunLevelValue) {
			//create提示
			Debug.Log ("钱不够，是否充值？");

			GameObject pop = (GameObject)Resources.Load ("Prefabs/UI/TipUI");
			GameObject tip = GameObject.Instantiate (pop);
			tip.transform.SetParent (transform.parent);
			tip.GetComponent<UITip>().Init("金块不足 无法支付", null);
			return;
		}

		PlayerInfo.Info.ChangePlayerFlyGunList (Index);


		_scroller.UpdateItem ();
	}


}
