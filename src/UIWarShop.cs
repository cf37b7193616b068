/*
 * Shows the in-fight shop with two fixed goods, shop ids 11 and 2, and turns a purchase into a
 * reward box. Init pauses the game with timeScale 0 and keeps a callback that SureCallBack runs
 * after unpausing, so the caller knows when the shop has closed. Diamond goods are charged here.
 * RMB goods only flash the nopay image for one second, and such purchases arrive through
 * PlayFromJava as a JSON Shop. Both paths send shop types 2 and 3 to FuqiBuy and PhyBuy, and parse
 * ShopPropNum into prop id and count pairs for the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class UIWarShop : MonoBehaviour
{
    GameObject shopprop;
    Action warPropFunc;
    Image noPay;
    /// <summary>
    /// t_time and bPay drive the nopay flash: bPay is true while the image shows, and t_time is
    /// when it began.
    /// </summary>
    float t_time;
    bool bPay;
    void Awake()
    {
        shopprop = transform.Find("Mid/shopprop").gameObject;
        noPay = transform.Find("nopay").GetComponent<Image>();
   
    }
    public void Init(Action func)
    {
        warPropFunc = func;
        transform.gameObject.SetActive(true);
        Time.timeScale = 0;
        Transform buttonBot = transform.Find("Bot");
        // Listeners are cleared first because Init can run many times on the same object.
        buttonBot.GetComponent<Button>().onClick.RemoveAllListeners();
        buttonBot.GetComponent<Button>().onClick.AddListener(SureCallBack);


        CreateShopprop();

        UmengManager.getInstance().AddShopCount(2);
    }
    //生成商品
    void CreateShopprop()
    {
        shopprop.SetActive(true);
        Transform item1 = shopprop.transform.Find("item1");
        Shop shopItem = ShopManager.getInstance().GetShopById(11);
        CreateItem(item1, shopItem);
    
        Transform item2 = shopprop.transform.Find("item2");
        Shop shopItem2 = ShopManager.getInstance().GetShopById(2);
        CreateItem(item2, shopItem2);
    }
    void CreateItem(Transform item, Shop shop)
    {
        Transform buyTran = item.Find("child/but");
        // ShopValueType 0 shows a "￥" price in the value label; any other value shows the diamond
        // label under mond.
        if (shop.ShopValueType == 0)//0代表RMB购买
        {
            buyTran.Find("value").gameObject.SetActive(true);
            buyTran.Find("mond").gameObject.SetActive(false);
            string price = "￥" + shop.ShopValue;
            buyTran.Find("value").GetComponent<Text>().text = price;
        }
        else//1代表钻石
        {
            buyTran.Find("value").gameObject.SetActive(false);
            buyTran.Find("mond").gameObject.SetActive(true);
            string price = shop.ShopValue.ToString();
            buyTran.Find("mond/value").GetComponent<Text>().text = price;
        }
        // Both the whole item and its price button trigger the same purchase.
        item.Find("child").GetComponent<Button>().onClick.RemoveAllListeners();
        item.Find("child").GetComponent<Button>().onClick.AddListener(() =>
        {
            NormalBuy(shop);
        });
        buyTran.GetComponent<Button>().onClick.RemoveAllListeners();
        buyTran.GetComponent<Button>().onClick.AddListener(() =>
        {
            NormalBuy(shop);
        });
    }
    void NormalBuy(Shop shop)
    {
        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);
        // Only diamond goods are price-checked; a shortfall just logs and returns.
        if (shop.ShopValueType == 1 && PlayerInfo.Info.GetPlayer().playerMond < (int)shop.ShopValue)
        {
           
            Debug.Log("钻石不够");
            return;
        }
        if (shop.ShopValueType == 0)
        {
            // A click while the image is already showing does not restart its one-second timer.
            if (!bPay)
            {
                bPay = true;
                t_time = Time.realtimeSinceStartup;
                noPay.enabled = true;
            }
         
            return;
        }
        if (shop.ShopType == 2)
        {
            FuqiBuy(shop);

            return;
        }
        if (shop.ShopType == 3)
        {
            PhyBuy(shop);
            return;
        }

        // ShopPropNum holds "id:num" pairs split by ';'. For example, "11:3;12:1" gives {11:3,
        // 12:1}, and a repeated id keeps its last count.
        string propNum = shop.ShopPropNum;
       
        string[] propNums = propNum.Split(';');
        Dictionary<int, int> dic = new Dictionary<int, int>();
        for (int i = 0; i < propNums.Length; i++)
        {
            string[] props = propNums[i].Split(':');
            int id = int.Parse(props[0]);
            int num = int.Parse(props[1]);
            dic[id] = num;
        }
        // Diamonds are taken only after parsing succeeds, just before the reward box opens.
        if (shop.ShopValueType == 1)
        {
            PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);
        }
       
        InstanRewardBox(2, dic);
    }
    void Update()
    {
        if (bPay)
        {
            // Real time is needed here because Init set timeScale to 0.
            if (Time.realtimeSinceStartup - t_time >= 1)
            {
                noPay.enabled = false;
                bPay = false;
            }
        }
    }
    /// <summary>
    /// Completes a purchase described by a JSON Shop without any price check; diamond goods are
    /// still charged.
    /// </summary>
    public void PlayFromJava(string shopStr)
    {
        Shop shopItem = JsonUtility.FromJson<Shop>(shopStr);
        UmengManager.getInstance().AddShopBuyCount(shopItem.ShopId);
        if (shopItem.ShopType == 2)
        {
            FuqiBuy(shopItem);
            return;
        }
        if (shopItem.ShopType == 3)
        {
            PhyBuy(shopItem);
            return;
        }
        string propNum = shopItem.ShopPropNum;
        string[] propNums = propNum.Split(';');
        Dictionary<int, int> dic = new Dictionary<int, int>();
        for (int i = 0; i < propNums.Length; i++)
        {
            string[] props = propNums[i].Split(':');
            int id = int.Parse(props[0]);
            int num = int.Parse(props[1]);
            dic[id] = num;
        }
        if (shopItem.ShopValueType == 1)
        {
            PlayerInfo.Info.CutPlayerMond((int)shopItem.ShopValue);
        }
        InstanRewardBox(2, dic);
    }
    //福袋购买
    void FuqiBuy(Shop shop)
    {
        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);
        string propNum = shop.ShopPropNum;
        string[] propNums = propNum.Split(';');
        List<string> list = new List<string>();
        // Draws until three different entries are chosen, so ShopPropNum needs at least three
        // distinct entries for the loop to end.
        for (int i = 0; i < 3;)
        {
            int index = UnityEngine.Random.Range(0, propNums.Length);
            if (!list.Contains(propNums[index]))
            {
                list.Add(propNums[index]);
            }
            else
            {
                continue;
            }
            i++;
        }
        Dictionary<int, int> dic = new Dictionary<int, int>();
        for (int i = 0; i < list.Count; i++)
        {
            // Each entry is "id:min-max". Random.Range excludes its int upper bound, so max is
            // raised by one: "5:2-4" gives a count of 2, 3 or 4.
            string[] props = list[i].Split(':');
            int id = int.Parse(props[0]);
            Debug.Log("num" + props[1]);
            string[] nums = props[1].Split('-');
            Debug.Log("1111" + nums[0]);
            Debug.Log("2222" + nums[1]);
            int min = int.Parse(nums[0]);
            int max = int.Parse(nums[1]) + 1;
            int num = UnityEngine.Random.Range(min, max);
            dic[id] = num;
        }
        if (shop.ShopValueType == 1)
        {
            PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);
        }
       
        InstanRewardBox(2, dic);
    }

    void PhyBuy(Shop shop)
    {
        UmengManager.getInstance().AddShopBuyCount(shop.ShopId);
        string propNum = shop.ShopPropNum;

        string[] propNums = propNum.Split(';');
        // The first entry's value sets playerMaxPhy, which is saved at once, and its id is
        // ignored. The second entry is the granted prop: "0:120;4:2" sets the maximum to 120 and
        // grants {4:2}.
        string[] fan = propNums[0].Split(':');
        string[] prop = propNums[1].Split(':');

        PlayerInfo.Info.GetPlayer().playerMaxPhy = int.Parse(fan[1]);
        PlayerInfo.Info.RecordPlayerData();

        int id = int.Parse(prop[0]);
        int num = int.Parse(prop[1]);
        Dictionary<int, int> dic = new Dictionary<int, int>();
        dic[id] = num;
        if (shop.ShopValueType == 1)
        {
            PlayerInfo.Info.CutPlayerMond((int)shop.ShopValue);
        }
       
        InstanRewardBox(2, dic);
    }
    void InstanRewardBox(int type, Dictionary<int, int> propDic)
    {
        // The box is parented next to the shop, then stretched to the parent with zero offsets and
        // reset in position and scale.
        GameObject loadPrefab = Resources.Load("Prefabs/UI/RewardBoxUI") as GameObject;
        GameObject newModePrefab = Instantiate(loadPrefab);
        newModePrefab.transform.SetParent(transform.parent);
        RectTransform rt = newModePrefab.GetComponent<RectTransform>();
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;
        newModePrefab.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        newModePrefab.transform.localScale = Vector3.one;
        newModePrefab.GetComponent<UIRewardBox>().Init(type, propDic, null);
    }
    /// <summary>
    /// warPropFunc comes from Init, so Init must run before this button works.
    /// </summary>
    void SureCallBack()
    {
        transform.gameObject.SetActive(false);
        Time.timeScale = 1;
        warPropFunc();
    }
}
