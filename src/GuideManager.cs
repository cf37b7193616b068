/*
 * Runs a step-by-step tutorial overlay. Init loads the player's current guide steps (Mask
 * records), builds a full-screen overlay under the scene Canvas, and then calls Next, which plays
 * the steps one at a time. A step shows either a dialog (NextUI "1") or a speaker panel. It then
 * waits for a tap on the overlay, or lifts a named Canvas button above the overlay until that
 * button is clicked. Each finished step calls Next again, sometimes after opening another UI or a
 * reward box. After the last step, the guide id is advanced and the overlay is moved away.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
public class GuideManager : MonoBehaviour {

    /// <summary>
    /// Cached singleton, set in Awake or found lazily by getInstance.
    /// </summary>
    private static GuideManager instance = null;
    private Transform maskTra;

    private Transform bg;
    private Transform leftTra, rightTra, nowTra;


    private Transform canvasTra;

    /// <summary>
    /// Index of the next step in maskList. Next reads it, then increments it, and resets it to 0
    /// after the last step.
    /// </summary>
    private int nowIndex = 0;

    private List<Mask> maskList;

    private Animation bgAnim;

    /// <summary>
    /// Far-off position used to hide the overlay without deactivating it; Next moves the overlay
    /// back to zero.
    /// </summary>
    private Vector3 actVec3 = new Vector3(-10000, -10000, 0);

    // The listener the highlighted button was given; CancelHighLight removes it after its click.
    private UnityAction highLightCall;

    /// <summary>
    /// 获取单例
    /// </summary>
    /// <returns></returns>
    public static GuideManager getInstance()
    {
        // Lazily finds a scene instance when Awake has not set one; the result stays null if none
        // exists.
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(GuideManager)) as GuideManager;
        }
        return instance;
    }

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    void Awake()
    {
        instance = null;
        instance = this.GetComponent<GuideManager>();
        // Keeps the manager alive across scene loads, so nowIndex and the cached transforms
        // persist.
        DontDestroyOnLoad(this.transform.gameObject);

    }

    /// <summary>
    /// Must run before Next, which relies on maskList and on the overlay built here. An empty step
    /// list returns before anything is created.
    /// </summary>
    public void Init()
    {
        int id = PlayerInfo.Info.GetPlayer().playerMakeGuide;
        maskList = MaskManager.getInstance().GetMaskListByType(id);
        if (maskList.Count <= 0)
        {
            Debug.Log("no");
            return;
        }
        FindCanvas();
        CreateMakeGuide();

        Next();
    }

    private void FindCanvas()
    {
        if (canvasTra == null)
        {
            canvasTra = GameObject.Find("Canvas").transform;
        }
    }

    private void CreateMakeGuide()
    {
        if (maskTra == null)
        {
            // The overlay is built only once; later calls only recentre it. Zero offsets stretch
            // it over the whole Canvas.
            GameObject prefab = Resources.Load("Prefabs/UI/MakeUI", typeof(GameObject)) as GameObject;
            maskTra = Instantiate(prefab).transform;
            maskTra.SetParent(canvasTra, true);
            RectTransform rt = maskTra.GetComponent<RectTransform>();
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;
            rt.anchoredPosition3D = Vector3.zero;
            maskTra.transform.localScale = Vector3.one;
            bg = maskTra.Find("bg");
            bgAnim = bg.GetComponent<Animation>();
            leftTra = maskTra.Find("bg/left");
            rightTra = maskTra.Find("bg/right");
            // Speaker panels alternate, because CancelMaskLight swaps nowTra between left and
            // right after each tap-through step.
            nowTra = leftTra;

        }
        else
        {
            RectTransform rt = maskTra.GetComponent<RectTransform>();
            rt.anchoredPosition3D = Vector3.zero;
        }

    }

    /// <summary>
    /// Find the specified name.
    /// </summary>
    /// <param name="name">Name.</param>
    public GameObject Find(string name)
    {
        FindCanvas();
        // name is a path relative to the Canvas, such as "a/b". A miss returns null, which the
        // polling loops rely on.
        Transform tempTra = canvasTra.Find(name);
        if (tempTra == null)
        {
            return null;
        }
        return tempTra.gameObject;

    }

    public void Next()
    {
        // Brings the overlay back on screen, undoing any move away made for a reward step.
        maskTra.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        if (nowIndex < maskList.Count)
        {
            Mask hl = maskList[nowIndex];
            if (hl.NextUI != null && hl.NextUI.Equals("1")) { //对话
                StartCoroutine(ShowTip(hl));
            }
            else {
                ShowHighLight(maskList[nowIndex]);
            }
            // Incremented right after the step starts, so the step's later callback into Next
            // picks up the following entry.
            nowIndex++;
        }
        else {
            nowIndex = 0;
            // All steps are done: the player's guide id is advanced and the overlay is hidden.
            PlayerInfo.Info.AddMaskGuideId();
            maskTra.GetComponent<RectTransform>().anchoredPosition3D = actVec3;
        }
    }

    /// <summary>
    /// 对话界面
    /// </summary>
    private IEnumerator ShowTip(Mask mask)
    {
        nowTra.gameObject.SetActive(false);
        bg.Find("mid").gameObject.SetActive(true);
        Transform re = bg.Find("mid/value");
        re.GetComponent<Text>().text = mask.Desc;

        // With no button path, the dialog is dismissed by tapping the overlay background.
        if (mask.ButPath == null || mask.ButPath.Equals("0"))
        { //点击屏幕继位
            StartCoroutine(DelayClickBg(bg, mask));
        }
        else
        {//当前对话按钮
            GameObject go = null;
            // Polls every 0.3 s until the button exists under the Canvas, and keeps waiting if the
            // path never appears.
            while (go == null)
            {//找对象
                yield return new WaitForSeconds(0.3f);
                Debug.Log("wait");
                go = Find(mask.ButPath);
            }
            if (mask.Desc.Equals("0"))
            {//右边没文字
                nowTra.gameObject.SetActive(false);
            }
            else {
                nowTra.gameObject.SetActive(true);
                if (nowTra == leftTra)
                {
                    bgAnim.Play("uimake_left");
                }
                else {
                    bgAnim.Play("uimake_right");
                }
            }
            maskTra.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            maskTra.SetAsLastSibling();
            // An override-sorting Canvas at order 15 draws the button above the overlay, and the
            // GraphicRaycaster lets the button receive clicks.
            go.AddComponent<Canvas>().overrideSorting = true;
            go.GetComponent<Canvas>().sortingOrder = 15;
            go.AddComponent<GraphicRaycaster>();
            go.GetComponent<Button>().onClick.RemoveListener(delegate()
            {
                CancelHighLight(go);
            });
            highLightCall = delegate()
            {
                CancelHighLight(go);
            };
            // Storing the delegate lets CancelHighLight remove this listener after the click.
            go.GetComponent<Button>().onClick.AddListener(highLightCall);

        }

    }

    private void ShowHighLight(Mask mask, bool checkIsClone = true)
    {
        StartCoroutine(FindUI(mask));

    }


    /// <summary>
    /// 高亮对话取消
    /// </summary>
    /// <param name="go">Go.</param>
    private void CancelHighLight(GameObject go)
    {
        // GraphicRaycaster requires a Canvas on the same object, so it is destroyed before the
        // Canvas.
        Destroy(go.GetComponent<GraphicRaycaster>());
        Destroy(go.GetComponent<Canvas>());
        go.GetComponent<Button>().onClick.RemoveListener(highLightCall);//移除按钮
        Next();
    }


    /// <summary>
    /// 遮罩取消
    /// </summary>
    /// <param name="mask">Mask.</param>
    private void CancelMaskLight(Transform go, Mask mask)
    {

        // Clears the tap listener so the background does not advance the guide again until
        // DelayClickBg re-arms it.
        go.GetComponent<Button>().onClick.RemoveAllListeners();

        bg.Find("mid").gameObject.SetActive(false);
        nowTra.gameObject.SetActive(false);
        if (nowTra == leftTra)
        {
            nowTra = rightTra;
        }
        else {
            nowTra = leftTra;
        }
        // NextUI values "0" and "1" are markers for no UI and for a dialog; any other value names
        // a UI to open.
        if (mask.NextUI != null && !mask.NextUI.Equals("0") && !mask.NextUI.Equals("1")) {
            UICanvasSpawner.spawn.CreateUIobj(mask.NextUI,1);
        }


        if (mask.Reward != null && !mask.Reward.Equals("0"))
        {
            // Hides the overlay while the reward box is open. Next is handed to the box instead of
            // being called here.
            maskTra.GetComponent<RectTransform>().anchoredPosition3D = actVec3;
            UnityAction next = new UnityAction(Next);
            InstanRewardBox(3, mask.Reward, next);
        }
        else {
            Next();
        }
    }


    private void InstanRewardBox(int type, string rewards, UnityAction next) {

        Dictionary<int, int> dicReward = new Dictionary<int, int>();
        // rewards holds "id:count" pairs joined by ';'. For example, "1001:5;1002:3" gives
        // {1001:5, 1002:3}. A repeated id keeps its last count, and a pair without ':' or with a
        // non-number throws.
        string[] ress = rewards.Split(';');
        for (int i=0;i<ress.Length;i++) {
            string[] reList = ress[i].Split(':');
            dicReward[int.Parse(reList[0])] = int.Parse(reList[1]);
        }

        GameObject prefab = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
        GameObject box = GameObject.Instantiate(prefab);
        box.transform.SetParent(canvasTra);
        RectTransform rect = box.GetComponent<RectTransform>();
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        box.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        box.GetComponent<RectTransform>().localScale = Vector3.one;
        box.GetComponent<UIRewardBox>().Init(type, dicReward,next);


    }

    /// <summary>
    /// 查找UI，同时设置对象文字
    /// </summary>
    private IEnumerator FindUI(Mask mask)
    {

        // Hides both speaker panels and the dialog first, so the previous step's text does not
        // linger while this step waits.
        bg.Find("mid").gameObject.SetActive(false);
        nowTra.gameObject.SetActive(false);

        // Tap-through step: after 0.3 s the speaker panel is shown with its slide-in animation,
        // then DelayClickBg arms the background tap.
        if (mask.ButPath == null || mask.ButPath.Equals("0"))
        {
            yield return new WaitForSeconds(0.3f);
            if (!nowTra.gameObject.activeSelf) {
                nowTra.gameObject.SetActive(true);
                if (nowTra == leftTra)
                {
                    bgAnim.Play("uimake_left");
                }
                else {
                    bgAnim.Play("uimake_right");
                }
            }

            StartCoroutine(DelayClickBg(bg, mask));
        }
        else
        {
            GameObject go = null;
            while (go == null)
            {
                yield return new WaitForSeconds(0.3f);
                Debug.Log("wait");
                go = Find(mask.ButPath);
            }

            AnimationState slideState=null;
            if (mask.Desc.Equals("0"))
            {
                nowTra.gameObject.SetActive(false);
            }
            else {
                nowTra.gameObject.SetActive(true);
                if (nowTra == leftTra)
                {
                    bgAnim.Play("uimake_left");
                    slideState = bgAnim["uimake_left"];
                }
                else {
                    bgAnim.Play("uimake_right");
                    slideState = bgAnim["uimake_right"];
                }
            }
            maskTra.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            maskTra.SetAsLastSibling();
            // The lift is delayed by the slide animation's length, or 0 when no panel is shown.
            // This way the button becomes clickable only after the panel has slid in.
            float t = 0;
            if (slideState != null) {
                t = slideState.length;
            }

            StartCoroutine(DelaySibling(go, t));

        }
        // Runs after either branch; in the button branch, that is only once polling has found the
        // button.
        Transform value = nowTra.Find("speak/value");   
        value.GetComponent<Text>().text = mask.Desc;

        Image role = nowTra.Find("role").GetComponent<Image>();
        // Icon "0" keeps the panel's current sprite; any other value loads a sprite of that name
        // from Resources.
        role.SetNativeSize();
        if (!mask.Icon.Equals("0"))
        {
            Sprite sp = Resources.Load<Sprite>("Textures/UI/Point/" + mask.Icon);
            role.sprite = sp;
            role.SetNativeSize();
        }
    }

    /// <summary>
    /// Lifts the button above the overlay after t seconds and registers highLightCall; a click on
    /// the button ends the step.
    /// </summary>
    private IEnumerator DelaySibling(GameObject go, float t)
    {
        yield return new WaitForSeconds(t);
        go.AddComponent<Canvas>().overrideSorting = true;
        go.GetComponent<Canvas>().sortingOrder = 15;

        go.AddComponent<GraphicRaycaster>();
        go.GetComponent<Button>().onClick.RemoveListener(delegate()
        {//移除按钮
            CancelHighLight(go);
        });
        highLightCall = delegate()
        {//注册
            CancelHighLight(go);
        };
        go.GetComponent<Button>().onClick.AddListener(highLightCall);
    }

    /// <summary>
    /// 延迟激活遮罩点击
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayClickBg(Transform bg, Mask mask)
    {
        // Taps during the first 0.5 s are ignored because no listener is armed yet. Old listeners
        // are cleared before the new one is added.
        yield return new WaitForSeconds(0.5f);
        bg.GetComponent<Button>().onClick.RemoveAllListeners();
        bg.GetComponent<Button>().onClick.AddListener(delegate()
        {
            CancelMaskLight(bg, mask);
        });
    }

}
