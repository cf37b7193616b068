/*
 * Animates the level-up progress bar from the player's previous level to the current one, ten
 * levels per block, then hands out the rewards for every level gained. Init plays the sound and
 * intro animation, picks the starting block and calls UpdateData. UpdateData sets each slider's
 * starting fill, fills the shared sliderList and values queues with fill targets, draws the
 * block's reward icons and starts SliderMove. SliderMove drains those queues one slider at a time
 * and moves to the next block while more remain; the confirm button hidden in Awake is shown when
 * a queue runs empty. SureCallBack then sums the rewards into a popup whose close handler stores
 * the new level and returns to the main UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIUpLevel : UIBase {

    private Transform slider1;
    private Transform slider2;
    private Transform slider3;

    /// <summary>
    /// Offset of the previous level inside the block of ten being drawn; recomputed in UpdateData.
    /// </summary>
    private int mid;

    private int min = 1;
    private int max = 10;
    /// <summary>
    /// Index of the ten-level block being drawn; nextMulNum is the block that holds the current
    /// level.
    /// </summary>
    private int mulNum;
    private int nextMulNum;

    private int lastLevel;

    private Text level;
    private Text levelName;

    /// <summary>
    /// Levels covered by slider1, slider2 and slider3; together they make one block of ten, so a
    /// fill of 1 on a slider means all of its levels are done.
    /// </summary>
    private float lv1 = 4;
    private float lv2 = 3;
    private float lv3 = 3;

    /// <summary>
    /// Work queues shared by UpdateData and SliderMove: sliderList[i] is animated until its fill
    /// reaches values[i], and both lists are consumed from the front in lockstep.
    /// </summary>
    private List<Transform> sliderList = new List<Transform>();
    private List<float> values = new List<float>();

    private Animation animation;

    private AudioSource sound;

    void Awake() 
    {
        slider1 = transform.Find("bg/sliderbg/slider1");
        slider2 = transform.Find("bg/sliderbg/slider2");
        slider3 = transform.Find("bg/sliderbg/slider3");
        level = transform.Find("bg/sliderbg/lv").GetComponent<Text>();
        levelName = transform.Find("bg/sliderbg/lv/value").GetComponent<Text>();

        Transform button = transform.Find("bg/sure");
        Button but = button.GetComponent<Button>();
        but.onClick.RemoveAllListeners();
        but.onClick.AddListener(SureCallBack);
        // The confirm button stays invisible until SliderMove finds an empty queue.
        button.GetComponent<Image>().enabled = false;
        animation = transform.GetComponent<Animation>();
        sound = transform.GetComponent<AudioSource>();
    }

	// Use this for initialization
	public override void Init(int type = 1) {
        if (SoundController.controller._IsSound)
        {
            AudioClip clip = SoundController.controller.GetAudioClip("lvup");
            sound.clip = clip;
            sound.Play();
        }
        if (animation != null) {
            animation.Play("ui_init");
        }

        lastLevel = PlayerInfo.Info.GetPlayer().playerLastLevel;
        // Example: lastLevel 12 gives block 1; if the level table has 35 entries and lastLevel is
        // 40, block 4 is lowered to 35 / 10 = 3.
        mulNum = Mathf.FloorToInt(lastLevel / 10.0f);
        if (PlayerBaseManager.getInstance().PlayerBaseListCount() <= mulNum * 10)
        {
            mulNum = PlayerBaseManager.getInstance().PlayerBaseListCount() / 10;
        }
        
        // Rounds up, so level 23 gives 3 and level 20 gives 2; when this is more than one past
        // mulNum, whole blocks are still left to fill.
        nextMulNum = Mathf.CeilToInt(PlayerInfo.Info.GetPlayer().playerLevel / 10.0f);
        
        level.text = lastLevel.ToString();
        levelName.text = lastLevel.ToString();

        UpdateData();
	}

    void UpdateData()
    {
        mid = lastLevel - mulNum * 10;
        int curLevel = PlayerInfo.Info.GetPlayer().playerLevel - mulNum * 10;
        // With at least one more block to go, this block fills to its end rather than to the
        // current level's offset.
        if (nextMulNum - mulNum > 1)
        {
            curLevel = 10;
        }
        // There are three starting cases, chosen by which slider holds mid. Each sets earlier
        // sliders full, the holding slider partly and later ones empty, then queues targets from
        // that slider up to the one holding curLevel. Example: lastLevel 12 and playerLevel 16
        // give mid 2 and curLevel 6, so slider1 starts at 0.5 and the queue is slider1 to 1, then
        // slider2 to (6 - 4) / 3.
        if (mid >= 0 && mid <= lv1)
        {
            slider1.GetComponent<Image>().fillAmount = mid / lv1;
            slider2.GetComponent<Image>().fillAmount = 0;
            slider3.GetComponent<Image>().fillAmount = 0;
            if (curLevel <= lv1)
            {
                sliderList.Add(slider1);
                values.Add(curLevel / lv1);
            }
            else if (curLevel > lv1 && curLevel < (lv1 + lv2))
            {
                sliderList.Add(slider1);
                sliderList.Add(slider2);
                values.Add(1);
                values.Add((curLevel - lv1) / lv2);
            }
            else
            {
                sliderList.Add(slider1);
                sliderList.Add(slider2);
                sliderList.Add(slider3);
                values.Add(1);
                values.Add(1);
                values.Add((curLevel - lv1 - lv2) / lv3);
            }
        }
        else if (mid > lv1 && mid < (lv1 + lv2))
        {
            slider1.GetComponent<Image>().fillAmount = 1;
            slider2.GetComponent<Image>().fillAmount = (mid - lv1) / lv2;
            slider3.GetComponent<Image>().fillAmount = 0;

            if (curLevel > lv1 && curLevel < (lv1 + lv2))
            {
                sliderList.Add(slider2);
                values.Add((curLevel - lv1) / lv2);
            }
            else
            {
                sliderList.Add(slider2);
                sliderList.Add(slider3);
                values.Add(1);
                values.Add((curLevel - lv1 - lv2) / lv3);
            }
        }
        else
        {
            slider1.GetComponent<Image>().fillAmount = 1;
            slider2.GetComponent<Image>().fillAmount = 1;
            slider3.GetComponent<Image>().fillAmount = (mid - lv1 - lv2) / lv3;
            sliderList.Add(slider3);
            values.Add((curLevel - lv1 - lv2) / lv3);
        }

        Transform reward = transform.Find("bg/sliderbg/reward");
        for (int i = 0; i < reward.childCount; i++)
        {
            int n = i + 1;
            // Reward for level mulNum * 10 + n; levels up to mid show a check sprite with no
            // count, and later levels show the prop's image and count.
            PlayerBase playerbase = PlayerBaseManager.getInstance().GetPlayerBaseById(mulNum * 10 + n);
            Prop prop = PropManager.getInstance().GetPropById(playerbase.PlayerPropId);

            Transform pic = reward.GetChild(i);
            Transform count = pic.Find("value");
            Sprite sprite = null;
            if (mid >= n)
            {
                sprite = Resources.Load<Sprite>("Textures/UI/UpLevelUI/gou");
                count.GetComponent<Text>().text = string.Empty;
            }
            else
            {
                sprite = Resources.Load<Sprite>("Textures/Prop/" + prop.PropImageName);
                count.GetComponent<Text>().text = playerbase.PlayerPropCount.ToString();
            }
            pic.GetComponent<Image>().sprite = sprite;

            Transform lv = pic.Find("lv");
            lv.GetComponent<Text>().text = (mulNum * 10 + n).ToString();

        }

        StartCoroutine(SliderMove(sliderList));
    }

    void SliderAction(Transform slider, float value)
    { 
        Animation animation = slider.GetComponent<Animation>();
        Image img = slider.GetComponent<Image>();

        // Builds a legacy clip that ramps the image's fillAmount linearly from 0.66 to 1.0 over
        // 0.25 seconds, and plays it once on the slider's Animation component.
        AnimationClip clip = new AnimationClip();
        clip.legacy = true;
        AnimationCurve curve = AnimationCurve.Linear(0.0f, 0.66f, 0.25f, 1.0f);
        clip.SetCurve(string.Empty, typeof(Image), "fillAmount", curve);
        animation.wrapMode = WrapMode.Once;
        animation.AddClip(clip, "action");
        animation.Play("action");
    }

    IEnumerator SliderMove(List<Transform> sliders)
    {
        // Empty queue: if the target is still more than one block ahead, the code moves to the
        // next block's first level and UpdateData queues it and starts a new coroutine. Example:
        // lastLevel 8 and playerLevel 23 run blocks 0 and 1 to their end, then block 2 to 0.75 on
        // slider1.
        if (sliders.Count <= 0)
        {
            if (nextMulNum - mulNum > 1)
            {
                mulNum++;
                lastLevel = mulNum * 10;
                UpdateData();
            }
            // Reached in both branches, so the confirm image is enabled even right after a new
            // block has been queued.
            Transform button = transform.Find("bg/sure");
            button.GetComponent<Image>().enabled = true;
            yield break;
        }
        while (true)
        {
            // Advances 0.01 per step with a 0.01-second wait, so a full slider takes about 100
            // steps, and the target can be passed by up to one step.
            sliders[0].GetComponent<Image>().fillAmount += 0.01f;
            // The shown level is rebuilt from all three fills weighted by their level counts:
            // fills of 1, 0.5 and 0 give floor(4 + 1.5) = 5 within the block.
            float value = (slider1.GetComponent<Image>().fillAmount / 1) * lv1;
            value += (slider2.GetComponent<Image>().fillAmount / 1) * lv2;
            value += (slider3.GetComponent<Image>().fillAmount / 1) * lv3;
            value = mulNum * 10 + Mathf.FloorToInt(value);
            level.text = value.ToString();
            levelName.text = value.ToString();
            yield return new WaitForSeconds(0.01f);
            if (sliders[0].GetComponent<Image>().fillAmount >= values[0])
            {
                // sliders is the same list as sliderList, so removing here also shrinks the queue
                // that the next coroutine reads.
                sliders.RemoveAt(0);
                values.RemoveAt(0);
                StartCoroutine(SliderMove(sliderList));
                break;
            }
        }
    }

    void SureCallBack()
    {
        SoundController.controller.ButSoundPlay();
        // Rewards are granted only when the level changed; playerLastLevel is moved up in Close,
        // after the popup is dismissed.
        if (PlayerInfo.Info.GetPlayer().playerLastLevel != PlayerInfo.Info.GetPlayer().playerLevel)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            // Sums counts per prop id across every gained level; for example, three levels each
            // giving 2 of prop 5 yield {5: 6}.
            for (int i = PlayerInfo.Info.GetPlayer().playerLastLevel + 1; i <= PlayerInfo.Info.GetPlayer().playerLevel; i++)
            {
                PlayerBase playerbase = PlayerBaseManager.getInstance().GetPlayerBaseById(i);
                if (dict.ContainsKey(playerbase.PlayerPropId))
                {
                    dict[playerbase.PlayerPropId] += playerbase.PlayerPropCount;
                }
                else
                {
                    dict[playerbase.PlayerPropId] = playerbase.PlayerPropCount;
                }

            }
            GameObject pop = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
            GameObject box = Instantiate(pop);
            // Parented beside this panel and stretched to fill that parent by zero offsets, zero
            // position and unit scale.
            box.transform.SetParent(transform.parent);
            RectTransform boxRec = box.GetComponent<RectTransform>();
            boxRec.offsetMax = Vector2.zero;
            boxRec.offsetMin = Vector2.zero;
            box.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            box.transform.localScale = Vector3.one;
            box.GetComponent<UIRewardBox>().Init(3, dict, Close);
            UmengManager.getInstance().SetUserLevel(PlayerInfo.Info.GetPlayer().playerLastLevel, PlayerInfo.Info.GetPlayer().playerLevel);
        }
        else
        {
            UICanvasSpawner.spawn.CreateUIobj("MainUI", 1);
        }
    }
    void Close()
    {
        PlayerInfo.Info.GetPlayer().playerLastLevel = PlayerInfo.Info.GetPlayer().playerLevel;
        PlayerInfo.Info.RecordPlayerData();
        UICanvasSpawner.spawn.CreateUIobj("MainUI", 1);
    }
}
