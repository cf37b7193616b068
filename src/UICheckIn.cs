/*
 * Runs a seven-entry daily check-in. On open it grants the reward stored from the previous visit,
 * advances or resets the day index, shows today's reward choices and tomorrow's preview, and saves
 * the record at once. Tapping a choice overwrites the pending reward in the shared checkInJson.
 * The confirm button saves it again before returning to the main UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class UICheckIn : UIBase {

	private CheckInJson checkInJson;

	private int checkInLength;

	private int nextLength;

	//propid:num
	private string[] checkInData = new string[]{
		"2:640;3:5",
		"2:1060;66:2",
		"64:2;3:4",
		"2:1160;3:5",
		"2:1380;67:2",
		"3:5;66:1",
		"2:1520;64:2"
	};


	//2天
	private long diffTime = 2 * 24 * 3600;

	public override void Init(int type = 1){
		checkInJson = CheckInManager.getInstance ().GetCheckInJson ();

		// Grants the reward left in the stored record before it is overwritten below, so the
		// choice made on one visit pays out on the next.
		GetReward ();

		long nowTime = Utils.ConvertDayTimeLong ();
		long lastTime = checkInJson.time;

		if (nowTime - lastTime < diffTime) {
			// Advances within the seven days and wraps after the last: id 6 gives 7, which is not
			// below 7, so day 0.
			if (checkInJson.id + 1 < checkInData.Length) {
				checkInLength = checkInJson.id + 1;
			} else {
				checkInLength = 0;
			}
		} else {
			checkInLength = 0;
		}

		checkInJson.id = checkInLength;
		checkInJson.time = nowTime;

		Transform midItem = transform.Find ("mid/item");
		string[] todayData = checkInData [checkInLength].Split (';');
		for (int i = 0; i < todayData.Length; i++) {
			string[] rew = todayData [i].Split (':');
			Prop prop = PropManager.getInstance ().GetPropById (int.Parse(rew [0]));
			Sprite sp = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);

			Transform item = midItem.GetChild (i);
			Image propImg = item.Find ("prop").GetComponent<Image> ();
			propImg.sprite = sp;
			Text propNum = item.Find ("num").GetComponent<Text> ();
			propNum.text = rew [1];

			item.GetComponent<Button> ().onClick.AddListener (()=>{
				ChoiceItem(item, midItem, rew);
			});

			// The first pair is the default reward if the player taps nothing.
			if (i == 0) {
				checkInJson.propid = int.Parse (rew [0]);
				checkInJson.num = int.Parse (rew [1]);
			}
		}

		nextLength = checkInLength + 1;
		// The preview index wraps the same way, so day 6 previews day 0.
		nextLength = nextLength % checkInData.Length;

		Transform nextItem = transform.Find ("mid/nextItem");
		string[] nextData = checkInData [nextLength].Split (';');
		for (int i = 0; i < nextData.Length; i++) {
			string[] rew = nextData [i].Split (':');
			Prop prop = PropManager.getInstance ().GetPropById (int.Parse(rew [0]));
			Sprite sp = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);

			Transform bg = nextItem.GetChild (i);
			bg.GetComponent<Image>().sprite = sp;
		}


		Transform but = transform.Find ("bot/but");
		but.GetComponent<Button> ().onClick.AddListener (SureCallBack);

		// Saved before any tap, so the new day index and time persist even if the screen is left
		// without confirming.
		CheckInManager.getInstance().RecordCheckInData(checkInJson);
	}

	long NowConvert(){
		return Utils.ConvertDateTimeLong (System.DateTime.Now);
	}

	void GetReward(){
		// A negative id means there was no earlier check-in, so nothing is granted.
		if (checkInJson.id < 0) {
			return;
		}
		Dictionary<int,int> rewPropDic = new Dictionary<int, int> ();
		rewPropDic [checkInJson.propid] = checkInJson.num;
		GameObject pop = (GameObject)Resources.Load ("Prefabs/UI/RewardBoxUI");
		GameObject rewardBox = GameObject.Instantiate (pop);
		rewardBox.transform.SetParent (transform.parent);
		RectTransform rect = rewardBox.GetComponent<RectTransform> ();
		rect.offsetMax = Vector2.zero;
		rect.offsetMin = Vector2.zero;
		rewardBox.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		rewardBox.GetComponent<RectTransform> ().localScale = Vector3.one;
		rewardBox.GetComponent<UIRewardBox> ().Init (1, rewPropDic, null);
	}

	void ChoiceItem(Transform item, Transform midItem, string[] rew){
		// Highlights only the tapped child and clears the highlight on its siblings.
		item.Find ("item").GetComponent<Image> ().enabled = true;
		for (int i = 0; i < midItem.childCount; i++) {
			Transform tempItem = midItem.GetChild (i);
			if (tempItem == item) {
				continue;
			}
			tempItem.Find ("item").GetComponent<Image> ().enabled = false;
		}
		checkInJson.propid = int.Parse (rew [0]);
		checkInJson.num = int.Parse (rew [1]);
	}

	void SureCallBack(){
		CheckInManager.getInstance().RecordCheckInData(checkInJson);

		SoundController.controller.ButSoundPlay ();

		UICanvasSpawner.spawn.CreateUIobj ("MainUI", 1);
	}
}
