/*
 * Builds a shop panel whose layout depends on the type passed to Init: type 1 shows a scrolling
 * list, and type 2 or any other value shows a two-slot panel. Each slot is bound to a Shop record
 * fetched by a fixed id and shows either a ￥ price or a diamond price, and both the slot and its
 * button send clicks to NormalBuy. NormalBuy blocks ￥-priced items by flashing an image, checks
 * the diamond balance, then dispatches by ShopType to a fixed reward list, a random pick (FuqiBuy)
 * or a playerMaxPhy change (PhyBuy), each ending in a reward box. PlayFromJava runs the same
 * dispatch for a JSON-encoded Shop and reports a payment. Two scroll-view slots run one-second
 * countdowns whose start times persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIShop : UIBase
{

    GameObject ScrollView;
    GameObject shopprop;
    GameObject shopphy;
    Image noPay;

    /// <summary>
    /// Caches the three mutually exclusive content panels and the image that NoPay flashes; Init
    /// and the Create methods rely on these being set first.
    /// </summary>
    void Awake()
    {
        ScrollView = transform.Find("Mid/ScrollView").gameObject;
        shopprop = transform.Find("Mid/shopprop").gameObject;
        shopphy = transform.Find("Mid/shopphy").gameObject;

        noPay = transform.Find("nopay").GetComponent<Image>();
    }

    /// <summary>
    /// Countdown length, in the same units as Utils.ConvertDayTimeLong; the ItemTime methods
    /// subtract one per one-second tick, so each tick counts as one unit.
    /// </summary>
    long t_day = 259200L;

    /// <summary>
    /// The Bot button's listeners are cleared before adding SureCallBack so that calling Init again
    /// on the same object does not stack duplicate handlers.
    /// </summary>
    public override void Init(int type = 1)
    {
        base.Init(type);

        Transform bot = transform.Find("Bot");
        bot.GetComponent<Button>().onClick.RemoveAllListeners();
        bot.GetComponent<Button>().onClick.AddListener(SureCallBack);

        // Exactly one panel builder runs; any type other than 1 or 2 falls through to the shopphy
        // panel.
        if (type == 1)
        {
            CreateScrollView();
        }
        else if (type == 2)
        {
            CreateShopprop();
        }
        else
        {
            CreateShopphy();
        }

        UmengManager.getInstance().AddShopCount(type);
    }

    /// <summary>
    /// Activates the scroll view and hides the other two panels before filling its slots, so only
    /// one layout is visible.
    /// </summary>
    void CreateScrollView()
    {

        ScrollView.SetActive(true);
        shopprop.SetActive(false);
        shopphy.SetActive(false);

        CreateO();
        CreateS();
    }

    void CreateShopprop()
    {
        ScrollView.SetActive(false);
        shopprop.SetActive(true);
        shopphy.SetActive(false);

        Transform item1 = shopprop.transform.Find("item1");
        Shop shop1 = ShopManager.getInstance().GetShopById(11);
        CreateItem(item1, shop1);

        Transform item2 = shopprop.transform.Find("item2");
        Shop shop2 = ShopManager.getInstance().GetShopById(2);
        CreateItem(item2, shop2);
    }

    void CreateShopphy()
    {
        ScrollView.SetActive(false);
        shopprop.SetActive(false);
        shopphy.SetActive(true);

        Transform item1 = shopphy.transform.Find("item1");
        Shop shop1 = ShopManager.getInstance().GetShopById(12);
        CreateItem(item1, shop1);

        Transform item2 = shopphy.transform.Find("item2");
        Shop shop2 = ShopManager.getInstance().GetShopById(10);
        CreateItem(item2, shop2);
    }

    /// <summary>
    /// Fixed slot-to-id mapping: item1→1, item2→2, item5→9, item6→10. Item1 and Item5 additionally
    /// start their countdowns.
    /// </summary>
    void CreateO()
    {
        Transform item1 = transform.Find("Mid/ScrollView/Viewport/Content/item1");
        Shop shop1 = ShopManager.getInstance().GetShopById(1);
        Item1(item1);
        CreateItem(item1, shop1);

        Transform item2 = transform.Find("Mid/ScrollView/Viewport/Content/item2");
        Shop shop2 = ShopManager.getInstance().GetShopById(2);
        CreateItem(item2, shop2);

        Transform item5 = transform.Find("Mid/ScrollView/Viewport/Content/item5");
        Shop shop5 = ShopManager.getInstance().GetShopById(9);
        CreateItem(item5, shop5);
        Item5(item5);

        Transform item6 = transform.Find("Mid/ScrollView/Viewport/Content/item6");
        Shop shop6 = ShopManager.getInstance().GetShopById(10);
        CreateItem(item6, shop6);
    }

    long diff_t;
    Text itemTime;

    /// <summary>
    /// Works out how long until the item1 timer expires and starts a per-second tick. The start
    /// time is read from PlayerPrefs key shopitem1; if it is missing, now is stored as the start.
    /// Example: a stored start of now−100 gives last_day = now−100+t_day and diff_t = t_day−100. If
    /// start+t_day is already at or before now, the timer restarts with diff_t = t_day and now is
    /// saved as the new start.
    /// </summary>
    void Item1(Transform item)
    {
        long now = Utils.ConvertDayTimeLong();

        string last = PlayerPrefs.GetString("shopitem1");
        long last_day = 0L;
        if (last.Length <= 0)
        {
            last = now.ToString(); //初始上次记录时间为0时，则认为第一次购买，重置记录时间到现在
            PlayerPrefs.SetString("shopitem1", last); //记录一次购买时间

            last_day = now;
        }
        else
        {
            // long.Parse throws if the stored string is not a number.
            last_day = long.Parse(last); //如果购买记录不为空，直接取出购买时间
        }

        last_day = last_day + t_day;
        if (last_day <= now)
        {
            last_day = now + t_day;
            PlayerPrefs.SetString("shopitem1", now.ToString());
        }

        diff_t = last_day - now;

        itemTime = item.Find("child/time").GetComponent<Text>();

        // Cancelling first keeps a repeated Init from running two ItemTime1 tickers that would
        // each decrement diff_t.
        CancelInvoke("ItemTime1");
        InvokeRepeating("ItemTime1", 0f, 1f);
    }

    long diff_t5;
    Text itemTime5;

    /// <summary>
    /// Same countdown logic as Item1, but on key shopitem5, with diff_t5 and itemTime5 driven by
    /// ItemTime5.
    /// </summary>
    void Item5(Transform item)
    {
        long now = Utils.ConvertDayTimeLong();

        string last = PlayerPrefs.GetString("shopitem5");
        long last_day = 0L;
        if (last.Length <= 0)
        {
            last = now.ToString(); //初始上次记录时间为0时，则认为第一次购买，重置记录时间到现在
            PlayerPrefs.SetString("shopitem5", last); //记录一次购买时间

            last_day = now;
        }
        else
        {
            last_day = long.Parse(last); //如果购买记录不为空，直接取出购买时间
        }

        last_day = last_day + t_day;
        if (last_day <= now)
        {
            last_day = now + t_day;
            PlayerPrefs.SetString("shopitem5", now.ToString());
        }

        diff_t5 = last_day - now;

        itemTime5 = item.Find("child/time").GetComponent<Text>();

        CancelInvoke("ItemTime5");
        InvokeRepeating("ItemTime5", 0f, 1f);
    }

    /// <summary>
    /// Assigns consecutive shop ids to the children of item3 and then item4, starting at 3; item4
    /// carries on the count. Example: if item3 has three children they get ids 3, 4 and 5, and
    /// item4's first child gets 6.
    /// </summary>
    void CreateS()
    {
        Transform item3 = transform.Find("Mid/ScrollView/Viewport/Content/item3");
        int shop_id = 3;
        for (int i = 0; i < item3.childCount; i++)
        {
            Shop shop = ShopManager.getInstance().GetShopById(shop_id);
            CreateSchild(item3.GetChild(i), shop);
            shop_id++;
        }

        Transform item4 = transform.Find("Mid/ScrollView/Viewport/Content/item4");
        for (int i = 0; i < item4.childCount; i++)
        {
            Shop shop = ShopManager.getInstance().GetShopById(shop_id);
            CreateSchild(item4.GetChild(i), shop);
            shop_id++;
        }
    }

    /// <summary>
    /// Shows either the ￥ label or the diamond label depending on ShopValueType, then points both
    /// the child and its inner button at NormalBuy for this shop, clearing old listeners first.
    /// </summary>
    void CreateSchild(Transform child, Shop shop)
    {
        Transform but = child.Find("but");
        if (shop.ShopValueType == 0)//表示购买钻石需要软妹币才能进行
        {
            but.Find("value").gameObject.SetActive(true);
            but.Find("mond").gameObject.SetActive(false);

            string moneyRMB = "￥" + shop.ShopValue;
            but.Find("value").GetComponent<Text>().text = moneyRMB;
        }
        else
        {
            but.Find("value").gameObject.SetActive(false);
            but.Find("mond").gameObject.SetActive(true);

            but.Find("mond/value").GetComponent<Text>().text = shop.ShopValue.ToString();
        }

        child.GetComponent<Button>().onClick.RemoveAllListeners();
        child.GetComponent<Button>().onClick.AddListener(() => { NormalBuy(shop); });

        but.GetComponent<Button>().onClick.RemoveAllListeners();
        but.GetComponent<Button>().onClick.AddListener(() => { NormalBuy(shop); });
    }

    /// <summary>
    /// Same price display and click wiring as CreateSchild, but the button lives under child/but
    /// and the whole child is the clickable area.
    /// </summary>
    void CreateItem(Transform item, Shop shop)
    {
        Transform but = item.Find("child/but");
        if (shop.ShopValueType == 0)//表示购买钻石需要软妹币才能进行
        {
            but.Find("value").gameObject.SetActive(true);
            but.Find("mond").gameObject.SetActive(false);

            string moneyRMB = "￥" + shop.ShopValue;
            but.Find("value").GetComponent<Text>().text = moneyRMB;
        }
        else
        {
            but.Find("value").gameObject.SetActive(false);
            but.Find("mond").gameObject.SetActive(true);

            but.Find("mond/value").GetComponent<Text>().text = shop.ShopValue.ToString();
        }

        item.Find("child").GetComponent<Button>().onClick.RemoveAllListeners();
        item.Find("child").GetComponent<Button>().onClick.AddListener(() => { NormalBuy(shop); });

        but.GetComponent<Button>().onClick.RemoveAllListeners();
        but.GetComponent<Button>().onClick.AddListener(() => { NormalBuy(shop); });

        // Shop 10's button is made non-interactable once playerMaxPhy is 10 or more.
        if (shop.ShopId == 10 && PlayerInfo.Info.GetPlayer().playerMaxPhy >= 10)
        {
            but.GetComponent<Button>().interactable = false;
        }
    }

    #region item1 item5的独立计时 达到时间之后那么表示可以领取一次 重置倒计时时间到当天
    /// <summary>
    /// Runs once per second. It shows the remaining time, decrements it, and when the value reaches
    /// zero it saves now as the new start and resets to t_day, so the timer cycles without
    /// reopening the shop.
    /// </summary>
    void ItemTime1() //倒计时控制器
    {
        itemTime.text = Utils.ConvertDateTimeToStr(diff_t);
        diff_t--;

        if (diff_t <= 0)
        {
            long now = Utils.ConvertDayTimeLong();
            PlayerPrefs.SetString("shopitem1", now.ToString());
            diff_t = t_day;
        }


    }

    /// <summary>
    /// Same per-second cycle as ItemTime1, using diff_t5 and PlayerPrefs key shopitem5.
    /// </summary>
    void ItemTime5() //倒计时控制器
    {
        itemTime5.text = Utils.ConvertDateTimeToStr(diff_t5);
        diff_t5--;

        if (diff_t5 <= 0)
        {
            long now = Utils.ConvertDayTimeLong();
            PlayerPrefs.SetString("shopitem5", now.ToString());
            diff_t5 = t_day;
        }

    }
    #endregion

    #region 商品购买
    /// <summary>
    /// Entry point for every in-shop click. The order matters: the diamond check runs before any
    /// dispatch, so an unaffordable item shows a TipUI and stops.
    /// </summary>
    void NormalBuy(Shop shop)
    {
        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);

        if (shop.ShopValueType == 1)
        {
            if (PlayerInfo.Info.GetPlayer().playerMond < (int)shop.ShopValue)
            {
                Debug.Log("钻石不够");

                GameObject tip = (GameObject)Resources.Load("Prefabs/UI/TipUI");
                GameObject tipobj = (GameObject)Instantiate(tip);
                tipobj.transform.SetParent(transform.parent);
                tipobj.GetComponent<UITip>().Init("钻石不足 无法支付");
                return;
            }
        }

        // ￥-priced items cannot be bought through this path; only the nopay image is shown
        // briefly.
        if (shop.ShopValueType == 0)
        {
            StartCoroutine(NoPay());
            return;
        }

        if (shop.ShopType == 2)//NOTE: 表示福气大放送
        {
            FuqiBuy(shop);
            return;
        }

        if (shop.ShopType == 3)
        {
            PhyBuy(shop);
            return;
        }

        // ShopPropNum is read as id:count pairs separated by ';', e.g. "3:5;7:1" gives {3→5, 7→1}.
        // A repeated id keeps the last count, and a malformed pair throws in int.Parse.
        string propchange = shop.ShopPropNum;
        string[] game_P = propchange.Split(';');
        Dictionary<int, int> dic_change = new Dictionary<int, int>();
        for (int i = 0; i < game_P.Length; i++)
        {
            string[] temp_P = game_P[i].Split(':');
            int prop_ID = int.Parse(temp_P[0]);
            int prop_num = int.Parse(temp_P[1]);

            dic_change[prop_ID] = prop_num;
        }

        if (shop.ShopValueType == 1)//如果是钻石购买则需要自动扣除钻石
        PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);

        InstanRewardBox(2, dic_change);
    }

    /// <summary>
    /// Shows the nopay image for one second and then hides it again.
    /// </summary>
    IEnumerator NoPay()
    {
        StopCoroutine(NoPay());

        noPay.enabled = true;

        yield return new WaitForSeconds(1f);

        noPay.enabled = false;
    }

    /// <summary>
    /// Takes a JSON-encoded Shop, records the purchase and reports ShopValue as a payment, then
    /// follows the same dispatch as NormalBuy. There is no diamond-balance check or ￥ block on this
    /// path.
    /// </summary>
    public void PlayFromJava(string shopStr)
    {
        Shop shop = JsonUtility.FromJson<Shop>(shopStr);

        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);
        UmengManager.getInstance().Pay(shop.ShopValue); //真实付费点

        if (shop.ShopType == 2)//NOTE: 表示福气大放送
        {
            FuqiBuy(shop);
            return;
        }
        if (shop.ShopType == 3)
        {
            PhyBuy(shop);
            return;
        }

        string propchange = shop.ShopPropNum;
        string[] game_P = propchange.Split(';');
        Dictionary<int, int> dic_change = new Dictionary<int, int>();
        for (int i = 0; i < game_P.Length; i++)
        {
            string[] temp_P = game_P[i].Split(':');
            int prop_ID = int.Parse(temp_P[0]);
            int prop_num = int.Parse(temp_P[1]);

            dic_change[prop_ID] = prop_num;
        }

        if (shop.ShopValueType == 1)//如果是钻石购买则需要自动扣除钻石
            PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);

        InstanRewardBox(2, dic_change);
    }

    /// <summary>
    /// Chooses three distinct entries from ShopPropNum at random. Each entry is id:min-max, and the
    /// quantity is an inclusive random integer in that range. Example: "5:2-4" yields id 5 with 2,
    /// 3 or 4, because the int overload of Random.Range excludes its upper bound and num_f adds
    /// one. The while loop only exits after three distinct entries are found, so ShopPropNum must
    /// hold at least three different entries.
    /// </summary>
    void FuqiBuy(Shop shop)
    {
        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);

        string propchange = shop.ShopPropNum;
        string[] game_P = propchange.Split(';');

        List<string> Contain_Prop = new List<string>();
        int ss = 0;
        while (ss < 3)
        {
            int ran = UnityEngine.Random.Range(0, game_P.Length);
            if (!Contain_Prop.Contains(game_P[ran]))
            {
                Contain_Prop.Add(game_P[ran]);
            }
            else
            {
                // A duplicate pick skips the ss++ below, so the loop retries until it has three
                // distinct entries.
                continue;
            }
            ss++;
        }

        Dictionary<int, int> dic_change = new Dictionary<int, int>();
        for (int i = 0; i < Contain_Prop.Count; i++)
        {
            string[] temp_P = Contain_Prop[i].Split(':');
            int prop_ID = int.Parse(temp_P[0]);
            Debug.Log("num" + temp_P[1]);
            string[] num_P = temp_P[1].Split('-');
            Debug.Log("1111" + num_P[0]);
            Debug.Log("2222" + num_P[1]);
            int num = int.Parse(num_P[0]);
            int num_f = int.Parse(num_P[1]) + 1;
            int prop_num = UnityEngine.Random.Range(num, num_f);

            dic_change[prop_ID] = prop_num;
        }

        if (shop.ShopValueType == 1)//如果是钻石购买则需要自动扣除钻石
            PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);

        InstanRewardBox(2, dic_change);
    }

    /// <summary>
    /// Expects at least two ';'-separated entries. The number after ':' in the first entry becomes
    /// the new playerMaxPhy and the text before it is ignored. The second entry is an id:count
    /// reward. Example: "x:15;3:200" sets playerMaxPhy to 15 and grants 200 of prop 3.
    /// </summary>
    void PhyBuy(Shop shop)
    {
        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);

        string propchange = shop.ShopPropNum;
        string[] game_P = propchange.Split(';');

        string[] maxPhy_p = game_P[0].Split(':');
        string[] gold_p = game_P[1].Split(':');

        PlayerInfo.Info.GetPlayer().playerMaxPhy = int.Parse(maxPhy_p[1]);
        // Saves the playerMaxPhy change at once, before the diamonds are deducted and the reward
        // box opens.
        PlayerInfo.Info.RecordPlayerData();

        int prop_ID = int.Parse(gold_p[0]);
        int num = int.Parse(gold_p[1]);
        Dictionary<int, int> dic_change = new Dictionary<int, int>();
        dic_change[prop_ID] = num;

        if (shop.ShopValueType == 1)//如果是钻石购买则需要自动扣除钻石
            PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);

        InstanRewardBox(2, dic_change);
    }


    /// <summary>
    /// Spawns a RewardBoxUI beside the shop under the same parent. Zero offsets make its rect match
    /// its anchors, and position and scale are reset because SetParent keeps world placement by
    /// default.
    /// </summary>
    void InstanRewardBox(int type, Dictionary<int, int> propDic)
    {
        GameObject obj0 = (GameObject)Resources.Load("Prefabs/UI/RewardBoxUI");
        GameObject obj1 = (GameObject)Instantiate(obj0);
        obj1.transform.SetParent(transform.parent);

        RectTransform rt = obj1.GetComponent<RectTransform>();
        rt.offsetMax = new Vector2(0, 0);
        rt.offsetMin = new Vector2(0, 0);

        obj1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        obj1.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        obj1.GetComponent<UIRewardBox>().Init(type, propDic);
    }
    //买钻石
    void BuyMond(int rmb, int mond)
    {
        SoundController.controller.ButSoundPlay();
        PlayerInfo.Info.AddPlayerMond(mond);
    }
    //钻石换名气
    void BuyMoney(int mond, int money)
    {
        SoundController.controller.ButSoundPlay();
        if (PlayerInfo.Info.GetPlayer().playerMond < mond)
        {
            Debug.Log("钻石不够");

            GameObject tip = (GameObject)Resources.Load("Prefabs/UI/TipUI");
            GameObject tipobj = (GameObject)Instantiate(tip);
            tipobj.transform.SetParent(transform.parent);
            tipobj.GetComponent<UITip>().Init("钻石不足 无法支付");
            return;
        }

        PlayerInfo.Info.CutPlayerMond(mond);
        PlayerInfo.Info.AddPlayerMoney(money);
    }
    #endregion

    /// <summary>
    /// Plays the button sound and asks UICanvasSpawner to create MainUI.
    /// </summary>
    void SureCallBack()
    {
        SoundController.controller.ButSoundPlay();

        UICanvasSpawner.spawn.CreateUIobj("MainUI");
    }

}
