using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Home screen finds of issue 16, each through the game as the host runs it.
/// </summary>
public class HomeFindsTests
{
    const string Make = "Canvas/MakeUI(Clone)";

    // Finds 3, 18 and 27: guide 8 made of a highlighted button, then a dialogue step on the same
    // button (the loaded table's rows edited): one click takes one step, and a click after the
    // guide has ended takes none.
    [Fact]
    public void GuideStepsOnTheSameButtonTakeOneClickEachAndALaterClickLeavesTheEndedGuide()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 1);
        const string button = "MainUI/Top/maintask";
        Mask light = MaskManager.getInstance().GetMaskListByType(8)[0];
        light.ButPath = button;
        Mask tip = MaskManager.getInstance().GetMaskListByType(9)[0];
        tip.Type = 8;
        tip.ButPath = button;
        PlayerInfo.Info.GetPlayer().playerMakeGuide = 8;
        GuideManager.getInstance().Init();
        p.Do("wait 1", "click Canvas/" + button, "wait 1");
        Assert.Equal("引导完成，每天记得签到", p.Text(Make + "/bg/mid/value"));
        Assert.Equal(Vector3.zero, p.Find(Make).transform.localPosition);
        p.Do("click Canvas/" + button, "wait 1");
        Assert.Equal(9, p.Player.playerMakeGuide);
        Assert.Equal(-10000f, p.Find(Make).transform.localPosition.x);
        p.Do("click Canvas/" + button, "wait 1");
        Assert.Equal(9, p.Player.playerMakeGuide);
        Assert.Equal(-10000f, p.Find(Make).transform.localPosition.x);
    }

    // Finds 15 and 8: a fling to the end of the rank list hands the first row (rank 1, no number)
    // to the unranked player, who reads "未上榜"; and a day's rank change on a list of 30 where the
    // player ranks keeps all 30.
    [Fact]
    public void UnrankedPlayersRowShowsItsLabelAfterAFlingAndADailyChangeKeepsThirtyRanks()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 1);
        const string view = "Canvas/MainUI/Mid/ScrollView";
        p.Find(view).GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
        p.Do("wait 0.1");
        UIMainScrollItem row = p.Find(view).GetComponentsInChildren<UIMainScrollItem>().Single(r => r.Index == 30);
        Text label = row.transform.Find("rank/value").GetComponent<Text>();
        Assert.True(label.enabled);
        Assert.Equal("未上榜", label.text);

        RankJson rank = p.Read<RankJson>("Rank.json");
        Assert.Equal(31, rank.rankList.Count);
        rank.rankList.RemoveAt(0);
        rank.rankList.Last().integral = 100000;
        rank.time -= 2 * 86400;
        p.Write("Rank.json", rank);
        p.Restart();
        rank = p.Read<RankJson>("Rank.json");
        Assert.Equal(30, rank.rankList.Count);
        Assert.Equal(1, rank.rankList[0].type);
    }

    // Find 14: a drone box closed with chips under 50 opens and grants a drone again once 50 chips
    // are back.
    [Fact]
    public void ADroneBoxClosedUnderFiftyChipsGrantsADroneWhenFiftyAreBack()
    {
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 1; pl.playerChip = 60; });
        const string box = "Canvas/FlyGunBoxUI/bg/but";
        p.Do("click Canvas/MainUI/Bot/fly", "wait 0.1", "click " + box, "wait 0.1", "click " + box, "wait 0.1");
        Assert.Null(p.Find("Canvas/FlyGunBoxUI"));
        PlayerInfo.Info.AddPlayerChip(40);
        p.Do("click Canvas/TopUI/backbut", "click Canvas/MainUI/Bot/fly", "wait 0.1", "click " + box, "wait 0.1");
        Assert.Equal(0, p.Player.playerChip);
        Assert.Equal("火箭无人机", p.Text("Canvas/FlyGunBoxUI/bg/flybg/info/name"));
    }

    // Find 16: fuel refilled while away (4 of 5, five hours) banks none of the capped hours: the
    // tank bought next (maximum 10) starts at 5 of 10.
    [Fact]
    public void FuelRefilledWhileAwayBanksNoCappedIntervalsForARaisedMaximum()
    {
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 1; pl.playerMond = 50; pl.playerPhy = 4; pl.playerPhyTime = Utils.ConvertDateTimeLong(DateTime.Now) - 5 * 3600; });
        Assert.Equal("5/5", p.Text("Canvas/TopUI/phy/Text"));
        p.Do("click Canvas/MainUI/Bot/shop", "click Canvas/ShopUI/Mid/ScrollView/Viewport/Content/item6/child/but", "wait 0.1",
            "click Canvas/RewardBoxUI(Clone)/bg", "wait 5");
        Assert.Equal("5/10", p.Text("Canvas/TopUI/phy/Text"));
        Assert.Equal(5, p.Player.playerPhy);
    }

    // Find 25: a war prop chosen before the war shop is opened from an empty one stays chosen when
    // the shop closes, and its button then gives it back.
    [Fact]
    public void AWarPropChosenBeforeTheWarShopStaysChosenAndIsGivenBackByItsButton()
    {
        Play p = Play.Boot();
        Player player = p.Player;
        player.playerMakeGuide = 12;
        File.WriteAllText(p.File("player.json"), JsonUtility.ToJson(player));
        p.Write("playerWarPropList.json", "{\"warPropList\":[{\"propId\":65,\"propNum\":2},{\"propId\":66,\"propNum\":0},{\"propId\":67,\"propNum\":0}]}");
        p.Restart();
        const string level = "Canvas/WarPropUI/level/";
        p.Do("click Canvas/CheckInUI/bot/but", "click Canvas/MainUI/Bot/start", "wait 3", "click " + level + "0/but", "click " + level + "1/but", "click Canvas/WarShopUI/Bot", "wait 1");
        Assert.True(p.Find(level + "0/gou").GetComponent<Image>().enabled);
        Assert.Equal("cancel", p.Find(level + "0/but").GetComponent<Image>().sprite.name);
        p.Do("click " + level + "0/but");
        Assert.Equal(2, p.Read<PlayerWarProp>("playerWarPropList.json").warPropList[0].propNum);
        Assert.Equal("2", p.Text(level + "0/num"));
    }
}
