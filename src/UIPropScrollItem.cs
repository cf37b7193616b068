using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPropScrollItem : ScrollRectItem
{
    private UIProp uiProp;

    /// <summary>
    /// Each row fetches the screen once and then keeps it.
    /// </summary>
    private void PropPar()       //每一个子item都要获取一次
    {
        if(uiProp == null)
        {
            uiProp = UICanvasSpawner.spawn.uiObjDic["PropUI"].GetComponent<UIProp>();
        }
    }

    public override int Index
    {
        set
        {
            _index = value;
            this.transform.localPosition = _scroller.GetPosition(_index);

            CreateItem();
        }
        get
        {
            return _index;
        }
    }
    public override void CreateItem()
    {
        int pi = PlayerInfo.Info.GetPlayerPropList()[Index].PropId;
        Prop pItem = PropManager.getInstance().GetPropById(pi);

        // Rows are recycled, so old listeners must go before binding this item's.
        this.transform.GetComponent<Button>().onClick.RemoveAllListeners();    //滑动出子项后清除之前的功能 然后绑定新功能
        this.transform.GetComponent<Button>().onClick.AddListener(() => DescCallBack(pItem.PropDesc));

        Transform trans = this.transform.Find("gun");
        Sprite sp = Resources.Load<Sprite>("Textures/Prop/" + pItem.PropImageName);
        trans.GetComponent<Image>().sprite = sp;

        string name = pItem.PropName;
        Transform trans2 = this.transform.Find("name");
        trans2.GetComponent<Text>().text = name;
        Transform nameChild = trans2.Find("name");
        nameChild.GetComponent<Text>().text = name;

        Transform trans3 = this.transform.Find("lv/value");
        trans3.GetComponent<Text>().text = pItem.PropLevel.ToString();

        Transform trans4 = this.transform.Find("slider");
        trans4.GetComponent<Slider>().maxValue = PropManager.getInstance().GetPropMaxLevel(pItem.PropType);
        trans4.GetComponent<Slider>().value = pItem.PropLevel;

        Transform trans5 = this.transform.Find("lvBut");
        Text lvValue = trans5.Find("Text").GetComponent<Text>();
        lvValue.text = pItem.PropLevelValue.ToString();
        trans5.GetComponent<Button>().enabled = true;
        trans5.GetComponent<Button>().onClick.RemoveAllListeners();
        trans5.GetComponent<Button>().onClick.AddListener(() => ClickBack(pItem));

        Transform trans6 = trans5.Find("red");
        trans6.GetComponent<Image>().enabled = true;
        // The red dot shows only when the player can afford the upgrade and the item is below max
        // level.
        if (PlayerInfo.Info.GetPlayer().playerMoney < pItem.PropLevelValue || pItem.PropLevel >= PropManager.getInstance().GetPropMaxLevel(pItem.PropType))
        {
            trans6.GetComponent<Image>().enabled = false;
        }
        if (pItem.PropLevel >= PropManager.getInstance().GetPropMaxLevel(pItem.PropType))   //如果道具满级 则屏蔽升级按钮
        {
            trans5.GetComponent<Button>().enabled = false;
        }
    }

    private void DescCallBack(string desc)
    {
        SoundController.controller.ButSoundPlay();
        PropPar();
        uiProp.Title(desc);
    }
    private void ClickBack(Prop pItem)
    {
        SoundController.controller.ButSoundPlay();

        // Too little money opens a tip under the list's parent and leaves the item unchanged.
        if (PlayerInfo.Info.GetPlayer().playerMoney < pItem.PropLevelValue)
        {
            Debug.Log("钱不够，是否充值？");

            GameObject pop = UnityEngine.Resources.Load("Prefabs/UI/TipUI") as GameObject;
            GameObject tip = Instantiate(pop);
            tip.transform.SetParent(this.transform.parent);
            tip.GetComponent<UITip>().Init("金块不足 无法支付");

            return;
        }

        PlayerInfo.Info.ChangePlayerPropList(Index);
        // Redraws visible rows so new levels, prices and red dots appear.
        _scroller.UpdateItem();

        TaskSpawner.spawn.AddMainTask(7, 1);
    }

}
