/*
 * Drives a task panel with one timed "Im" task in the top section and a row of "Om" task cards in
 * slots item0..item2, reading its state from PlayerInfo and TaskManager. Init resets the slot
 * counters, stops any running countdowns and rebuilds both sections, and each view is chosen from
 * the saved isFinish value. Countdown coroutines tick once per second and, at zero, rebuild or
 * replace the view they belong to. Claiming a reward updates and saves the player state and opens
 * a reward box. For Om cards it also reorders taskOmItems so that Update slides the cards to their
 * new slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITask : UIBase
{
    private Transform imIcon;
    private Transform imTarget;
    private Text imTitle;
    private Text imTitleValue;
    private Text imTime;
    private Text imTimeValue;
    private Text imNum;
    private Text imNumValue;
    private Text imDesc;
    private Text imDescValue;
    private GameObject imBut;

    /// <summary>
    /// Next slot index to fill from the left, used for cards not in cooldown (isFinish other than
    /// 1); it is incremented for each such card.
    /// </summary>
    private int minOmItem;
    /// <summary>
    /// Countdown of the visible Im task, kept so the claim handler can stop it; the waiting
    /// countdown started by TaskImOff is not stored here.
    /// </summary>
    private Coroutine imDelay;
    private Animation animation;


    /// <summary>
    /// Length of an Im task window in the units of Utils.ConvertDateTimeLong; the countdown
    /// subtracts one from it each second.
    /// </summary>
    private long imTotalTime = 259200;
    /// <summary>
    /// Cooldown length of a claimed Om card, used both for its remaining time and for its progress
    /// bar fill.
    /// </summary>
    private long omTotalTime = 10800;
    /// <summary>
    /// Per-slot card record: iFinish is the state used when reordering, move and vec3 drive the
    /// slide in Update, and localVec3 is the resting position the card currently owns.
    /// </summary>
    private class TaskOmItemData
    {
        public Transform item;
        public int iFinish;
        public bool move;
        public Vector3 localVec3;
        public Vector3 vec3;
    }


    /// <summary>
    /// Next slot index to fill from the right, used for cooldown cards (isFinish 1) and decremented
    /// for each one; slot indices match the item0..item2 child names.
    /// </summary>
    private int maxOmItem = 2;
    private TaskOmItemData[] taskOmItems = new TaskOmItemData[3];
    // Use this for initialization
    void Awake()
    {
        // Each label found here has a nested child of the same name that always receives the same
        // string as its parent.
        imIcon = transform.Find("Top/taskimbg/icon");
        imTarget = transform.Find("Top/taskimbg/target");
        imTitle = transform.Find("Top/taskimbg/title").GetComponent<Text>();
        imTitleValue = transform.Find("Top/taskimbg/title/title").GetComponent<Text>();
        imTime = transform.Find("Top/taskimbg/time").GetComponent<Text>();
        imTimeValue = transform.Find("Top/taskimbg/time/time").GetComponent<Text>();
        imNum = transform.Find("Top/taskimbg/num").GetComponent<Text>();
        imNumValue = transform.Find("Top/taskimbg/num/num").GetComponent<Text>();
        imDesc = transform.Find("Top/taskimbg/desc").GetComponent<Text>();
        imDescValue = transform.Find("Top/taskimbg/desc/desc").GetComponent<Text>();
        imBut = transform.Find("Top/taskimbg/but").gameObject;
        animation = transform.GetComponent<Animation>();
    }

    /// <summary>
    /// Slides each flagged card toward its target at 200 units per second and clears the flag once
    /// it is within 0.3, so no exact float match is needed.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < taskOmItems.Length; i++)
        {
            if (taskOmItems[i].move)
            {
                taskOmItems[i].item.localPosition =
                    Vector3.MoveTowards(taskOmItems[i].item.localPosition, taskOmItems[i].vec3, 200*Time.deltaTime);
                if (Vector3.Distance(taskOmItems[i].item.localPosition, taskOmItems[i].vec3) < 0.3f)
                {
                    taskOmItems[i].move = false;
                }
            }
        }
    }

    public override void Init(int type = 1)
    {
        // The type argument is ignored and the base always receives 1.
        base.Init(1);
        if (animation != null)
        {
            animation.Play("ui_init");
        }
        // The slot counters are reset so each open places cards from item0 and from item2 again.
        minOmItem = 0;
        maxOmItem = 2;
        // Stops countdowns from a previous open so they don't keep writing to reused labels or
        // trigger rebuilds.
        StopAllCoroutines();
        // Unlocks the Im section once the player reaches level 15; the flag is saved, so this only
        // runs while it is still 0.
        if (PlayerInfo.Info.GetPlayer().playerLevel >= 15 && PlayerInfo.Info.GetPlayer().isOpenTaskIm == 0)
        {
            PlayerInfo.Info.GetPlayer().isOpenTaskIm = 1;
            PlayerInfo.Info.RecordPlayerData();
        }
        if (PlayerInfo.Info.GetPlayer().isOpenTaskIm == 1)
        {
            InitTaskIm();
        }
        InitTaskOm();
    }

    void InitTaskIm()
    {
        int playerTaskImId = PlayerInfo.Info.GetPlayerTaskImId();
        // An id of 0 means no task is assigned, so the task list is reset and the lookup is
        // retried.
        if (playerTaskImId == 0)
        {
            Debug.Log("<color=#FFFF00>没有任务可以领取</color>");
            PlayerInfo.Info.ResetTaskIm();
            InitTaskIm();
            return;
        }
        PlayerTaskIm playerTaskIm = PlayerInfo.Info.GetPlayerTaskImById(playerTaskImId);
        System.DateTime timeNow = System.DateTime.Now;
        long convertNow = Utils.ConvertDateTimeLong(timeNow);
        //结束的倒计时
        convertNow = playerTaskIm.beginTime + imTotalTime - convertNow;
        // isFinish 1 means the task has already been claimed, so the waiting view counts down to
        // the next task; any other value shows the task itself.
        if (playerTaskIm.isFinish == 1)
        {
            TaskImOff(playerTaskImId, playerTaskIm, convertNow);
        }
        else
        {
            TaskImOn(playerTaskImId, playerTaskIm, convertNow);
        }
    }

    void TaskImOn(int taskImId, PlayerTaskIm pIm, long convNow)
    {
        TaskIm taskIm = TaskManager.getInstance().GetTaskImById(taskImId);
        // Only one of taskimbg and notaskimbg is visible at a time; TaskImOff applies the opposite
        // toggle.
        Transform onTask = transform.Find("Top/taskimbg");
        onTask.gameObject.SetActive(true);
        Transform offTask = transform.Find("Top/notaskimbg");
        offTask.gameObject.SetActive(false);

        Transform icon = onTask.Find("icon");
        Sprite iconSprite = Resources.Load<Sprite>("Textures/UI/TaskUI/" + taskIm.TaskIconName);
        Image iconImage = icon.GetComponent<Image>();
        iconImage.sprite = iconSprite;

        JewelBase jewelBase = JewelBaseManager.getInstance().GetJewelBaseById(taskIm.TaskTarget);

        Sprite tSprite = Resources.Load<Sprite>("Textures/Jewel/" + jewelBase.JewelType);
        imTarget.GetComponent<Image>().sprite = tSprite;
        imTarget.GetComponent<Image>().SetNativeSize();
        imTitle.text = taskIm.TaskTitle;
        imTitleValue.text = taskIm.TaskTitle;
        imDelay = StartCoroutine(TaskImDelayTime(imTime,imTimeValue,convNow));

        // TaskCondition is parsed as an integer target, giving text such as "3/10".
        imNum.text = pIm.num + "/" + int.Parse(taskIm.TaskCondition);
        imNumValue.text = pIm.num + "/" + int.Parse(taskIm.TaskCondition);

        imDesc.text = taskIm.TaskDesc;
        imDescValue.text = taskIm.TaskDesc;

        Transform reward = transform.Find("Top/taskimbg/reward");

        // TaskReward holds "id,count" pairs separated by ';'. For example, "101,5;102,2" fills the
        // first two reward children with prop icons and the values "5" and "2" and hides the rest;
        // pairs beyond the child count are not shown.
        string[] rewardStr = taskIm.TaskReward.Split(';');
        for (int j = 0; j < reward.childCount; j++)
        {
            var item = reward.GetChild(j);
            if (j < rewardStr.Length)
            {
                item.gameObject.SetActive(true);
                var qrewardStr = rewardStr[j].Split(',');
                Prop prop = PropManager.getInstance().GetPropById(int.Parse(qrewardStr[0]));
                Sprite sprite = Resources.Load<Sprite>("Textures/Prop/"+prop.PropImageName);
                item.GetComponent<Image>().sprite = sprite;
                item.Find("value").GetComponent<Text>().text = qrewardStr[1];
                item.Find("value/value").GetComponent<Text>().text = qrewardStr[1];
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        // isFinish 2 means the goal is reached but not claimed; listeners are cleared first so
        // repeated Init calls don't stack handlers.
        if (pIm.isFinish == 2)
        {
            imBut.SetActive(true);
            imBut.GetComponent<Button>().onClick.RemoveAllListeners();
            imBut.GetComponent<Button>().onClick.AddListener(()=> { TaskImRewardCallBack(pIm,rewardStr); });
        }
        else
        {
            imBut.SetActive(false);
        }
    }

    void TaskImOff(int taskImId, PlayerTaskIm pIm, long convNow)
    {
        Transform onTask = transform.Find("Top/taskimbg");
        onTask.gameObject.SetActive(false);
        Transform offTask = transform.Find("Top/notaskimbg");
        offTask.gameObject.SetActive(true);
        var time = offTask.Find("time").GetComponent<Text>();
        var time2 = offTask.Find("time/time").GetComponent<Text>();
        // At zero this countdown calls InitTaskIm, which shows whatever task is then assigned.
        StartCoroutine(TaskImDelayTime(time, time2, convNow));
    }

    /// <summary>
    /// Writes the first string immediately, then ticks once per scaled second. At zero, InitTaskIm
    /// rebuilds the section from saved state. A value already at or below zero is still shown once
    /// and ends after the first tick.
    /// </summary>
    IEnumerator TaskImDelayTime(Text par,Text value, long time)
    {
        string str = Utils.ConvertDateTimeToString(time);
        par.text = str;
        value.text = str;
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            time--;
            str = Utils.ConvertDateTimeToString(time);
            par.text = str;
            value.text = str;
            if (time<=0)
            {
                InitTaskIm();
                break;
            }
        }
    }

    void TaskImRewardCallBack(PlayerTaskIm pIm,string[] rewardStr)
    {
        SoundController.controller.ButSoundPlay();
        // The task is marked claimed and saved before the rebuild so that InitTaskIm picks the
        // waiting view.
        pIm.isFinish = 1;
        PlayerInfo.Info.RecordPlayerInfoTaskIm();
        // Builds the reward map from the same pairs; if a prop id repeats, its last count wins.
        Dictionary<int,int> rewardDic = new Dictionary<int, int>();
        for (int i = 0; i < rewardStr.Length; i++)
        {
            string[] rStr = rewardStr[i].Split(',');
            rewardDic[int.Parse(rStr[0])] = int.Parse(rStr[1]);
        }
        // Rebuilding switches the section to the waiting countdown and hides the claim button; the
        // task's own countdown is stopped first.
        StopCoroutine(imDelay);
        InitTaskIm();
        GameObject rewardGo = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
        GameObject rewardUIGo = Instantiate(rewardGo);
        // The box is placed beside this panel under the same parent, stretched with zero offsets
        // and given unit scale before it receives the rewards.
        rewardUIGo.transform.SetParent(transform.parent);
        RectTransform rewardRt = rewardUIGo.GetComponent<RectTransform>();
        rewardRt.offsetMax = Vector2.zero;
        rewardRt.offsetMin = Vector2.zero;
        rewardUIGo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        rewardUIGo.GetComponent<RectTransform>().localScale = Vector3.one;
        rewardUIGo.GetComponent<UIRewardBox>().Init(3,rewardDic);
        TaskSpawner.spawn.AddMainTask(13,1);
        UmengManager.getInstance().AddTaskIm(pIm.id);
    }

    void InitTaskOm()
    {
        // Cards not in cooldown fill slots from item0 upward and cooldown cards fill from item2
        // downward. For example, states [3, 1, 2] put the first card in item0, the second in item2
        // and the third in item1.
        List<PlayerTaskOm> omIds = PlayerInfo.Info.GetPlayerTaskOmId();
        Debug.Log("oming==="+omIds.Count);
        for (int i = 0; i < omIds.Count; i++)
        {
            TaskOmItemData omData = new TaskOmItemData();
            PlayerTaskOm pOm = omIds[i];
            TaskOm om = TaskManager.getInstance().GetTaskOmById(pOm.id);
            Transform item = null;
            if (pOm.isFinish == 1)
            {
                item = transform.Find("Mid/level/item" + maxOmItem);
                taskOmItems[maxOmItem] = omData;
                maxOmItem--;
            }
            else
            {
                item = transform.Find("Mid/level/item" + minOmItem);
                taskOmItems[minOmItem] = omData;
                minOmItem++;
            }
            omData.item = item;
            omData.iFinish = pOm.isFinish;
            omData.move = false;
            // The card's prefab position becomes its resting slot, which the reward handler later
            // swaps between cards.
            omData.localVec3 = item.localPosition;
            // State 3 shows the task in progress without a button, 2 shows it completed with a
            // claim button, and 1 shows a cooldown countdown; other values leave the card as the
            // prefab has it.
            if (pOm.isFinish == 3)
            {
                TaskOmFinishThree(item,om,pOm);
            }
            else if (pOm.isFinish == 2)
            {
                Transform finish = item.Find("finish");
                finish.gameObject.SetActive(true);
                item.Find("timeout").gameObject.SetActive(false);
                Transform icon = finish.Find("icon");
                Sprite iconSprite = Resources.Load<Sprite>("Textures/UI/Common/icon" + om.TaskIconName);
                icon.GetComponent<Image>().sprite = iconSprite;
                Sprite sprite = Resources.Load<Sprite>("Textures/UI/TaskUI/omfinish");
                item.GetComponent<Image>().sprite = sprite;

                Transform title = finish.Find("title");
                title.GetComponent<Text>().text = om.TaskTitle;
                Transform title2 = title.Find("title");
                title2.GetComponent<Text>().text = om.TaskTitle;

                Transform desc = finish.Find("desc");
                desc.GetComponent<Text>().text = "<color=#111e2f>" + om.TaskDesc +"</color>";
                Transform desc2 = desc.Find("desc");
                desc2.GetComponent<Text>().text = "<color=#ffb834>" + om.TaskDesc + "</color>";

                Transform detail = finish.Find("detail");
                detail.GetComponent<Text>().text = om.TaskDetail;
                Transform detail2 = detail.Find("detail");
                detail2.GetComponent<Text>().text = om.TaskDetail;

                Transform num = finish.Find("num");
                // Tasks that don't accumulate show a fixed "1/1"; when TaskIsAdd is 1, the stored
                // count over TaskCondition is shown instead.
                num.GetComponent<Text>().text = "1/1";
                if (om.TaskIsAdd == 1)
                {
                    num.GetComponent<Text>().text = pOm.num + "/" + om.TaskCondition;
                }
                Transform num2 = num.Find("num");
                num2.GetComponent<Text>().text = "1/1";
                if (om.TaskIsAdd == 1)
                {
                    num2.GetComponent<Text>().text = pOm.num + "/" + om.TaskCondition;
                }

                Transform but = finish.Find("but");
                Transform reward = finish.Find("reward");

                string[] rewardStr = om.TaskReward.Split(';');
                for (int j = 0; j < reward.childCount; j++)
                {
                    var item2 = reward.GetChild(j);
                    if (j < rewardStr.Length)
                    {
                        item2.gameObject.SetActive(true);
                        var qrewardStr = rewardStr[j].Split(',');
                        Prop prop = PropManager.getInstance().GetPropById(int.Parse(qrewardStr[0]));
                        Sprite sprite2 = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);
                        item2.GetComponent<Image>().sprite = sprite2;
                        item2.Find("value").GetComponent<Text>().text = qrewardStr[1];
                        item2.Find("value/value").GetComponent<Text>().text = qrewardStr[1];
                    }
                    else
                    {
                        item2.gameObject.SetActive(false);
                    }
                }
                but.gameObject.SetActive(true);
                but.GetComponent<Button>().onClick.RemoveAllListeners();
                // The closure captures this card's data, transform and parsed rewards, so the
                // handler works on this card wherever it later moves.
                but.GetComponent<Button>().onClick.AddListener(() => { TaskOmRewardCallBack(pOm, item, rewardStr); });
            }
            else if (pOm.isFinish == 1)
            {
                TaskOmTimeOut(om,item,pOm.beginTime);
            }
        }
    }

    /// <summary>
    /// Shows a card in progress. The layout matches the completed view in InitTaskOm but uses the
    /// in-progress background, another description colour, "0/1" for tasks that don't accumulate
    /// and a hidden button. It is also used to show the replacement task when a cooldown ends.
    /// </summary>
    void TaskOmFinishThree(Transform item, TaskOm om, PlayerTaskOm pOm)
    {
        Transform finish = item.Find("finish");
        finish.gameObject.SetActive(true);
        item.Find("timeout").gameObject.SetActive(false);
        Transform icon = finish.Find("icon");
        Sprite iconSprite = Resources.Load<Sprite>("Textures/UI/Common/icon" + om.TaskIconName);
        icon.GetComponent<Image>().sprite = iconSprite;
        Sprite sprite = Resources.Load<Sprite>("Textures/UI/TaskUI/oming");
        item.GetComponent<Image>().sprite = sprite;

        Transform title = finish.Find("title");
        title.GetComponent<Text>().text = om.TaskTitle;
        Transform title2 = title.Find("title");
        title2.GetComponent<Text>().text = om.TaskTitle;

        Transform desc = finish.Find("desc");
        desc.GetComponent<Text>().text = "<color=#111e2f>" + om.TaskDesc + "</color>";
        Transform desc2 = desc.Find("desc");
        desc2.GetComponent<Text>().text = "<color=#81d9f3>" + om.TaskDesc + "</color>";

        Transform detail = finish.Find("detail");
        detail.GetComponent<Text>().text = om.TaskDetail;
        Transform detail2 = detail.Find("detail");
        detail2.GetComponent<Text>().text = om.TaskDetail;

        Transform num = finish.Find("num");
        num.GetComponent<Text>().text = "0/1";
        if (om.TaskIsAdd == 1)
        {
            num.GetComponent<Text>().text = pOm.num + "/" + om.TaskCondition;
        }
        Transform num2 = num.Find("num");
        num2.GetComponent<Text>().text = "0/1";
        if (om.TaskIsAdd == 1)
        {
            num2.GetComponent<Text>().text = pOm.num + "/" + om.TaskCondition;
        }

        Transform but = finish.Find("but");
        Transform reward = finish.Find("reward");
        string[] rewardStr = om.TaskReward.Split(';');
        for (int i = 0; i < reward.childCount; i++)
        {
            var item2 = reward.GetChild(i);
            if (i < rewardStr.Length)
            {
                item2.gameObject.SetActive(true);
                var qrewardStr = rewardStr[i].Split(',');
                Prop prop = PropManager.getInstance().GetPropById(int.Parse(qrewardStr[0]));
                Sprite sprite2 = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);
                item2.GetComponent<Image>().sprite = sprite2;
                item2.Find("value").GetComponent<Text>().text = qrewardStr[1];
                item2.Find("value/value").GetComponent<Text>().text = qrewardStr[1];
            }
            else
            {
                item2.gameObject.SetActive(false);
            }
        }
        but.gameObject.SetActive(false);
    }




    /// <summary>
    /// Switches the card to its cooldown view and counts down start + omTotalTime - now; the
    /// PlayerTaskOm handed to the coroutine is looked up again by om.TaskId.
    /// </summary>
    void TaskOmTimeOut(TaskOm om, Transform item, long beginTime)
    {
        Sprite sprite = Resources.Load<Sprite>("Textures/UI/TaskUI/omout");
        item.GetComponent<Image>().sprite = sprite;
        item.Find("finish").gameObject.SetActive(false);
        Transform timeout = item.Find("timeout");
        timeout.gameObject.SetActive(true);
        var slider = timeout.Find("par").GetComponent<Image>();
        var time = timeout.Find("time").GetComponent<Text>();
        var time2 = timeout.Find("time/time").GetComponent<Text>();
        System.DateTime timeNow = System.DateTime.Now;
        long convertNow = Utils.ConvertDateTimeLong(timeNow);
        long bTimeNow = beginTime + omTotalTime - convertNow;
        PlayerTaskOm pOm = PlayerInfo.Info.GetPlayerTaskOmById(om.TaskId);
        StartCoroutine(TaskOmDelayTime(slider, time, time2, bTimeNow, pOm, item));
    }

    IEnumerator TaskOmDelayTime(Image slider, Text par, Text value, long time, PlayerTaskOm pOm, Transform item)
    {
        // The fill grows as the cooldown runs out: with 2700 left, (10800 - 2700) / 10800 = 0.75.
        slider.fillAmount = ((float)(omTotalTime - time) / (float)omTotalTime);
        string str = Utils.ConvertDateTimeToString(time);
        par.text = str;
        value.text = str;
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            time--;
            slider.fillAmount = ((float)(omTotalTime - time) / (float)omTotalTime);
            str = Utils.ConvertDateTimeToString(time);
            par.text = str;
            value.text = str;
            if (time <= 0)
            {
                TaskOmTimeOutRecord(pOm,item);
                break;
            }
        }
    }


    /// <summary>
    /// Marks the expired task with state 0 and saves, then takes a random task from PlayerInfo and
    /// shows it in the same card as in progress.
    /// </summary>
    void TaskOmTimeOutRecord(PlayerTaskOm pOm, Transform item)
    {
        pOm.isFinish = 0;
        PlayerInfo.Info.RecordPlayerInfoTaskOm();
        PlayerTaskOm pTaskOm = PlayerInfo.Info.GetRandPlayerTaskOm();
        TaskOm taskOm = TaskManager.getInstance().GetTaskOmById(pTaskOm.id);
        TaskOmFinishThree(item, taskOm, pTaskOm);
    }


    void TaskOmRewardCallBack(PlayerTaskOm pOm, Transform item, string[] rewardStr)
    {
        SoundController.controller.ButSoundPlay();
        // The cooldown starts at claim time with the count cleared, and the state is saved before
        // TaskOmTimeOut reads beginTime.
        System.DateTime timeNow = System.DateTime.Now;
        long convertNow = Utils.ConvertDateTimeLong(timeNow);
        pOm.isFinish = 1;
        pOm.num = 0;
        pOm.beginTime = convertNow;
        PlayerInfo.Info.RecordPlayerInfoTaskOm();
        TaskOm om = TaskManager.getInstance().GetTaskOmById(pOm.id);
        TaskOmTimeOut(om, item, pOm.beginTime);
    
        Dictionary<int, int> rewardDic = new Dictionary<int, int>();
        for (int i = 0; i < rewardStr.Length; i++)
        {
            string[] rStr = rewardStr[i].Split(',');
            rewardDic[int.Parse(rStr[0])] = int.Parse(rStr[1]);
        }
        //数据的转换
        for (int i = 0; i < taskOmItems.Length; i++)
        {
            TaskOmItemData omData = taskOmItems[i];
            // Finds the claimed card's slot and moves it right past every neighbour not in
            // cooldown. Each swap sends both cards toward the other's resting position and
            // exchanges their array entries. For example, [A claimed, B in progress, C cooldown]
            // becomes [B, A, C], then the loop stops at C.
            if (omData.item==item)
            {
                omData.iFinish = pOm.isFinish;
                for (int j = i; j < taskOmItems.Length; j++)
                {
                    if (j+1 >= taskOmItems.Length)
                    {
                        break;
                    }
                    TaskOmItemData nextData = taskOmItems[j + 1];
                    if (nextData.iFinish == 1)
                    {
                        break;
                    }
                    omData.move = true;
                    omData.vec3 = nextData.localVec3;
                    nextData.move = true;
                    nextData.vec3 = omData.localVec3;
                    // Resting positions follow the targets, so the next swap in this loop, and any
                    // later reorder, starts from where the cards will end up.
                    omData.localVec3 = omData.vec3;
                    nextData.localVec3 = nextData.vec3;
                    taskOmItems[j] = nextData;
                    taskOmItems[j + 1] = omData;
                }
                break;
            }
        }

        // The reward box is shown the same way as for the Im task.
        GameObject rewardGo = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
        GameObject rewardUIGo = Instantiate(rewardGo);
        rewardUIGo.transform.SetParent(transform.parent);
        RectTransform rewardRt = rewardUIGo.GetComponent<RectTransform>();
        rewardRt.offsetMax = Vector2.zero;
        rewardRt.offsetMin = Vector2.zero;
        rewardUIGo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        rewardUIGo.GetComponent<RectTransform>().localScale = Vector3.one;
        rewardUIGo.GetComponent<UIRewardBox>().Init(3, rewardDic);
        TaskSpawner.spawn.AddMainTask(6, 1);
        UmengManager.getInstance().AddTaskOm(pOm.id);
    }
}
