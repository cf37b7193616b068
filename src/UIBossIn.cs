/*
 * Runs the boss banner shown during play. Init fills in the boss name, the remaining points and an
 * icon from the current point data, wires the stop button to open the pause screen, and schedules
 * a random speech bubble after three seconds. Update repeats the bubble every 30 seconds,
 * SetIntegral shows the points still needed, and CloseSpeak stops pending bubbles and hides the
 * panel. Init must run before SetIntegral or the first 30-second tick, because it assigns the Text
 * and Animation references they use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIBossIn : MonoBehaviour
{
	Text integralText;	
	Text speakValue;
	private string[] speaks = new string[]{
		"我等的花儿都谢了，你可真的慢\t",
		"你的车子是没油了吗？还没追上我",
		"我在前方等你，别让我失望",
		"轮椅跑的都比你快吧，老太太？",
		"磕磕，大概你是不可能遇到我的！",
		"我就在街区的尽头，弱者\t",
		"放弃你无用的挣扎，斗不过我的",
		"看你信心十足的样子十分好笑",
		"小小车手，很多烦恼",
		"我总想射点什么，你来当靶子？",
		"上次有个车手比你还… 这很好笑的"
	};
	private Animation anim;
	public void Init()
	{

		anim = this.transform.GetComponent<Animation>();

		JewelBase jb = JewelBaseManager.getInstance().GetJewelBaseById(GameController.controller.pointAble.PointBossId);

		Transform _name = transform.Find("name");
		_name.GetComponent<Text>().text = GameController.controller.pointAble.PointBossName;


		Transform _integral = transform.Find("integral");
		integralText = _integral.GetComponent<Text>();

		integralText.text = GameController.controller.pointAble.PointBossValue.ToString();


		Transform _icon = this.transform.Find("icon");
		// The icon path comes from the player's current point, so point 3 loads
		// "Textures/UI/Point/boss_3_1".
		Sprite _sprite=Resources.Load<Sprite>("Textures/UI/Point/boss_"+PlayerInfo.Info.GetPlayer().playerPoint+"_1");
		_icon.GetComponent<Image>().sprite = _sprite;


		speakValue= transform.Find("speak/value").GetComponent<Text>();
		StartCoroutine (BgOn (3f));

		Transform _stop=transform.Find("stop");
		Button btn=_stop.GetComponent<Button>();

		// Clearing listeners first keeps repeated Init calls from stacking click handlers.
		btn.onClick.RemoveAllListeners() ;
		btn.onClick.AddListener( () => {
			transform.parent.Find("WarStopUI").GetComponent<UIWarStop>().Init();
		});
	}

	public void SetIntegral(float integral)
	{
		// For example, a boss value of 500 and an integral of 620 give -120, which is shown as 0.
		float allValue = GameController.controller.pointAble.PointBossValue-integral;

		allValue = allValue > 0 ? allValue : 0;

		integralText.text = allValue + "";
	}


	IEnumerator BgOn(float t)
	{
		yield return new WaitForSeconds(t);
		int rand= Random.Range (0, speaks.Length);
		speakValue.text = speaks [rand];
		// SpeakOn plays speak_on, keeps the bubble up for 2 seconds, then plays speak_off.
		StartCoroutine (SpeakOn(0));
	}
	IEnumerator SpeakOn(float t)
	{
		yield return new WaitForSeconds(t);
		anim.Play ("speak_on");
		yield return new WaitForSeconds(2f);
		anim.Play ("speak_off");
	}
	IEnumerator BgOff(float t)
	{
		yield return new WaitForSeconds(t);
		anim.Play("bg_off");
		AnimationState _state = anim ["bg_off"];
	}
	public void CloseSpeak()
	{
		StopAllCoroutines ();
		transform.gameObject.SetActive (false);
	}
	private float t_time=0;
	void Update()
	{
		t_time += Time.deltaTime;
		// The timer is reset before the bubble starts, so bubbles come about 30 seconds apart.
		if (t_time >= 30) {
			t_time = 0;
			StartCoroutine (BgOn (0));
		}

	}
}
