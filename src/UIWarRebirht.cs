/*
 * Offers a paid revive after a loss, with a five-second countdown that falls through to the loss
 * flow. Init must run first to set the price and the button handlers. Update ticks the countdown
 * in real time, and bClose lets only one of revive or loss take effect.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class UIWarRebirht : MonoBehaviour
{
    Transform timeTran;
    /// <summary>
    /// Cost by revive count. Init clamps the count to the last index, so any count of 5 or more
    /// costs 480.
    /// </summary>
    int[] price =new int[] { 5, 30, 60, 120, 240, 480 };
    int _t;
    float last_t, new_t;
    bool bClose;
    public void Init(int count)
    {
        bClose = false;
        // For example, count 2 gives price[2] = 60, and count 9 is clamped to 5, giving 480.
        count = Mathf.Min(count, price.Length-1);
        _t = 5;
        last_t = Time.realtimeSinceStartup;
        timeTran = transform.Find("bg/time");
        Transform but= transform.Find("bg/but");
        but.GetComponent<Button>().onClick.AddListener(() =>
        {
            RebirthCallBack(count);
        });
        Transform value = but.Find("value");
        value.GetComponent<Text>().text = price[count].ToString();
        Button defaultBut = transform.Find("bg").GetComponent<Button>();
        defaultBut.onClick.AddListener(LostCallBack);
    }

    /// <summary>
    /// realtimeSinceStartup keeps the countdown running even when timeScale is 0.
    /// </summary>
    void Update()
    {
        new_t = Time.realtimeSinceStartup;
        if (new_t - last_t >= 1)
        {
            TimeCountDown();
            last_t = Time.realtimeSinceStartup;
        }
    }
    void TimeCountDown()
    {
        _t--;
        timeTran.GetComponent<Text>().text = _t.ToString();
        timeTran.Find("time").GetComponent<Text>().text = _t.ToString();
        if (_t <= 0)
        {
            LostCallBack();
        }
    }
    void RebirthCallBack(int count)
    {
        SoundController.controller.ButSoundPlay();
        if (PlayerInfo.Info.GetPlayer().playerMond < price[count])
        {
            GameObject loadPrefab = Resources.Load("Prefabs/UI/TipUI") as GameObject;
            GameObject newModePrefab = Instantiate(loadPrefab);
            newModePrefab.transform.SetParent(transform.parent);
            newModePrefab.GetComponent<UITip>().Init("钻石不足 无法支付", null);
            return;
        }
       
        PlayerInfo.Info.CutPlayerMond(price[count]);
        GameController.controller.RemoveObj();
        UIController.ui.RebirthCount++;
        UIController.ui.RoleRebirthBlood();
        Timer.timer.GameGoOn();
        // The panel is moved off-screen rather than deactivated, so Update keeps running; bClose
        // stops the countdown from then starting the loss flow.
        transform.localPosition = new Vector3(-10000, -10000, 0);
        bClose = true;
    }
    void LostCallBack()
    {
        if (bClose)
        {
            return;
        }
        bClose = true;
        SoundController.controller.ButSoundPlay();
        transform.localPosition = new Vector3(-10000, -10000, 0);
        BossSpeakManager.getInstance().Init(PlayerInfo.Info.GetPlayer().playerPoint, 3);
        // GameWin(0) runs only when the boss speech closes.
        BossSpeakManager.getInstance().CloseBack = LostCallBackDelay;
    }
    void LostCallBackDelay()
    {
        UIController.ui.GameWin(0);
    }
}
