/*
 * Shows a leaderboard list together with two pinned copies of the player's own row, one above and
 * one below it. Start loads a name list through StreamFile's callback, and once it arrives Init
 * sets the list length from RankManager. ScrollRectEx passes an index to ValueChange, and
 * ItemChange treats it as the first visible row. It then shows the top pin when the player's rank
 * lies above the view, the bottom pin when it lies below, and neither when it is visible.
 * UpdateRank refreshes the count and both pins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[Serializable]
public class PlayerRank
{
    public string playerIcon;
    public string playerName;
    public string playerIntegral;
}
public class UIMainRank : MonoBehaviour
{
    private List<PlayerRank> rankList;
    private ScrollRectEx ex;

    /// <summary>
    /// Stays null until the StreamFile callback delivers a non-null string.
    /// </summary>
    private List<string> nameList;
    private int playerRange;

    private Transform topitem;
    private Transform botitem;

    /// <summary>
    /// Last index seen from the scroll view, starting at 0; repeated values are ignored.
    /// </summary>
    private int _index;
    // Use this for initialization
    void Start()
    {
        ex = transform.GetComponent<ScrollRectEx>();
        if(nameList ==null)
        {
            ReadName();
        }
        
        topitem = transform.Find("Viewport/topitem");
        PlayerItem(topitem);
        botitem = transform.Find("Viewport/botitem");
        PlayerItem(botitem);

        ex.GetIndex = ValueChange;
    }
    private void ReadName()
    {
        StreamFile.ReadRankName(this, (str) => {
            if (str != null)
            {
                nameList = new List<string>(str.Split(','));
                Init();
            }
        });
    }
    //初始化
    private void Init()
    {
        ex.MaxCount = RankManager.getInstance().GetRankListCount();
        ItemChange();
    }
    public int _PlayerRange
    {
        get
        {
            return playerRange;
        }
        set
        {
            playerRange = value;
        }
    }
    //获取名字
    public string GetName(int index)
    {
        // Indices past the list end get a random name. With 10 names, index 12 picks from
        // positions 0 to 9.
        if(index>= nameList.Count)
        {
            return nameList[UnityEngine.Random.Range(0, nameList.Count)];
        }
        else
        {
            return nameList[index];
        }
    }
    public void UpdateRank()
    {
        int count = RankManager.getInstance().GetRankListCount();
        ex.UpdateContent(count);
        PlayerItem(topitem);
        PlayerItem(botitem);
    }
    private void RangePlayerRank()
    {
        // 31 at 500 or less; otherwise an integer from 1 to 30, because the integer Range excludes
        // its upper bound.
        if (PlayerInfo.Info.GetPlayer().playerMaxIntegral <= 500)
        {
            _PlayerRange = 31;
        }
        else
        {
            _PlayerRange = UnityEngine.Random.Range(1, 31);
        }
    }
    private void PlayerItem(Transform trans)
    {
        int playerIndex = RankManager.getInstance().GetPlayerRankIndex();
        Image image = trans.Find("rank").GetComponent<Image>();
        Text rankvalue = trans.Find("rank/value").GetComponent<Text>();
        Text name = trans.Find("rankIconbg/name").GetComponent<Text>();
        Text integral = trans.Find("integral/value").GetComponent<Text>();
        Sprite icon_spr = Resources.Load<Sprite>("Textures/UI/MainUI/item");
        trans.GetComponent<Image>().sprite = icon_spr;
        Image icon = trans.Find("rankIconbg/icon").GetComponent<Image>();
        Sprite spr = Resources.Load<Sprite>("Textures/UI/Common/icon" + PlayerInfo.Info.GetPlayer().playerIcon);
        icon.sprite = spr;
        // Index 30 means unranked. Indices 0 to 2 use the rank0 to rank2 medal sprites, and any
        // other index shows its value plus one, so index 4 shows 5.
        if (playerIndex == 30)
        {
            image.enabled = false;
            rankvalue.text = "未上榜";
        }
        else if (playerIndex < 3)
        {
            image.enabled = true;
            Sprite _spr = Resources.Load<Sprite>("Textures/UI/MainUI/rank" + playerIndex);
            image.sprite = _spr;
            rankvalue.enabled = false;
        }
        else
        {
            image.enabled = false;
            rankvalue.enabled = true;
            rankvalue.text = (playerIndex + 1).ToString();
        }
        name.text = PlayerInfo.Info.GetPlayer().playerName;
      
        integral.text = PlayerInfo.Info.GetPlayer().playerMaxIntegral.ToString();
    }
    public void ValueChange(int index)
    {
        if (_index == index)
        {
            return;
        }
        _index = index;
        ItemChange();
    }
    private void ItemChange()
    {
        int playerIndex = RankManager.getInstance().GetPlayerRankIndex();
        // For example, _index 5 with viewCount 6 shows rows 5 to 10. A player at 12 gets the
        // bottom pin, at 8 neither pin, and at 2 the top pin.
        if(_index + ex.viewCount - 1<playerIndex)
        {
            topitem.gameObject.SetActive(false);
            botitem.gameObject.SetActive(true);
        }else if((_index<=playerIndex )&& (_index + ex.viewCount - 1>=playerIndex))
        {
            topitem.gameObject.SetActive(false);
            botitem.gameObject.SetActive(false);
        }
        else
        {
            topitem.gameObject.SetActive(true);
            botitem.gameObject.SetActive(false);
        }
    }
}
