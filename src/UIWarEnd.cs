/*
 * Runs the end-of-run results screen: it hides the other panels, swaps the music, fills the reward
 * and score labels, reports the outcome, and animates the experience bar and panels. Init must run
 * before Update uses the cached panels. Init sets bTop and calls ChangeBotImage, which decides
 * whether the middle summary or the first defeated-jewel entry shows first. Each click on the
 * background then calls ClickBack, which steps through the jewel entries, then the summary, then
 * leaves the scene. Update drives the bar through UpdateExpAction and moves the panels toward
 * fixed positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIWarEnd : MonoBehaviour {

    /// <summary>
    /// Real-time stamp of the last bar step, so steps are paced by Time.realtimeSinceStartup rather
    /// than by scaled time.
    /// </summary>
    private float t_real = 0;
    private bool bExp;
    /// <summary>
    /// Levels still to animate on the bar; it counts down to -1, at which point the bar animation
    /// stops.
    /// </summary>
    private int difflevel;

    private Image expImage;
    private float fillvalue;
    private int level;
    private Text lvValue;
    private Text lvChildValue;

    private Transform top;
    private Transform mid;
    private Transform bot;
    /// <summary>
    /// Index of the next jewel entry to show; it also walks one past the list to the summary, and
    /// once more to trigger leaving.
    /// </summary>
    private int playerJewelCount;
    private bool bTop;
    private bool bMid;
    private bool bBot;
    private AudioSource sound;

    void Awake()
    {
        sound = transform.GetComponent<AudioSource>();
    }

    public void Init(int iMoney, int iMond, int integral, int dis,int end)
    {
        
        // Every sibling under the same parent is deactivated except the one named UICamera and
        // this panel.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            Transform child = transform.parent.GetChild(i);
            if (child.name.Equals("UICamera")||child == transform)
            {
                continue;
            }
            child.gameObject.SetActive(false);
        }
        
        SoundController.controller.StopBg();
        GameObject.Find("bulletSource").GetComponent<AudioSource>().Stop();
        if (SoundController.controller._IsSound)
        {
            AudioClip clip = SoundController.controller.GetAudioClip("theend");
            sound.clip = clip;
            sound.Play();
        }

        GameController.controller.SendTaskImPropNum();
        GameController.controller.SendTaskOmPropNum();

        Transform bg = transform.Find("bg");

        bg.GetComponent<Button>().onClick.RemoveAllListeners();
        bg.GetComponent<Button>().onClick.AddListener(ClickBack);

        Transform exp = bg.Find("exp");
        expImage = exp.GetComponent<Image>();

        fillvalue = PlayerInfo.Info.GetPlayer().playerExp / PlayerBaseManager.getInstance().GetPlayerBaseById(PlayerInfo.Info.GetPlayer().playerLevel).PlayerExp;
        // Number of levels gained this run; each one is shown as a full bar before the final
        // partial fill.
        difflevel = PlayerInfo.Info.GetPlayer().playerLevel - PlayerInfo.Info.GetPlayer().playerLastLevel;

        bExp = true;
        level = PlayerInfo.Info.GetPlayer().playerLastLevel;
        Transform lvT = exp.Find("value");
        lvValue = lvT.GetComponent<Text>();
        lvValue.text = level.ToString();
        lvChildValue = lvT.Find("value").GetComponent<Text>();
        lvChildValue.text = level.ToString();
        bg.Find("top/money/value").GetComponent<Text>().text = "+" + iMoney;
        bg.Find("top/mond/value").GetComponent<Text>().text = "+" + iMond;

        bg.Find("mid/Integral").GetComponent<Text>().text = "+" + integral;
        bg.Find("mid/dis").GetComponent<Text>().text = "+" + dis;
        bg.Find("mid/jewelCount").GetComponent<Text>().text = "+" + JewelSpawner.spawn._JewelCount;

        Image carImage = bg.Find("mid/car").GetComponent<Image>();
        Sprite sprite = Resources.Load<Sprite>("Textures/Role/role_" + PlayerInfo.Info.GetRoleBase(-1).RoleType);
        carImage.sprite = sprite;
        carImage.SetNativeSize();

        // A value of 1 takes the completion path with the win marker, rank reset and finish
        // events; any other value reports a failure.
        if (end == 1)
        {
            string detail = "恭喜完全通过，完成" + GameController.controller.pointAble.PointName;
            bg.Find("detil/Text").GetComponent<Text>().text = detail;
            bg.Find("win").gameObject.SetActive(true);
            RankManager.getInstance().ResetRank();


            UmengManager.getInstance().AddLevelCar(GameController.controller.pointAble.PointId, PlayerInfo.Info.GetRoleBase(-1).RoleId);
            UmengManager.getInstance().FinishLevel(PlayerInfo.Info.GetPlayer().playerPoint);

        }
        else {
            UmengManager.getInstance().FailLevel(PlayerInfo.Info.GetPlayer().playerPoint);
            UmengManager.getInstance().AddLevelDeg(integral, (int)GameController.controller.pointAble.PointBossValue,GameController.controller.pointAble.PointId);
        }

        top = bg.Find("top");
        mid = bg.Find("mid");
        bot = bg.Find("bot");
        bTop = true;
        ChangeBotImage();
    }

    void ChangeBotImage() 
    {
        List<GameController.PlayerJewel> list = GameController.controller.GetPlayerJewelList();
        // With no entries the summary shows first and the index jumps to 1, so the first click on
        // the background already calls Back.
        if (list.Count == 0)
        {
            mid.gameObject.SetActive(true);
            bMid = true;
            bot.gameObject.SetActive(false);
            playerJewelCount++;
            return;
        }
        else 
        {
            mid.gameObject.SetActive(false);
            bot.gameObject.SetActive(true);
            bBot = true;
        }
        
        // The index is 0 here, so entry 0 is shown; its icon is looked up under the common UI
        // textures first, then under the jewel textures.
        if (playerJewelCount < list.Count)
        {
            GameController.PlayerJewel jewel = list[playerJewelCount];
            if (jewel.iconName.Length > 0)
            {
                Sprite sprite = null;
                sprite = Resources.Load<Sprite>("Textures/UI/Common/" + jewel.iconName);
                if (sprite == null) {
                    sprite = Resources.Load<Sprite>("Textures/Jewel/" + jewel.iconName);
                }
                bot.Find("icon").GetComponent<Image>().sprite = sprite;
                string desc = "击败" + jewel.name;
                bot.Find("desc").GetComponent<Text>().text = desc;
            }
        }
        playerJewelCount++;
    }

    void Back()
    {
        SoundController.controller.ButSoundPlay();
        SceneSpawner.spawn.LoadScene(1, 0);
        // Resets Time.timeScale to 1 after the scene load is requested.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Example with two entries: Init shows entry 0, the first click shows entry 1, the second
    /// shows the summary and the third calls Back.
    /// </summary>
    void ClickBack() 
    {
        List<GameController.PlayerJewel> list = GameController.controller.GetPlayerJewelList();
        if (playerJewelCount < list.Count)
        {
            GameController.PlayerJewel jewel = list[playerJewelCount];
            if (jewel.iconName.Length > 0)
            {
                Sprite sprite = null;
                sprite = Resources.Load<Sprite>("Textures/UI/Common/" + jewel.iconName);
                if (sprite == null)
                {
                    sprite = Resources.Load<Sprite>("Textures/Jewel/" + jewel.iconName);
                }
                bot.Find("icon").GetComponent<Image>().sprite = sprite;
                bot.Find("icon").GetComponent<Image>().SetNativeSize();
                string desc = "击败" + jewel.name;
                bot.Find("desc").GetComponent<Text>().text = desc;
            }
        }
        else if (playerJewelCount == list.Count)
        {
            mid.gameObject.SetActive(true);
            bot.gameObject.SetActive(false);
            bMid = true;
        }
        else {
            Back();
        }
        playerJewelCount++;
    }

    void AnimTop()
    {
        // Moves at most 100 units per frame with no deltaTime factor, so the number of frames to
        // arrive depends on frame rate; the car inside mid moves at most 50.
        top.localPosition = Vector3.MoveTowards(top.localPosition, new Vector3(13, 301, 0), 100);
    }

    void AnimMid()
    {
        mid.localPosition = Vector3.MoveTowards(mid.localPosition, new Vector3(231, -22, 0), 100);
        mid.Find("car").localPosition = Vector3.MoveTowards(mid.Find("car").localPosition, new Vector3(27, 232, 0), 50);
    }

    void AnimBot()
    {
        bot.localPosition = Vector3.MoveTowards(bot.localPosition, new Vector3(108, -114, 0), 100);
    }

    void Update() 
    {
        if (bExp)
        {
            UpdateExpAction();
        }
        if (bTop)
        {
            AnimTop();
        }
        // Once bMid is set it takes precedence, so the bottom panel stops moving even though bBot
        // stays true.
        if (bMid)
        {
            AnimMid();
        }
        else if (bBot) 
        {
            AnimBot();
        }
    }

    /// <summary>
    /// Each gained level fills the bar to 1, then resets it to 0 and increments the labels; the
    /// last pass fills only to fillvalue. Example: difflevel 2 and fillvalue 0.3 give two full bars
    /// and a stop at about 0.3, after which difflevel is -1 and the next frame clears bExp.
    /// </summary>
    void UpdateExpAction()
    {
        if (difflevel < 0)
        {
            bExp = false;
            return;
        }
        float value = fillvalue;
        if (difflevel >= 1)
        {
            value = 1;
        }
        // Takes at most one 0.01 step per frame, and only after 0.01 real seconds have passed, so
        // a full bar takes at least 100 frames.
        if (Time.realtimeSinceStartup - t_real >= 0.01f)
        {

            expImage.fillAmount += 0.01f;
            t_real = Time.realtimeSinceStartup;
        }
        if (expImage.fillAmount >= value)
        {
            difflevel--;
            if (difflevel >= 0)
            {
                level++;
                lvValue.text = level.ToString();
                lvChildValue.text = level.ToString();
                expImage.fillAmount = 0;
            }
        }
    }



    /// <summary>
    /// The target is 1 while more than one level remains and value otherwise; on reaching it, a new
    /// coroutine continues with one fewer level. Steps are paced at half a second of real time each
    /// through t_real.
    /// </summary>
    IEnumerator ExpAction(Image exp, int levels, float value)
    {
        if (levels < 0)
        {
            yield break;
        }
        float target = value;
        if (levels > 1) 
        {
            target = 1;
        }

        while (true)
        {
            if (Time.realtimeSinceStartup - t_real >= 0.5f)
            {
                
                exp.fillAmount += 0.01f;
                t_real = Time.realtimeSinceStartup;
            }
            if (exp.fillAmount >= target)
            {
                levels--;
                StartCoroutine(ExpAction(exp, levels, value));
                yield break;
            }
        }
    }

   
}
