/*
 * Victory panel, hidden off-screen at start. Init shows it, plays the war_win_end clip, and then,
 * after delays, runs the boss speech and opens a reward box built from the level's PointReward. A
 * background tap closes the panel and calls GameWin(1) only after that box appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIWarWin : MonoBehaviour
{
    Animation anim;

    void Start()
    {
        anim = transform.GetComponent<Animation>();
        transform.localPosition = new Vector3(-10000, -10000, 0);
    }
    void Update()
    {

    }
    /// <summary>
    /// 本局显示获取猫币
    /// </summary>
    public void Init()
    {
        transform.localPosition = Vector3.zero;
        anim.Play("war_win_end");
        AnimationState anims = anim["war_win_end"];
        // The clip's length sets both later waits: with a 2-second clip, the speech starts after 3
        // seconds and the reward box after 4 more.
        StartCoroutine( PlayDelay(anims.length));
    }

    IEnumerator PlayDelay(float t)
    {
        // WaitForSeconds runs on scaled time, so these waits stall while timeScale is 0.
        yield return new WaitForSeconds(t + 1);
        BossSpeakManager.getInstance().Init(PlayerInfo.Info.GetPlayer().playerPoint, 4);
        yield return new WaitForSeconds(t + 2);
        // PointReward holds "id:num" pairs split by ';'; a repeated id keeps its last count.
        string[] rewards = GameController.controller.pointAble.PointReward.Split(';');

        Dictionary<int, int> propDic = new Dictionary<int, int>();
        for (int i = 0; i < rewards.Length; i++)
        {
            string[] p = rewards[i].Split(':');
            propDic[int.Parse(p[0])] = int.Parse(p[1]);

        }
        GameObject loadPrefab = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
        GameObject newModePrefab = Instantiate(loadPrefab);
        newModePrefab.transform.SetParent(transform.parent);
        RectTransform rt = newModePrefab.GetComponent<RectTransform>();
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;
        newModePrefab.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        newModePrefab.transform.localScale = Vector3.one;
        newModePrefab.GetComponent<UIRewardBox>().Init(4, propDic, null);

        // Close is bound only here, after the reward box has been shown.
        Transform bg = transform.Find("bg");
        bg.GetComponent<Button>().onClick.RemoveAllListeners();
        bg.GetComponent<Button>().onClick.AddListener(Close);
    }
    void Close()
    {
        transform.localPosition = new Vector3(-10000, -10000, 0);
        UIController.ui.GameWin(1);
    }
}
