/*
 * Fills one recycled row of the prop list from the player's prop list and `PropManager`. The row
 * shows the prop's picture, name, level, level slider and upgrade cost. Clicking the row writes
 * the prop's description into the owning `UIProp` title. The upgrade button checks the player's
 * money: if it is short, a tip popup appears; otherwise it calls `PlayerInfo.ChangePlayerPropList`
 * for this index and asks the scroller to refresh its rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPropScrollItem : ScrollRectItem
{
    private UIProp uiProp;

    private void PropPar()       //每一个子item都要获取一次
    {
        // The `UIProp` is looked up from the spawner's "PropUI" entry only on first use, then
        // cached.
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

            // Rebuilding right after repositioning keeps a reused row from showing the previous
            // index's data.
            CreateItem();
        }
        get
        {
            return _index;
        }
    }
    public override void CreateItem()
    {
        int propId = PlayerInfo.Info.GetPlayerPropList()[Index].PropId;
        Prop pItem = PropManager.getInstance().GetPropById(propId);

        this.transform.GetComponent<Button>().onClick.RemoveAllListeners();    //滑动出子项后清除之前的功能 然后绑定新功能
        // `pItem` is captured, so the listener uses the prop loaded for this index even after
        // later rebinds.
        this.transform.GetComponent<Button>().onClick.AddListener(() => DescCallBack(pItem.PropDesc));

        Transform gun = this.transform.Find("gun");
        Sprite sp = Resources.Load<Sprite>("Textures/Prop/" + pItem.PropImageName);
        gun.GetComponent<Image>().sprite = sp;

        string name = pItem.PropName;
        Transform nameTrans = this.transform.Find("name");
        nameTrans.GetComponent<Text>().text = name;
        Transform nameChild = nameTrans.Find("name");
        nameChild.GetComponent<Text>().text = name;

        Transform lv = this.transform.Find("lv/value");
        lv.GetComponent<Text>().text = pItem.PropLevel.ToString();

        Transform slider = this.transform.Find("slider");
        // The slider runs from its minimum to the max level for the prop's type, with the current
        // level as its value.
        slider.GetComponent<Slider>().maxValue = PropManager.getInstance().GetPropMaxLevel(pItem.PropType);
        slider.GetComponent<Slider>().value = pItem.PropLevel;

        Transform lvBut = this.transform.Find("lvBut");
        Text lvValue = lvBut.Find("Text").GetComponent<Text>();
        lvValue.text = pItem.PropLevelValue.ToString();
        lvBut.GetComponent<Button>().enabled = true;
        lvBut.GetComponent<Button>().onClick.RemoveAllListeners();
        lvBut.GetComponent<Button>().onClick.AddListener(() => ClickBack(pItem));

        Transform red = lvBut.Find("red");
        // The red marker stays on only when the player can afford the upgrade and the prop is
        // below max level.
        red.GetComponent<Image>().enabled = true;
        if (PlayerInfo.Info.GetPlayer().playerMoney < pItem.PropLevelValue || pItem.PropLevel >= PropManager.getInstance().GetPropMaxLevel(pItem.PropType))
        {
            red.GetComponent<Image>().enabled = false;
        }
        // At max level the button component is disabled, so its click listener no longer fires.
        if (pItem.PropLevel >= PropManager.getInstance().GetPropMaxLevel(pItem.PropType))   //如果道具满级 则屏蔽升级按钮
        {
            lvBut.GetComponent<Button>().enabled = false;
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

        // When money is short, a TipUI prefab is created under this row's parent and the upgrade
        // is abandoned.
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
        // The scroller redraws its rows so the new level, cost and marker state appear.
        _scroller.UpdateItem();

        TaskSpawner.spawn.AddMainTask(7, 1);
    }

}
