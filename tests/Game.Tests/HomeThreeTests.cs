/*
 * Covers the main quest, rank list, map, boss intro and starting a battle from MainUI. Home
 * prepares each game: it boots, moves the player past the tutorial and applies the test's edit. It
 * also marks today's check-in as done and sets the main quest id. All of this is written before
 * one Restart, so the reloaded game starts on MainUI with neither the tutorial nor check-in in the
 * way. At gives the local position at a path, used for the map drag and for parked popups.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Home screen jobs, part 2b: main quest, rank, map, stage intro and starting a battle, driven through the host.
/// </summary>
public class HomeThreeTests
{

    /// <summary>
    /// A game past the tutorial and checked in today, so neither gets in the way; edit changes the player, quest the main quest id.
    /// </summary>
    static Play Home(Action<Player> edit = null, int quest = 1)
    {
        Play p = Play.Boot();
        Player player = p.Player;
        // Step 12 is past the tutorial. The edit runs after it, so a test can set the step back,
        // as the boss-intro test does with 2.
        player.playerMakeGuide = 12;
        edit?.Invoke(player);
        File.WriteAllText(p.File("player.json"), JsonUtility.ToJson(player));
        // Id -1 with today's time stands for a check-in already made today, so CheckInUI is not
        // offered after the restart.
        p.Write("CheckIn.json", new CheckInJson { id = -1, time = Utils.ConvertDateTimeLong(DateTime.Now) });
        // The quest file is read, changed and written back rather than built from scratch, so its
        // other fields are kept.
        PlayerMainTaskJson tasks = p.Read<PlayerMainTaskJson>("playerMainTaskList.json");
        tasks.id = quest;
        p.Write("playerMainTaskList.json", tasks);
        // All three written files only take effect through this restart.
        p.Restart();
        return p;
    }


    static Vector3 At(Play p, string path)
    {
        return p.Find(path).transform.localPosition;
    }

    [Fact]
    public void FinishedMainQuestOpensOnMainUiIsClaimedAndTheNextQuestBegins()
    {
        // Quest 7 asks for level 2: reaching it is counted when MainUI opens, and its popup opens by itself.
        Play p = Home(pl => { pl.playerPoint = 2; pl.playerLastPoint = 2; }, 7);
        // Quest 7's target is already met, so its popup is open with the claim button, progress
        // 1/1 and the 800 reward.
        Assert.True(p.Shown("Canvas/MainUI/maintask/bg/but"));
        Assert.Equal("挑战老王", p.Text("Canvas/MainUI/maintask/bg/title"));
        Assert.Equal("<color=#ffcd27>1</color>/1", p.Text("Canvas/MainUI/maintask/bg/detail/value"));
        Assert.Equal("800", p.Text("Canvas/MainUI/maintask/bg/reward/0/value"));

        p.Do("click Canvas/MainUI/maintask/bg/but", "wait 0.5");
        // The claim saves the next quest id at once, before the reward box is closed.
        Assert.Equal(8, p.Read<PlayerMainTaskJson>("playerMainTaskList.json").id);
        p.Do("click Canvas/RewardBoxUI(Clone)/bg", "wait 0.5");
        Assert.Equal("新的任务！！！", p.Text("Canvas/TipUI(Clone)/mid/value"));
        p.Do("wait 1.5");
        Assert.Equal("擎天柱", p.Text("Canvas/MainUI/maintask/bg/title"));
        Assert.Equal("<color=#ffcd27>0</color>/1", p.Text("Canvas/MainUI/maintask/bg/detail/value"));
        // Money 1600 is the default 800 plus the quest's 800.
        Assert.Equal((1600, 11, 10), (p.Player.playerMoney, p.Player.playerMond, p.Player.playerChip));
    }

    [Fact]
    public void UnfinishedMainQuestShowsItsProgressButItsClaimIsRefused()
    {
        Play p = Home();
        Assert.False(p.Shown("Canvas/MainUI/maintask"));
        // An unfinished quest's popup stays closed until the top button opens it. Its claim click
        // is reported as refused, no reward box opens, and neither the quest id nor the money
        // changes.
        p.Do("click Canvas/MainUI/Top/maintask", "wait 0.5");
        Assert.Equal("初次出征", p.Text("Canvas/MainUI/maintask/bg/title"));
        Assert.Equal("<color=#ffcd27>0</color>/1", p.Text("Canvas/MainUI/maintask/bg/detail/value"));
        Assert.Contains("refused", p.Do("click Canvas/MainUI/maintask/bg/but", "wait 0.5"));
        Assert.False(p.Shown("Canvas/RewardBoxUI(Clone)"));
        Assert.Equal(1, p.Read<PlayerMainTaskJson>("playerMainTaskList.json").id);
        Assert.Equal(800, p.Player.playerMoney);
    }

    [Fact]
    public void RankPinsThePlayersRowWhileOutOfViewAndANewBestScoreMovesThePlayerUpAndIsSaved()
    {
        Play p = Home(pl => pl.playerLastLevel = 20);
        const string view = "Canvas/MainUI/Mid/ScrollView";
        // Before any battle the player's row is pinned at the bottom with the unranked text;
        // dragging the list 3000 up hides it.
        Assert.Equal("未上榜", p.Text(view + "/Viewport/botitem/rank/value"));
        Assert.False(p.Shown(view + "/Viewport/topitem"));
        p.Do("drag " + view + " 0 3000");
        Assert.False(p.Shown(view + "/Viewport/botitem"));

        // One battle: the boss falls and the score beats every rival.
        p.Do("click Canvas/MainUI/Bot/start", "wait 3", "touch 360 300", "up", "touch 360 300", "up");
        // Both loops poll once a second and are capped at 40 and 6 tries, so a stuck battle ends
        // in failed asserts instead of hanging.
        for (int i = 0; i < 40 && p.Find("Canvas/RewardBoxUI(Clone)") == null; i++)
            p.Do("wait 1");
        p.Do("click Canvas/WarWinUI/bg", "wait 1");
        for (int i = 0; i < 6 && p.Find("Canvas/MainUI") == null; i++)
            p.Do("click Canvas/WarEndUI(Clone)/bg", "wait 1");
        p.Do("wait 1");
        RankJson rank = p.Read<RankJson>("Rank.json");
        // Rank.json puts the player's row first, marked type 1, holding the best score and above
        // every rival. The pinned top row only shows after a 600 drag moves the real row out of
        // view.
        Assert.Equal(1, rank.rankList[0].type);
        Assert.Equal(p.Player.playerMaxIntegral, rank.rankList[0].integral);
        Assert.True(rank.rankList[0].integral > rank.rankList[1].integral);
        Assert.False(p.Shown(view + "/Viewport/topitem"));
        p.Do("drag " + view + " 0 600");
        Assert.True(p.Shown(view + "/Viewport/topitem"));
        Assert.Equal(rank.rankList[0].integral.ToString(), p.Text(view + "/Viewport/topitem/integral/value"));
    }

    [Fact]
    public void MapShowsTheCurrentLevelAndItsDragStaysWithinBounds()
    {
        Play p = Home();
        p.Do("click Canvas/MainUI/Mid/map", "wait 0.5");
        Assert.Equal("1.废弃公路", p.Text("Canvas/MapUI/Top/databg/lvText/value"));
        Assert.Equal("巨石怪", p.Text("Canvas/MapUI/Top/shoper/bossname"));
        Assert.Equal("碎石挡路，打通公路", p.Text("Canvas/MapUI/Top/databg/desc"));
        Assert.Equal("wheelon", p.Find("Canvas/MapUI/Mid/map/on/1/level/wheel").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("wheel", p.Find("Canvas/MapUI/Mid/map/on/2/level/wheel").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The map starts at x 146. A -200 drag moves it to -54 and drops the 30 vertical part, and
        // a further -400, which would give -454, stops at -146.
        Assert.Equal(146f, At(p, "Canvas/MapUI/Mid/map").x);
        p.Do("drag Canvas/MapUI/Mid/map -200 30");
        Assert.Equal(new Vector3(-54f, 0, 0), At(p, "Canvas/MapUI/Mid/map"));
        p.Do("drag Canvas/MapUI/Mid/map -400 0");
        Assert.Equal(-146f, At(p, "Canvas/MapUI/Mid/map").x);
    }

    [Fact]
    public void NewStageShowsTheBossIntroThenTheTutorialGoesOnAndLastPointIsSaved()
    {
        // Point 2 with last point 1 is a stage not yet introduced. The step-2 tutorial bubble
        // stays hidden until the boss intro ends.
        Play p = Home(pl => { pl.playerPoint = 2; pl.playerLastPoint = 1; pl.playerMakeGuide = 2; });
        Assert.False(p.Shown("Canvas/MakeUI(Clone)"));
        p.Do("click Canvas/MainUI/feixing", "wait 0.5");
        Assert.Equal("老王：有本事来找我！", p.Text("Canvas/BossSpeakUI(Clone)/bg/right/speak/value"));
        Assert.Equal(2, p.Player.playerLastPoint);
        p.Do("wait 2");
        // Two seconds later the boss popup is parked at -10000, and the tutorial carries on with
        // its step-2 speech.
        Assert.Equal(-10000f, At(p, "Canvas/BossSpeakUI(Clone)").x);
        Assert.Equal("送你30钻石，去改装战车吧", p.Text("Canvas/MakeUI(Clone)/bg/left/speak/value"));
    }

    [Fact]
    public void StartSpendsOneFuelThenLoadingAndPlaySceneLoad()
    {
        Play p = Home();
        p.Do("click Canvas/MainUI/Bot/start");
        // Start takes one fuel at once, leaving 4, before any scene loads.
        Assert.Equal(4, p.Player.playerPhy);
        // UILoading may be gone by the time GameController appears, so each poll ORs in whether it
        // was seen. The ?. covers Canvas being unloaded, and 100 polls of 0.02 s give the scene
        // two seconds.
        bool loading = false;
        for (int i = 0; i < 100 && p.Find("GameController") == null; i++)
        {
            loading |= p.Find("Canvas")?.GetComponent<UILoading>() != null;
            p.Do("wait 0.02");
        }
        Assert.True(loading);
        Assert.NotNull(p.Find("GameController"));
        Assert.Null(p.Find("Canvas/MainUI"));
    }

    [Fact]
    public void StartWithNoFuelShowsTipOpensTheFuelShopAndLoadsNothing()
    {
        // Setting the fuel time to now keeps regeneration from adding a point during the test.
        Play p = Home(pl => { pl.playerPhy = 0; pl.playerPhyTime = Utils.ConvertDateTimeLong(DateTime.Now); });
        p.Do("click Canvas/MainUI/Bot/start");
        Assert.Equal("汽油不足 无法开始", p.Text("Canvas/TipUI(Clone)/mid/value"));
        Assert.True(p.Shown("Canvas/ShopUI/Mid/shopphy"));
        Assert.False(p.Shown("Canvas/ShopUI/Mid/ScrollView"));
        // After two seconds the shop is still up and no GameController exists, so nothing loaded
        // and the fuel stays 0.
        p.Do("wait 2");
        Assert.NotNull(p.Find("Canvas/ShopUI"));
        Assert.Null(p.Find("GameController"));
        Assert.Equal(0, p.Player.playerPhy);
    }
}
