/*
 * Fills one recycled row of the main ranking list from `RankManager` data. Setting `Index` moves
 * the row to the scroller's slot for that index and rebuilds its contents through `CreateItem`.
 * Rows whose rank entry has type 1 show the local player's icon, name and best score on the "item"
 * background. Every other row shows the entry's own name and score on "item2", or hides itself
 * when the index is past the scroller's `MaxCount`.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainScrollItem : ScrollRectItem
{
    public override int Index
    {
        set
        {
            _index = value;
            // The position comes from the scroller, so the same pooled object can be reused for
            // any index.
            this.transform.localPosition = _scroller.GetPosition(_index);

            CreateItem();
        }
        get
        {
            return _index;
        }
    }
    /// <summary>
    /// A row hidden by the `MaxCount` check must be switched back on here when it is reused for a
    /// lower index.
    /// </summary>
    public override void CreateItem()
    {
        if (!this.transform.gameObject.activeSelf)
            this.transform.gameObject.SetActive(true);

        Image rankImage = this.transform.Find("rank").GetComponent<Image>();
        Text rankValue = this.transform.Find("rank/value").GetComponent<Text>();

        Rank rank = RankManager.getInstance().GetMainRank(Index);
        Sprite sp = Resources.Load<Sprite>("Textures/UI/Common/" + rank.icon);
        Image icon = transform.Find("rankIconbg/icon").GetComponent<Image>();
        icon.sprite = sp;
        Text name = this.transform.Find("rankIconbg/name").GetComponent<Text>();
        Text integral = this.transform.Find("integral/value").GetComponent<Text>();

        if (rank.type == 1)          //玩家排名
        {
            this.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/UI/MainUI/item");

            sp = Resources.Load<Sprite>("Textures/UI/Common/icon" + PlayerInfo.Info.GetPlayer().playerIcon);
            icon.sprite = sp;

            // Index 30 is treated as "not on the board": no rank sprite, only the fixed text
            // label.
            if (Index == 30)
            {
                rankImage.enabled = false;
                rankValue.enabled = true;
                rankValue.text = "未上榜";
            }
            else if (Index < 3)
            {
                rankImage.enabled = true;

                rankImage.sprite = Resources.Load<Sprite>("Textures/UI/MainUI/rank" + Index);

                rankValue.enabled = false;
            }
            else
            {
                rankImage.enabled = false;
                rankValue.enabled = true;
                // The shown rank is one-based, e.g. `Index` 5 displays "6".
                rankValue.text = (Index + 1).ToString();
            }

            name.text = PlayerInfo.Info.GetPlayer().playerName;
            integral.text = PlayerInfo.Info.GetPlayer().playerMaxIntegral.ToString();
        }
        else
        {
            // Indices past the scroller's count have no data row, so the item is hidden and left
            // unfilled.
            if (Index >= _scroller.MaxCount)
            {
                this.transform.gameObject.SetActive(false);
                return;
            }

            this.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/UI/MainUI/item2");

            if (Index < 3)
            {
                rankImage.enabled = true;

                rankImage.sprite = Resources.Load<Sprite>("Textures/UI/MainUI/rank" + Index);

                rankValue.enabled = false;
            }
            else
            {
                rankImage.enabled = false;
                rankValue.enabled = true;
                rankValue.text = (Index+1).ToString();
            }

            name.text = rank.name;
            integral.text = rank.integral.ToString();
        }
    }
    /// <summary>
    /// Returns `integral` plus a random offset in a band of 10 set by the distance from `Index`.
    /// For example, i = Index + 2 gives min 20 and max 30, so 20 to 29 is added, because Unity's
    /// integer `Random.Range` excludes max.
    /// </summary>
    private int RangeIntegral(int integral,int i)
    {
        int ran = 10;

        int min = (i - Index) * ran;
        int max = (i - Index + 1) * ran;

        return integral+Random.Range(min, max);
    }
}
