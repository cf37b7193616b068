/*
 * Bridges to an Android Java object for login, payment and game exit, and persists across scenes.
 * When bSDK is true, Start creates the Java object and logs in with the current activity, and the
 * pay and exit requests go to Java. When bSDK is false, no Java call is made and each callback is
 * invoked at once with local values. PlaySuccess and GameExitFormJava invoke the callbacks stored
 * by the latest request.
 */
using UnityEngine;

public class SdkManager : MonoBehaviour
{

    private static SdkManager instance = null;

    public string version;

    public string channel;

    public string package;

    AndroidJavaObject jo;

    System.Action<string> playFunc;
    System.Action<int> exit;

    public bool bSDK = true;

    public static SdkManager getInstance()
    {
        if (instance == null)
        {
            // Falls back to a scene search when getInstance is called before this component's
            // Awake.
            instance = FindObjectOfType(typeof(SdkManager)) as SdkManager;
        }
        return instance;
    }

    void Awake()
    {
        // Each Awake overwrites the static reference, so a later SdkManager replaces the earlier
        // one.
        instance = null;
        instance = GetComponent<SdkManager>();
        DontDestroyOnLoad(transform.gameObject);
    }

    void Start()
    {
        if (bSDK)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo1 = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo = new AndroidJavaObject("com.obsabex.thlcs.GamePlay");
            // jo is set only here and only when bSDK is true; pay and exit requests rely on it.
            jo.Call("LogIn", jo1);
        }

    }

    /// <summary>
    /// 获取渠道版本
    /// </summary>
    /// <returns>The version.</returns>
    public string GetVersion()
    {
        return version;
    }

    /// <summary>
    /// 获取渠道
    /// </summary>
    /// <returns>The channel.</returns>
    public string GetChannel()
    {
        return channel;
    }

    /// <summary>
    /// 开启登录。
    /// </summary>
    public void LogIn()
    {
    }


    /// <summary>
    /// 向Java发起支付请求
    /// </summary>
    /// <param name="shop">Shop.</param>
    public void PlayToJava(Shop shop, System.Action<string> func)
    {
        // JsonUtility serialises only the fields it supports, so other members of Shop are not
        // sent.
        string shopStr = JsonUtility.ToJson(shop);
        PlayToJava(shopStr, func);
    }
    public void PlayToJava(string shopStr, System.Action<string> func)
    {
        // Only one payment callback is kept; a new request replaces the previous one.
        playFunc = func;
        if (bSDK)
        {
            jo.Call("pay", shopStr);
        }
        else
        {
            // Without the SDK the callback receives the same JSON string at once, as if the
            // payment succeeded.
            playFunc(shopStr);
        }
    }
    /// <summary>
    /// 支付成功。
    /// </summary>
    /// <param name="shopStr">Shop string.</param>
    public void PlaySuccess(string shopStr)
    {
        // PlayToJava must have stored a callback first, otherwise playFunc is null and this
        // throws.
        playFunc(shopStr);
    }

    /// <summary>
    /// 支付失败。
    /// </summary>
    /// <param name="shopStr">Shop string.</param>
    public void PlayFail(string shopStr)
    {
    }

    public void GameExitToJava(System.Action<int> func)
    {
        exit = func;
        if (bSDK)
        {
            jo.Call("GameExit");
        }
        else
        {
            // Without the SDK, the exit callback gets 1 directly.
            exit(1);
        }
    }

    public void GameExitFormJava(string type)
    {
        // type must be an integer string, otherwise int.Parse throws FormatException; exit must
        // already be set by GameExitToJava.
        exit(int.Parse(type));
    }
}
