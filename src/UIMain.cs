/*
 * Builds the main menu panel from the saved player data and decides what pops up when it opens.
 * Init first registers any main quests whose conditions now hold. If check-in is due, it opens the
 * check-in UI and stops. Otherwise it fills the header, hooks each button to open another UI by
 * name, and sets the badges. It then opens the quest popup if a quest is ready to claim, or lets
 * MaskGuide pick a level-up screen, a boss intro or a tutorial step. The quest popup loops through
 * a reward box, a tip and back, and mainTaskNext tells the close path whether a reward was just
 * claimed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Events;

public class UIMain : UIBase
{
    /// <summary>
    /// Set in Awake, so it refers to whichever UIMain woke last; other code can use it to reach
    /// UpdateRank.
    /// </summary>
    public static UIMain ui;

    /// <summary>
    /// Looked up lazily the first time UpdateRank runs.
    /// </summary>
    private UIMainRank rank;

    /// <summary>
    /// Found and hidden in Init; the popup methods below depend on it already being set.
    /// </summary>
    private Transform maintask;
    /// <summary>
    /// Set to 1 once a reward is claimed and reset to 0 when the popup is shown or Init runs
    /// without a claimable quest; MainTaskCloseBack uses it to choose between the new-task tip and
    /// a full Init.
    /// </summary>
    private int mainTaskNext;

    /// <summary>
    /// Plays the maintask_open and maintask_back clips on this panel.
    /// </summary>
    private Animation anim;
    /// <summary>
    /// Minimum gap between the stored check-in time and now, in the units Utils.ConvertDateTimeLong
    /// returns, before check-in is offered.
    /// </summary>
    private long diffTime = 93600;
    void Awake()
    {
        ui = this;
        anim = transform.GetComponent<Animation>();
    }
    // Use this for initialization
    void Start()
    {

    }
   
    //檢查是否達成簽到條件
    private bool CheckIn()
    {
        // Check-in is not offered until the tutorial counter playerMakeGuide reaches 10.
        if (PlayerInfo.Info.GetPlayer().playerMakeGuide<10)
        {
            return false;
        }
        DateTime now = DateTime.Now;
        
        long dt2 = Utils.ConvertDateTimeLong(now);
        long dt1 = CheckInManager.getInstance().GetCheckInJson().time;
        // If the stored time is T, check-in becomes due at T + diffTime; an exactly equal gap
        // already counts.
        if (dt2 - dt1 >= diffTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Rebuilds labels, icons, badges and listeners from current data. It runs again from
    /// MainTaskCloseBack, so each button drops its old listeners before a new one is added, which
    /// keeps clicks from firing twice.
    /// </summary>
    public override void Init(int type = 1)
    {
        // Runs before any badge is worked out, so quests whose conditions are newly met are
        // already registered.
        UpdateMainTask();

        // When check-in is due, the rest of this pass is skipped: no labels, listeners or popups
        // are set up.
        if(CheckIn())
        {
            //签到界面 检查是否可以签到
            
            SoundController.controller.ButSoundPlay();
            UICanvasSpawner.spawn.CreateUIobj("CheckInUI");
            return;
        }
        // Only on the first open with the flag at 0: set it, save, then call GetPlayerTaskOmId;
        // its return value is discarded here.
        if (PlayerInfo.Info.GetPlayer().isOpenTaskOm == 0)
        {
            PlayerInfo.Info.GetPlayer().isOpenTaskOm = 1;
            PlayerInfo.Info.RecordPlayerData();
            PlayerInfo.Info.GetPlayerTaskOmId();
        }
        maintask = transform.Find("maintask");
        maintask.gameObject.SetActive(false);
        Transform icon = transform.Find("Top/iconbg/icon");
        Sprite spr = Resources.Load<Sprite>("Textures/UI/Common/icon" + PlayerInfo.Info.GetPlayer().playerIcon);
        icon.GetComponent<Image>().sprite = spr;
        Transform level = transform.Find("Top/iconbg/expbg/level");
        level.GetComponent<Text>().text = PlayerInfo.Info.GetPlayer().playerLevel.ToString();
        Transform exp = transform.Find("Top/iconbg/expbg/exp");
        Image _exp = exp.GetComponent<Image>();
        // Fill is current experience divided by the PlayerExp of the base row for the player's
        // level.
        _exp.fillAmount = PlayerInfo.Info.GetPlayer().playerExp / PlayerBaseManager.getInstance().GetPlayerBaseById(PlayerInfo.Info.GetPlayer().playerLevel).PlayerExp;
        Transform name = transform.Find("Top/iconbg/name");
        name.GetComponent<Text>().text = PlayerInfo.Info.GetPlayer().playerName;
        Transform pointName = transform.Find("Top/pointName");
        pointName.GetComponent<Text>().text = PlayerInfo.Info.GetPlayer().playerPoint.ToString() + "关   " + PointManager.getInstance().GetPointById(PlayerInfo.Info.GetPlayer().playerPoint).PointName;
        Transform descbg = transform.Find("Top/descbg/boss");
        Image bossicon = descbg.GetComponent<Image>();
        int id = PlayerInfo.Info.GetPlayer().playerPoint;
        // Boss art for points 2 and 3 is swapped. At point 2 the sprite boss_3 is loaded, while
        // the name and description still come from point 2. Other ids load their own number.
        if(id==2)
        {
            id = 3;
        }
        else if(id==3)
        {
            id = 2;
        }
        Sprite sp = Resources.Load<Sprite>("Textures/UI/Point/boss_" + id);
        bossicon.sprite = sp;
        // Boss sprites differ in size, so the image is resized to each one.
        bossicon.SetNativeSize();
        Transform bname = descbg.Find("name");
        bname.GetComponent<Text>().text = PointManager.getInstance().GetPointById(PlayerInfo.Info.GetPlayer().playerPoint).PointBossName;
        Transform desc = transform.Find("Top/descbg/desc");
        desc.GetComponent<Text>().text = PointManager.getInstance().GetPointById(PlayerInfo.Info.GetPlayer().playerPoint).PointBossDesc;
        Transform _maintask = transform.Find("Top/maintask");
        MainTaskRed(_maintask);
        _maintask.GetComponent<Button>().onClick.RemoveAllListeners();
        _maintask.GetComponent<Button>().onClick.AddListener(MainTaskClickBack);
        Transform task = transform.Find("Mid/task");
        TaskRed(task);
        task.GetComponent<Button>().onClick.RemoveAllListeners();
        // Each lambda captures its own transform; MainClickBack only uses it for logging.
        task.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("TaskUI", task);
        });
        Transform map = transform.Find("Mid/map");
        map.GetComponent<Button>().onClick.RemoveAllListeners();
        map.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("MapUI",map);
        });
        Transform setting = transform.Find("Mid/setting");
        setting.GetComponent<Button>().onClick.RemoveAllListeners();
        setting.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("SettingUI",setting);
        });

        Transform _start = transform.Find("Bot/start");
        _start.GetComponent<Button>().onClick.RemoveAllListeners();
        // Start is not routed through MainClickBack because it must check energy before loading
        // the scene.
        _start.GetComponent<Button>().onClick.AddListener(() =>
        {
            StartGame(_start);
        });
        Transform _car = transform.Find("Bot/car");
        CarRed(_car);
        _car.GetComponent<Button>().onClick.RemoveAllListeners();
        _car.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("CarUI",_car);
        });
        Transform _fly = transform.Find("Bot/fly");
        _fly.GetComponent<Button>().onClick.RemoveAllListeners();
        _fly.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("FlyGunUI", _fly);
        });
        Transform prop = transform.Find("Bot/prop");
        prop.GetComponent<Button>().onClick.RemoveAllListeners();
        prop.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("PropUI",prop);
        });
        Transform shop = transform.Find("Bot/shop");
        shop.GetComponent<Button>().onClick.RemoveAllListeners();
        shop.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainClickBack("ShopUI",shop);
        });


        PlayerMainTask playerMainTask = PlayerInfo.Info.GetPlayerMainTask();
        // isFinish 2 is read throughout this class as finished but not yet claimed. When that
        // holds, the quest popup takes priority and MaskGuide does not run on this pass.
        if (playerMainTask.isFinish == 2)
        {
            MainTaskClickBack();
        }
        else
        {
            mainTaskNext = 0;
            MaskGuide();
        }

    }
    /// <summary>
    /// The popup's close listener is removed at once and only added back after one second, so a tap
    /// during the opening cannot close it.
    /// </summary>
    IEnumerator DelayMainTask()
    {
        maintask.GetComponent<Button>().onClick.RemoveAllListeners();
        yield return new WaitForSeconds(1f);
        maintask.GetComponent<Button>().onClick.AddListener(() =>
        {
            MainTaskClose();
        });
    }
    /// <summary>
    /// Shows at most one item, in priority order: the level-up UI if the level rose, then the boss
    /// intro if the point changed, then a tutorial step chosen by playerMakeGuide. BossSpeakShow
    /// registers this method as the intro's close callback. That point is already recorded by then,
    /// so the rerun falls through to the tutorial branch.
    /// </summary>
    private void MaskGuide()
    {
        if (PlayerInfo.Info.GetPlayer().playerLastLevel < PlayerInfo.Info.GetPlayer().playerLevel)
        {
            Debug.Log("出现升级界面");
            UICanvasSpawner.spawn.CreateUIobj("UpLevelUI");
        }
        else if (PlayerInfo.Info.GetPlayer().playerLastPoint != PlayerInfo.Info.GetPlayer().playerPoint)
        {
            // Points 2 and 3 first show an extra tappable object, and the boss intro starts only
            // after it is tapped. Other points go straight to the intro.
            if (PlayerInfo.Info.GetPlayer().playerPoint == 2)
            {
                Transform feixing = transform.Find("feixing");
                feixing.gameObject.SetActive(true);
                feixing.GetComponent<Button>().onClick.RemoveAllListeners();
                feixing.GetComponent<Button>().onClick.AddListener(() =>
                {
                    StartCoroutine(DelayBossSpeak(feixing));
                });
            }
            else if (PlayerInfo.Info.GetPlayer().playerPoint == 3)
            {
                Transform qingtianzhu = transform.Find("qingtianzhu");
                qingtianzhu.gameObject.SetActive(true);
                qingtianzhu.GetComponent<Button>().onClick.RemoveAllListeners();
                qingtianzhu.GetComponent<Button>().onClick.AddListener(() =>
                {
                    StartCoroutine(DelayBossSpeak(qingtianzhu));
                });
            }
            else
            {
                BossSpeakShow();
            }
        }
        else
        {
            int make = PlayerInfo.Info.GetPlayer().playerMakeGuide;
            
            // These step values start the guide with no level gate.
            if (make == 0 || make == 2 || make == 3 || make == 4 || make == 5 || make == 7 || make == 8 || make == 9)
            {
                GuideManager.getInstance().Init();
            }
            else if((make == 6 && PlayerInfo.Info.GetPlayer().playerLevel >=6) 
                || (make == 10 && PlayerInfo.Info.GetPlayer().playerLevel >= 10)
                || (make == 11 && PlayerInfo.Info.GetPlayer().playerLevel >= 13) 
                || make == 13)
            {
                // Steps 6, 10 and 11 wait for levels 6, 10 and 13, and step 13 has no gate. For
                // example, step 10 at level 9 shows nothing. When a step qualifies, the level-up
                // UI is still preferred.
                if (PlayerInfo.Info.GetPlayer().playerLastLevel < PlayerInfo.Info.GetPlayer().playerLevel)
                {
                    Debug.Log("出现升级界面"); 
                    UICanvasSpawner.spawn.CreateUIobj("UpLevelUI");
                }
                else {
                    Debug.Log("新手");
                    GuideManager.getInstance().Init();
                }
            }else if(GuideTaskIm(make))
            {
                // Steps 14 to 18 go ahead only when GuideTaskIm returns true.
                if (PlayerInfo.Info.GetPlayer().playerLastLevel < PlayerInfo.Info.GetPlayer().playerLevel)
                {
                    Debug.Log("出现升级界面");
                    UICanvasSpawner.spawn.CreateUIobj("UpLevelUI");
                }
                else
                {
                    Debug.Log("新手");
                    GuideManager.getInstance().Init();
                }
            }
        }
    }
    //是否点击任务完成领取
    private bool Guide8(int make)
    {
        // True only when make is 8 and some entry from GetPlayerTaskOmId has isFinish 2; it
        // returns at the first such entry.
        bool enable = false;
        if(make!=8)
        {
            return enable;
        }
        List<PlayerTaskOm> listPlayerTaskOm = PlayerInfo.Info.GetPlayerTaskOmId();
        for (int i = 0; i < listPlayerTaskOm.Count;i++)
        {
            PlayerTaskOm playerTaskOm = listPlayerTaskOm[i];
            if(playerTaskOm.isFinish ==2)
            {
                enable = true;
                return enable;
            }
        }
       
        return enable;
    }

    private bool GuideTaskIm(int make)
    {
        // Inclusive range 14 to 18: 13 gives false, and 18 defers to GetPlayerTaskImNextId.
        if(make>13 && make<=18)
        {
            return PlayerInfo.Info.GetPlayerTaskImNextId();
        }
        return false;
    }
    IEnumerator DelayBossSpeak(Transform trans)
    {
        yield return new WaitForSeconds(.0f);
        trans.gameObject.SetActive(false);
        BossSpeakShow();
    }
    private void BossSpeakShow()
    {
        // The point is saved as seen before the intro starts, so the next MaskGuide pass does not
        // show the same intro again.
        PlayerInfo.Info.GetPlayer().playerLastPoint = PlayerInfo.Info.GetPlayer().playerPoint;
        PlayerInfo.Info.RecordPlayerData();
        BossSpeakManager.getInstance().Init(PlayerInfo.Info.GetPlayer().playerPoint);
        BossSpeakManager.getInstance().CloseBack = MaskGuide;
    }
    //主线界面
    private void MainTaskClickBack()
    {
        // Fills the popup for the current main task id. TaskManager supplies the text and rewards,
        // and the player's progress record supplies the count and the finished state.
        mainTaskNext = 0;
        maintask.gameObject.SetActive(true);
        // The panel starts at zero scale and stays invisible until MainTaskScale plays the
        // maintask_open clip.
        maintask.Find("bg").localScale = Vector3.zero;
        StartCoroutine(DelayMainTask());
        int taskid = PlayerInfo.Info.GetMainTaskId();
        PlayerMainTask playerMainTask = PlayerInfo.Info.GetPlayerMainTask();
        MainTask mainTask = TaskManager.getInstance().GetMainTaskById(taskid);
        Transform title = maintask.Find("bg/title");
        title.GetComponent<Text>().text = mainTask.TaskTitle;
        Transform desc = maintask.Find("bg/desc");
        desc.GetComponent<Text>().text = mainTask.TaskDesc;
        Transform detail = maintask.Find("bg/detail");
        detail.GetComponent<Text>().text = mainTask.TaskDetail;

        Transform detailValue = detail.Find("value");
        // Progress with the current count coloured, for example num 3 and condition 5 shows a
        // coloured 3 followed by /5.
        detailValue.GetComponent<Text>().text = "<color=#ffcd27>" + playerMainTask.num + "</color>/" + mainTask.TaskCondition;
        // Rewards are stored as id,count pairs joined by semicolons.
        string[] rewards = mainTask.TaskReward.Split(';');
        Transform rewardtrans = maintask.Find("bg/reward");
        Dictionary<int, int> propDic = new Dictionary<int, int>();
        // One pass per reward slot child, where slot i reads entry i. For example, "101,5;102,1"
        // fills two slots with prop 101 ×5 and prop 102 ×1.
        for (int i = 0; i < rewardtrans.childCount; i++)
        {
            Transform item = rewardtrans.GetChild(i);
            string[] rewardarr = rewards[i].Split(',');
            int propid = int.Parse(rewardarr[0]);
            int propnum = int.Parse(rewardarr[1]);
            // A repeated prop id overwrites the earlier count in the dictionary handed to the
            // reward box.
            propDic[propid] = propnum;
            Prop prop = PropManager.getInstance().GetPropById(propid);
            Sprite sp = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);
            item.GetComponent<Image>().sprite = sp;
            item.Find("value").GetComponent<Text>().text = propnum.ToString();
        }
        // The claim button's image is shown and its listener wired only when the task is ready to
        // claim.
        if (playerMainTask.isFinish == 2)
        {
            Transform but = maintask.Find("bg/but");
            but.GetComponent<Image>().enabled = (true);
            but.GetComponent<Button>().onClick.RemoveAllListeners();
            but.GetComponent<Button>().onClick.AddListener(() =>
            {
                MainTaskRewardClickBack(propDic);
            });
        }
        else
        {
            Transform but = maintask.Find("bg/but");
            but.GetComponent<Image>().enabled = (false);
        }
        StartCoroutine(MainTaskScale());
    }
    IEnumerator MainTaskScale()
    {
        yield return new WaitForSeconds(0f);
        anim.Play("maintask_open");
    }
    /// <summary>
    /// Plays the closing clip; the popup is deactivated half a second later so the clip has time to
    /// run.
    /// </summary>
    private void MainTaskClose()
    {
        anim.Play("maintask_back");
        StartCoroutine(DelayMainTaskClose());
    }
    IEnumerator DelayMainTaskClose()
    {
        yield return new WaitForSeconds(.5f);
        MainTaskCloseBack();
    }
    //主线关闭
    private void MainTaskCloseBack()
    {
        // Hides the popup and recomputes the quest badge, which may have changed after a claim.
        maintask.gameObject.SetActive(false);
        Transform _maintask = transform.Find("Top/maintask");
        MainTaskRed(_maintask);
        // This is reached both from the reward box callback and from the close button. When a
        // reward was claimed, a tip opens and reopens the quest popup. Otherwise Init rebuilds the
        // whole menu.
        if (mainTaskNext == 1)
        {
            GameObject prefab = Resources.Load("Prefabs/UI/TipUI") as GameObject;
            GameObject _ui = Instantiate(prefab);
            _ui.transform.SetParent(transform.parent);
            // The tip's callback reopens the popup, which then shows the task id already advanced
            // by AddMainTaskId and resets mainTaskNext to 0.
            UnityAction fun = new UnityAction(this.MainTaskClickBack);
            _ui.GetComponent<UITip>().Init("新的任务！！！", fun);
        }
        else
        {
            Init();
        }
    }
    //主线奖励界面
    private void MainTaskRewardClickBack(Dictionary<int, int> propDic)
    {
        // The box is created next to this panel, stretched to its parent with zero offsets, and
        // given zero position and unit scale.
        GameObject prefab = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
        GameObject _ui = Instantiate(prefab);
        _ui.transform.SetParent(transform.parent);
        RectTransform rt = _ui.GetComponent<RectTransform>();
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;
        _ui.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        _ui.GetComponent<RectTransform>().localScale = Vector3.one;
        UnityAction fun = new UnityAction(MainTaskCloseBack);
        // Records the claim, so closing the reward box offers the next quest instead of
        // rebuilding the menu.
        mainTaskNext = 1;
        _ui.GetComponent<UIRewardBox>().Init(3, propDic, fun);
        // Advances the main task id after the box is opened, so the popup reopened from the tip
        // shows the next task.
        PlayerInfo.Info.AddMainTaskId();
    }
    //主线任務更新
    private void UpdateMainTask()
    {

        // Each rule passes a task id to TaskSpawner.AddMainTask when its condition holds. For
        // example, with 3 roles tasks 3 and 14 are added but 16 is not. Every Init repeats these
        // calls with the same ids.
        if (PlayerInfo.Info.GetAllRoleBase().Count >= 2)
        {
            TaskSpawner.spawn.AddMainTask(3);
        }
        //角色达到该数量
        if (PlayerInfo.Info.GetAllRoleBase().Count >= 6)
        {
            TaskSpawner.spawn.AddMainTask(16);
        }
        if (PlayerInfo.Info.GetPlayer().playerPoint >= 2)
        {
            //进入隔壁老王，和老王进行1次对战
            TaskSpawner.spawn.AddMainTask(4);
        }
        if (PlayerInfo.Info.GetPlayer().playerPoint >= 3)
        {
            //进入贪婪富豪，和贪婪富豪进行1次对战
            TaskSpawner.spawn.AddMainTask(12);
        }
        if (PlayerInfo.Info.GetAllRoleBase().Count >= 3)
        {
            TaskSpawner.spawn.AddMainTask(14);
        }
        bool enable = false;
        // Stops at the first role whose main gun has reached level 7.
        for (int i = 0; i < PlayerInfo.Info.GetAllRoleBase().Count; i++)
        {
            RoleBase _roleBase = PlayerInfo.Info.GetAllRoleBase()[i];
            Gun _mainGun = GunManager.getInstance().GetGunById(_roleBase.RoleMainGunId);
            if (_mainGun.GunLevel >= 7)
            {
                enable = true;
                break;
            }
        }
        if (enable == true)
        {
            // 将任意一个角色的枪械提升至 7 级
            TaskSpawner.spawn.AddMainTask(15);
        }

        if (PlayerInfo.Info.GetPlayer().playerLevel >= 20)
        {
           
            TaskSpawner.spawn.AddMainTask(8);
        }
        // Counts fly guns with GunPick 1 or 2. For example, picks 1, 0, 2 give 2, which adds tasks
        // 5 and 11 but not 17.
        int flyGunNum = 0;
        for (int j = 0; j < PlayerInfo.Info.GetPlayerFlyGunList().Count; j++)
        {
            PlayerFlyGun playerFlyGun = PlayerInfo.Info.GetPlayerFlyGunList()[j];
            if (playerFlyGun.GunPick == 1 || playerFlyGun.GunPick == 2)
            {
                flyGunNum++;
            }
        }
        if (flyGunNum >= 1)
        {
            //高空射击1次
            TaskSpawner.spawn.AddMainTask(5);

        }
        if (flyGunNum >= 2)
        {
            //装配2 种飞行枪械
            TaskSpawner.spawn.AddMainTask(11);
        }
        if (flyGunNum >= 3)
        {
            TaskSpawner.spawn.AddMainTask(17);
        }
    }
    /// <summary>
    /// Shared button handler: plays the click sound, then opens the UI whose name is passed in; the
    /// transform is only logged.
    /// </summary>
    private void MainClickBack(string name,Transform trans)
    {
        SoundController.controller.ButSoundPlay();
        Debug.Log("trans==="+trans.gameObject.name);
        UICanvasSpawner.spawn.CreateUIobj(name);
    }
    private void StartGame(Transform start)
    {
        DateTime now = DateTime.Now;
        long dt2 = Utils.ConvertDateTimeLong(now);
        bool enable = false;
        // Within 3600 units of phyTime a start is free: energy is neither checked nor spent.
        if (dt2 - PlayerInfo.Info.GetPlayer().phyTime <= 3600)
        {
            enable = true;
        }
        // Blocked only when energy is 0 or less outside the free window. It shows a tip and opens
        // ShopUI with type 3, and no scene loads.
        if (PlayerInfo.Info.GetPlayer().playerPhy <= 0&&!enable)
        {
            GameObject prefab = Resources.Load("Prefabs/UI/TipUI") as GameObject;
            GameObject _ui = Instantiate(prefab);
            _ui.transform.SetParent(transform.parent);
            _ui.GetComponent<UITip>().Init("汽油不足 无法开始");
            UICanvasSpawner.spawn.CreateUIobj("ShopUI",3);
            return;
        }
        UmengManager.getInstance().AddLevelCount(PlayerInfo.Info.GetPlayer().playerPoint);
        UmengManager.getInstance().StartLevel(PlayerInfo.Info.GetPlayer().playerPoint);
        if(!enable)
        {
            // Energy is spent only outside the free window, and only after UmengManager has been
            // told of the start.
            PlayerInfo.Info.CutPlayerPhy();
        }
        start.GetComponent<AudioSource>().Play();
        SceneSpawner.spawn.LoadScene(4);
    }
    public void UpdateRank()
    {
        // Found on first use and reused afterwards.
        if (rank == null)
        {
            rank = transform.Find("Mid/ScrollView").GetComponent<UIMainRank>();
        }
        rank.UpdateRank();
    }
    private void MainTaskRed(Transform trans)
    {
        PlayerMainTask playerMainTask = PlayerInfo.Info.GetPlayerMainTask();
        if (playerMainTask.isFinish == 2)
        {
            // Badge count uses RedEnable's default of 1.
            RedEnable(trans, true);
        }
        else
        {
            RedEnable(trans, false);
        }
    }
    private void TaskRed(Transform trans)
    {
        // At level 13 or above, or before the task list is first opened, this returns without
        // touching the badge, so the badge keeps its earlier state.
        if (PlayerInfo.Info.GetPlayer().playerLevel>=13)
        {
            return;
        }
        bool enable = false;
        if (PlayerInfo.Info.GetPlayer().isOpenTaskOm == 0)
        {
            return;
        }
        
        List<PlayerTaskOm> listPlayerTaskOm = PlayerInfo.Info.GetPlayerTaskOmId();
        int num = 0;
        for (int i = 0; i < listPlayerTaskOm.Count;i++)
        {
            PlayerTaskOm playerTaskOm = listPlayerTaskOm[i];
            if(playerTaskOm.isFinish ==2)
            {
                enable = true;
                num++;
            }
        }
        // Adds one more for the current Im task when that track is open. For example, two finished
        // Om tasks plus a finished Im task give a badge of 3.
        if(PlayerInfo.Info.GetPlayer().isOpenTaskIm ==1)
        {
            int id = PlayerInfo.Info.GetPlayerTaskImId();
            PlayerTaskIm playerTask = PlayerInfo.Info.GetPlayerTaskImById(id);
            if(playerTask.isFinish ==2)
            {
                enable = true;
                num++;
            }
        }
        RedEnable(trans, enable,num);
    }
    private void CarRed(Transform trans)
    {
        // Counts affordable upgrades across the main gun, second gun and HP. At level 0 the price
        // is compared with playerMond, otherwise with playerMoney. For example, main gun level 0,
        // price 100 and playerMond 150 count 1.
        int length = 0;
        if (PlayerInfo.Info.GetMainGun().GunLevel == 0)
        {
            if (PlayerInfo.Info.GetPlayer().playerMond >= PlayerInfo.Info.GetMainGun().GunLevelValue)
            {
                length++;
            }
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney >= PlayerInfo.Info.GetMainGun().GunLevelValue)
            {
                length++;
            }
        }
        if (PlayerInfo.Info.GetSceGun().GunLevel == 0)
        {
            if (PlayerInfo.Info.GetPlayer().playerMond >= PlayerInfo.Info.GetSceGun().GunLevelValue)
            {
                length++;
            }
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney >= PlayerInfo.Info.GetSceGun().GunLevelValue)
            {
                length++;
            }
        }
        if (PlayerInfo.Info.GetHpBase().HpLevel == 0)
        {
            if (PlayerInfo.Info.GetPlayer().playerMond >= PlayerInfo.Info.GetHpBase().HpLevelValue)
            {
                length++;
            }
        }
        else
        {
            if (PlayerInfo.Info.GetPlayer().playerMoney >= PlayerInfo.Info.GetHpBase().HpLevelValue)
            {
                length++;
            }
        }
        bool enable = false;
        if (length > 0)
        {
            enable = true;
        }
        RedEnable(trans, enable,length);
    }
    private void RedEnable(Transform trans, bool enable,int length =1)
    {
        // The count text is written even when the badge is hidden.
        trans.Find("red").gameObject.SetActive(enable);
        trans.Find("red/value").GetComponent<Text>().text = length.ToString();
    }
}
