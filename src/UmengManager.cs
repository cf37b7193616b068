/*
 * A Unity component that reports gameplay, shop, task and payment events to the Umeng analytics
 * SDK on Android. Awake makes one instance survive scene loads. Start initialises a Java-side
 * wrapper with the current activity and a channel taken from SdkManager, then starts the analytics
 * session two seconds later. Each public reporter returns at once when the umeng flag is false.
 * Int overloads convert to a string and delegate to the string overload, which builds a prefixed
 * name and sends one event. AddLevelDegNew keeps its progress in pointDeg, which SetPointDeg
 * resets, so a level's calls should follow a SetPointDeg call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UmengManager : MonoBehaviour
{

    private static UmengManager instance = null;
    /// <summary>
    /// Returns the cached instance, or searches the scene when none is cached; the result is still
    /// null if no UmengManager exists.
    /// </summary>
    public static UmengManager getInstance()
    {

        if (instance == null)
        {

            instance = FindObjectOfType(typeof(UmengManager)) as UmengManager;

        }
        return instance;
    }

    /// <summary>
    /// Next progress threshold in percent for AddLevelDegNew: 0 means no segment has started yet,
    /// after that it steps 10, 20 … 100.
    /// </summary>
    int pointDeg;
    public bool umeng = true;

    void Awake()
    {
        instance = null;
        // The static reference is overwritten, so a later-awakened UmengManager replaces an
        // earlier one as the shared instance.
        instance = GetComponent<UmengManager>();
        DontDestroyOnLoad(this.transform.gameObject);
        umeng = true;
    }

    // Use this for initialization
    void Start()
    {
        if (umeng)
        {

            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject umengJava = new AndroidJavaObject("com.umeng.thlcs.UmengJava");
            // SdkManager's instance must already be available here, since its channel is read
            // during Start.
            umengJava.Call("Init", activity, SdkManager.getInstance().GetChannel());

            StartCoroutine(StartUmeng());

        }
    }

    IEnumerator StartUmeng()
    {
        // Reporting calls made in the first two seconds reach the SDK before Analytics.Start has
        // run.
        yield return new WaitForSeconds(2f);
        Umeng.Analytics.Start();
        Umeng.Analytics.SetLogEnabled(false);
    }

    public void AddLevelCount(int count)
    {
        if (!umeng)
        {
            return;
        }

        AddLevelCount(count.ToString());
    }

    public void AddLevelCount(string count)
    {
        if (!umeng)
        {
            return;
        }

        string name = "level" + count;
        Umeng.Analytics.Event("Umeng_Level", name);
    }

    public void AddLevelCar(int point, int id)
    {
        if (!umeng)
        {
            return;
        }

        // Point 3 and id 5 give the event name "car3_5".
        AddLevelCar(point + "_" + id);
    }

    public void AddLevelCar(string id)
    {
        if (!umeng)
        {
            return;
        }

        string name = "car" + id;
        Umeng.Analytics.Event("Umeng_LevelCar", name);
    }

    public void AddLevelDeg(int value, int maxValue, int point)
    {
        if (!umeng)
        {
            return;
        }

        // Float division, so a zero maxValue yields Infinity, which reports "100", or NaN when
        // value is also 0, which matches no bucket and reports "10".
        float deg = value * 1f / maxValue * 100f;
        // Buckets round down to tens: 75 % reports "70" and 100 % or more reports "100". Anything
        // under 20 % matches no branch, leaves index at 0 and reports "10".
        int[] nums = new int[10] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
        int index = 0;
        for (int i = 0; i < nums.Length; i++)
        {
            if (i == 0)
            {
                if (deg < nums[i])
                {
                    index = i;
                    break;
                }
            }
            else if (i == nums.Length - 1)
            {
                if (deg >= nums[i])
                {
                    index = i;
                    break;
                }
            }
            else
            {
                if (deg >= nums[i] && deg < nums[i + 1])
                {
                    index = i;
                    break;
                }
            }
        }
        AddLevelDeg(nums[index].ToString(), point);
    }

    public void AddLevelDeg(string deg, int point)
    {
        if (!umeng)
        {
            return;
        }

        // Point 3 with deg "70" gives "deg_3_70".
        string name = "deg_" + point + "_" + deg;
        Umeng.Analytics.Event("Umeng_LevelDeg", name);
    }

    public void AddShopCount(int type)
    {
        if (!umeng)
        {
            return;
        }

        AddShopCount(type.ToString());
    }

    public void AddShopCount(string type)
    {
        if (!umeng)
        {
            return;
        }

        string name = "shop" + type;
        Umeng.Analytics.Event("Umeng_ShopCount", name);
    }

    public void AddShopBuyCount(int shopId)
    {
        if (!umeng)
        {
            return;
        }

        AddShopBuyCount(shopId.ToString());
    }


    public void AddShopBuyCount(string shopId)
    {
        if (!umeng)
        {
            return;
        }

        string name = "shopId" + shopId;
        Umeng.Analytics.Event("Umeng_ShopBuyCount", name);
    }


    public void AddTaskIm(int imId)
    {
        if (!umeng)
        {
            return;
        }

        AddTaskIm(imId.ToString());
    }

    public void AddTaskIm(string imId)
    {
        if (!umeng)
        {
            return;
        }

        string name = "im" + imId;
        Umeng.Analytics.Event("Umeng_TaskIm", name);
    }

    public void AddTaskOm(int omId)
    {
        if (!umeng)
        {
            return;
        }

        AddTaskOm(omId.ToString());
    }

    public void AddTaskOm(string omId)
    {
        if (!umeng)
        {
            return;
        }

        string name = "om" + omId;
        Umeng.Analytics.Event("Umeng_TaskOm", name);
    }

    public void AddWarProp(int propId)
    {
        if (!umeng)
        {
            return;
        }

        AddWarProp(propId.ToString());
    }

    public void AddWarProp(string propId)
    {
        if (!umeng)
        {
            return;
        }

        string name = "prop" + propId;
        Umeng.Analytics.Event("Umeng_WarProp", name);
    }

    public void StartLevel(int level)
    {
        if (!umeng)
        {
            return;
        }

        StartLevel(level.ToString());
    }

    public void StartLevel(string level)
    {
        if (!umeng)
        {
            return;
        }

        Umeng.GA.StartLevel(level);
    }

    public void FinishLevel(int level)
    {
        if (!umeng)
        {
            return;
        }

        FinishLevel(level.ToString());
    }

    public void FinishLevel(string level)
    {
        if (!umeng)
        {
            return;
        }

        Umeng.GA.FinishLevel(level);
    }

    public void FailLevel(int level)
    {
        if (!umeng)
        {
            return;
        }

        FailLevel(level.ToString());
    }

    public void FailLevel(string level)
    {
        if (!umeng)
        {
            return;
        }

        Umeng.GA.FailLevel(level);
    }

    public void SetUserLevel(int lastlevel, int level)
    {
        if (!umeng)
        {
            return;
        }

        // Reports every level crossed: lastlevel 2 and level 5 send 3, 4 and 5; nothing is sent
        // when level is not above lastlevel.
        for (int i = lastlevel + 1; i <= level; i++)
        {
            Umeng.GA.SetUserLevel(i);
        }
    }

    public void SetPointDeg()
    {
        if (!umeng)
        {
            return;
        }

        pointDeg = 0;
    }

    public void AddLevelDegNew(float value, float maxValue, int point)
    {
        if (!umeng)
        {
            return;
        }

        // The first call after SetPointDeg opens segment "point_10" without looking at value.
        if (pointDeg == 0)
        {
            StartLevel(point + "_" + 10);
            pointDeg = 10;
        }
        else
        {
            // Only one threshold advances per call: jumping from 5 % to 50 % finishes "3_10" and
            // starts "3_20", leaving the rest for later calls.
            if (value / maxValue * 100f >= pointDeg)
            {
                string str = point + "_" + pointDeg;
                FinishLevel(str);
                // At 100 no new segment starts, and pointDeg stays 100, so each further call at
                // 100 % or more finishes "point_100" again.
                if (pointDeg < 100)
                {
                    pointDeg += 10;
                    str = point + "_" + pointDeg;
                    StartLevel(str);
                }
            }
        }
    }

    public void Pay(double cash)
    {
        if (!umeng)
        {
            return;
        }

        // Only the amount varies; the other two arguments are fixed for every payment.
        Umeng.GA.Pay(cash, 2, 0);
    }

    void OnApplicationPause(bool isPause)
    {
        if (!umeng)
        {
            return;
        }

        // Pause and resume are forwarded so the SDK can track session time.
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit()
    {
        if (!umeng)
        {
            return;
        }

        Umeng.Analytics.onKillProcess();
    }
}
