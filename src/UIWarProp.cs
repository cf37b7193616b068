/*
 * Lets the player pick war props before a fight and passes the picks to the role. Each child of
 * "level" is a row for prop id 65 plus its index. A row's button either takes one unit from the
 * player's stock and marks the row with the "gou" tick, or, when stock is zero, opens the war
 * shop. Picks stay in propIdList until FreedProp applies them to the RoleObj, and CloseProp resets
 * every row and empties the list. UpdateItem is given to UIWarShop.Init as the callback run when
 * the shop closes, so the rows show what was bought.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIWarProp : MonoBehaviour
{
    /// <summary>
    /// Button faces: sure for a row that can be picked, cancel for a picked row, get for a row
    /// whose stock is used up.
    /// </summary>
    Sprite sure, cancel, get;
    RoleObj roleObj;
    UIWarShop warShop;
    /// <summary>
    /// Ids picked for the coming fight; each pick has already removed one unit from the player's
    /// stock, and cancelling the pick returns it.
    /// </summary>
    List<int> propIdList = new List<int>();
    void Start()
    {
        warShop = transform.parent.Find("WarShopUI").GetComponent<UIWarShop>();
        roleObj = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();
        sure = Resources.Load<Sprite>("Textures/UI/WarPropUI/but");
        cancel = Resources.Load<Sprite>("Textures/UI/WarPropUI/cancel");
        get = Resources.Load<Sprite>("Textures/UI/WarPropUI/get");
        // Row i shows prop id 65 + i, so the first row is 65, the second 66, and so on.
        int id = 65;//赞避免map中上限为66的情况
        Transform level = transform.Find("level");
        for (int i = 0; i < level.childCount; i++)
        {
            Transform item = level.GetChild(i);
            WarProp propItem = PlayerInfo.Info.GetPlayerWarProp(i + id);
            // A missing prop ends the whole method, so no later row is set up either.
            if (propItem == null)
            {
                return;
            }
            Text num = item.Find("num").GetComponent<Text>();
            num.text = propItem.propNum.ToString();
            Image gou = item.Find("gou").GetComponent<Image>();
            gou.enabled = false;
            Transform buyTran = item.Find("but");
            if (propItem.propNum <= 0)
            {
                buyTran.GetComponent<Image>().sprite = get;
            }
            Button but = buyTran.GetComponent<Button>();
            but.onClick.RemoveAllListeners();
            // item and propItem are declared inside the loop, so each button's lambda keeps its
            // own row and prop.
            but.onClick.AddListener(() =>
            {
                GetCallBack(item, propItem);
            });
        }
    }
    //关闭商店更新
    public void UpdateItem()
    {
        int id = 65;//赞避免map中上限为66的情况
        Transform level = transform.Find("level");
        for (int i = 0; i < level.childCount; i++)
        {
            Transform item = level.GetChild(i);
            WarProp propItem = PlayerInfo.Info.GetPlayerWarProp(i + id);
            if (propItem == null)
            {
                return;
            }
            // A chosen prop keeps its tick and its cancel button.
            if (propIdList.Contains(propItem.propId))
            {
                continue;
            }
            Text num = item.Find("num").GetComponent<Text>();
            num.text = propItem.propNum.ToString();
            Image gou = item.Find("gou").GetComponent<Image>();
            gou.enabled = false;
            Transform buyTran = item.Find("but");
            // Both cases set a sprite here, so a row showing get switches back to sure once the
            // shop has added stock.
            if (propItem.propNum <= 0)
            {
                buyTran.GetComponent<Image>().sprite = get;
            }
            else
            {
                buyTran.GetComponent<Image>().sprite = sure;
            }
            // The row for id 66 has its button image hidden, here and in CloseProp.
            if (propItem.propId == 66)
            {
                buyTran.GetComponent<Image>().enabled = false;
            }
            Button but = buyTran.GetComponent<Button>();
            // Clearing first leaves one GetCallBack per button, however often the rows are
            // refreshed.
            but.onClick.RemoveAllListeners();
        
            but.onClick.AddListener(() =>
            {
                GetCallBack(item, propItem);
            });
        }
    }
    void GetCallBack(Transform item, WarProp prop)
    {
        // With no stock left, the shop opens instead of making a pick; UpdateItem runs when the
        // shop's confirm button closes it.
        if (prop.propNum == 0)
        {
            GameController.controller.SendTaskImPropNum();
            GameController.controller.SendTaskOmPropNum();
            warShop.Init(UpdateItem);
        }
        else
        {
            // Record the pick and take one unit from stock. The row then swaps its count for the
            // tick and rebinds its button to CancelCallBack, so a second click undoes the pick.
            propIdList.Add(prop.propId);
            PlayerInfo.Info.CutPlayerWarProp(prop.propId, 1, true);
          
            Text num = item.Find("num").GetComponent<Text>();
            num.enabled = false;
         
            Image gou = item.Find("gou").GetComponent<Image>();
            gou.enabled = true;
         
            Transform buyTran = item.Find("but");
            buyTran.GetComponent<Image>().sprite = cancel;
            Button but = buyTran.GetComponent<Button>();
            but.onClick.RemoveAllListeners();
          
            but.onClick.AddListener(() =>
            {
                CancelCallBack(item, prop);
            });
        }
    }
    void CancelCallBack(Transform item, WarProp prop)
    {
        // Removes only the first matching id, then returns the unit to stock and restores the row
        // with GetCallBack bound again.
        for (int i = 0; i < propIdList.Count; i++)
        {
            if (propIdList[i] == prop.propId)
            {
                propIdList.RemoveAt(i);
                break;
            }
        }
        PlayerInfo.Info.AddPlayerWarProp(prop.propId, 1, true);
       
        Text num = item.Find("num").GetComponent<Text>();
        num.enabled = true;
        // The count shown is read from prop.propNum after AddPlayerWarProp has run.
        num.text = prop.propNum.ToString();
        
        Image gou = item.Find("gou").GetComponent<Image>();
        gou.enabled = false;
      
        Transform buyTran = item.Find("but");
        buyTran.GetComponent<Image>().sprite = sure;
        Button but = buyTran.GetComponent<Button>();
        but.onClick.RemoveAllListeners();
      
        but.onClick.AddListener(() =>
        {
            GetCallBack(item, prop);
        });
    }
    /// <summary>
    /// Applies each pick to the role: 65 goes to NewAddCiTie, 66 to NewAddChongfeng and 67 to
    /// NewAddHuoLi. Every id in the list is reported through AddWarProp. The list is not cleared
    /// here.
    /// </summary>
    public void FreedProp()
    {
        for (int i = 0; i < propIdList.Count; i++)
        {
            if (propIdList[i] == 65)
            {
                roleObj.NewAddCiTie(propIdList[i]);
            }
            else if (propIdList[i] == 66)
            {
                roleObj.NewAddChongfeng(propIdList[i]);
            }
            else if(propIdList[i]==67)
            {
                roleObj.NewAddHuoLi(propIdList[i]);
            }
            UmengManager.getInstance().AddWarProp(propIdList[i]);
        }


    }
    //关闭道具
    public void CloseProp()
    {
        // Resets the rows to their unpicked look, restoring stock counts and button images, then
        // empties propIdList. Units taken by picks are not added back.
        int id = 65;//赞避免map中上限为66的情况
        Transform level = transform.Find("level");
        for (int i = 0; i < level.childCount; i++)
        {
            Transform item = level.GetChild(i);
            WarProp propItem = PlayerInfo.Info.GetPlayerWarProp(i + id);
            if (propItem == null)
            {
                return;
            }
            Text num = item.Find("num").GetComponent<Text>();
            num.enabled = true;
            num.text = propItem.propNum.ToString();
            Image gou = item.Find("gou").GetComponent<Image>();
            gou.enabled = false;
            Transform buyTran = item.Find("but");
            buyTran.GetComponent<Image>().sprite = sure;
            // The image is re-enabled before the id 66 check, so only that row stays hidden.
            buyTran.GetComponent<Image>().enabled = true;
            if (propItem.propNum <= 0)
            {
                buyTran.GetComponent<Image>().sprite = get;
            }
            if (propItem.propId == 66)
            {
                buyTran.GetComponent<Image>().enabled = false;
            }
            Button but = buyTran.GetComponent<Button>();
            but.onClick.RemoveAllListeners();
            but.onClick.AddListener(() =>
            {
                GetCallBack(item, propItem);
            });
        }
        propIdList.Clear();
    }
}
