/*
 * Drives the upgrade and reward screens reached from MainUI: car parts, choosing and buying cars,
 * props, drones, the level-up reward, and the daily and timed tasks. Home builds each game in
 * order: it boots, moves past the tutorial and applies the test's player edit. It then lets files
 * write other saves, restarts, and closes the check-in screen that follows. Each test clicks
 * through the host, then checks on-screen texts and Images, the reported player and the saved JSON
 * lists. It ends by checking that nothing printed an Exception.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Home screen jobs, part 2 (issue 5, jobs 1-6): car parts, choosing and buying a car, props, drones,
/// the level-up reward and the daily and timed tasks, each driven through the host's clicks.
/// </summary>
public class HomeTwoTests
{
    const string Car = "Canvas/CarUI/";
    const string PropRow = "Canvas/PropUI/Mid/ScrollView/Viewport/Content/item(Clone)/";
    const string FlyRow = "Canvas/FlyGunUI/Mid/ScrollView/Viewport/Content/item(Clone)/";

    /// <summary>
    /// A game past the tutorial on MainUI: a new game, its player edited (and its other saves by files), started again,
    /// and the check-in that a finished tutorial brings on closed.
    /// </summary>
    static Play Home(Action<Player> edit, Action<Play> files = null)
    {
        Play p = Play.Boot();
        Player player = p.Player;
        player.playerMakeGuide = 12;
        // Edit is called directly, so every caller passes one; files is optional.
        edit(player);
        File.WriteAllText(p.File("player.json"), JsonUtility.ToJson(player));
        // Extra save files are written after player.json but before Restart, so the game loads
        // them together.
        if (files != null)
            files(p);
        p.Restart();
        // A game past the tutorial opens on CheckInUI. Clicking its button without choosing an
        // item closes it and leaves MainUI in front.
        p.Do("click Canvas/CheckInUI/bot/but", "wait 0.1");
        return p;
    }


    static long Now()
    {
        return Utils.ConvertDateTimeLong(DateTime.Now);
    }

    static bool On(Play p, string path)
    {
        return p.Find(path).GetComponent<Image>().enabled;
    }

    static string Sprite(Play p, string path)
    {
        return p.Find(path).GetComponent<Image>().sprite.name;
    }

    // ---- 1. car parts ----

    [Fact]
    public void CarPartsLevelUpTheSideGunForDiamondsAndTheRestForMoneyAndAreSaved()
    {
        Play p = Home(pl => { pl.playerMoney = 1500; pl.playerMond = 10; });
        p.Do("click Canvas/MainUI/Bot/car", "wait 0.1");
        // At level 0 the side gun is priced in diamonds, shown by the zs_01 icon.
        Assert.Equal("zs_01", Sprite(p, Car + "Mid/level/scegun/lvBut/Image"));

        // All three upgrades are sent in one Do, ahead of a single wait.
        p.Do("click " + Car + "Mid/level/maingun/lvBut", "click " + Car + "Mid/level/hp/lvBut",
            "click " + Car + "Mid/level/scegun/lvBut", "wait 0.1");

        // Main gun and hp each go from 1 to 2, costing 1500 - 700 = 800 money together. The side
        // gun goes from 0 to 1, takes the 10 diamonds and switches its price icon to cp_01.
        Assert.Equal("2", p.Text(Car + "Mid/level/maingun/lvname/value"));
        Assert.Equal("600", p.Text(Car + "Mid/level/maingun/lvBut/Text"));
        Assert.True(On(p, Car + "Mid/level/maingun/lvBut/red"));
        Assert.Equal("2", p.Text(Car + "Mid/level/hp/lvname/value"));
        Assert.Equal("1000", p.Text(Car + "Mid/level/hp/lvBut/Text"));
        Assert.False(On(p, Car + "Mid/level/hp/lvBut/red"));
        Assert.Equal("1", p.Text(Car + "Mid/level/scegun/lvname/value"));
        Assert.Equal("cp_01", Sprite(p, Car + "Mid/level/scegun/lvBut/Image"));
        Assert.Equal("700", p.Text("Canvas/TopUI/money/Text"));
        Assert.Equal("0", p.Text("Canvas/TopUI/mond/Text"));

        Assert.Equal((700, 0), (p.Player.playerMoney, p.Player.playerMond));
        RoleBase role = p.Read<RoleBaseJson>("RoleBaseList.json").RoleBaseList[0];
        // The car's RoleBase entry saves the new ids. Against the unchanged 1 and 9 in the next
        // test, main gun goes 1 to 2 and side gun 9 to 10, and hp reaches 2.
        Assert.Equal((2, 10, 2), (role.RoleMainGunId, role.RoleSceGunId, role.RoleHpId));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void CarPartsShortOfMoneyOrDiamondsShowTipUiAndChangeNothingAndTheTopLevelIsRefused()
    {
        Play p = Home(pl => { pl.playerMoney = 1500; });
        p.Do("click Canvas/MainUI/Bot/car", "wait 0.1");
        // Two hp upgrades spend all 1500: the second costs the 1000 shown after the first, so the
        // first costs 500 and the main gun's first level 800 - 500 = 300. Level 3 is the top, so
        // the third click is refused.
        p.Do("click " + Car + "Mid/level/hp/lvBut", "click " + Car + "Mid/level/hp/lvBut");
        Assert.Equal("3", p.Text(Car + "Mid/level/hp/lvname/value"));
        Assert.Contains("refused", p.Do("click " + Car + "Mid/level/hp/lvBut"));

        // With no money left, the main gun shows the money tip. After a 1.5 s wait the side gun,
        // with 0 diamonds, shows the diamond tip.
        p.Do("click " + Car + "Mid/level/maingun/lvBut");
        Assert.Equal("金块不足 无法支付", p.Text("Canvas/TipUI(Clone)/mid/value"));
        p.Do("wait 1.5", "click " + Car + "Mid/level/scegun/lvBut");
        Assert.Equal("钻石不足 无法支付", p.Text("Canvas/TipUI(Clone)/mid/value"));

        Assert.Equal("1", p.Text(Car + "Mid/level/maingun/lvname/value"));
        Assert.Equal("0", p.Text(Car + "Mid/level/scegun/lvname/value"));
        Assert.Equal((0, 0), (p.Player.playerMoney, p.Player.playerMond));
        RoleBase role = p.Read<RoleBaseJson>("RoleBaseList.json").RoleBaseList[0];
        // Only hp changed in RoleBase, to 3; main gun 1 and side gun 9 stayed as they were.
        Assert.Equal((1, 9, 3), (role.RoleMainGunId, role.RoleSceGunId, role.RoleHpId));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    // ---- 2. choosing and buying a car ----

    [Fact]
    public void CarsAreBrowsedByArrowNeighbourAndSwipeAndOneBoughtWithDiamondsBecomesThePlayers()
    {
        Play p = Home(pl => { pl.playerLevel = 2; pl.playerLastLevel = 2; pl.playerMond = 40; });
        // Rightbut pages to the second car, which is not owned and costs 30 diamonds; the 0.4 s
        // wait lets the change finish.
        p.Do("click Canvas/MainUI/Bot/car", "wait 0.1", "click " + Car + "Top/role/rightbut", "wait 0.4");
        Assert.Equal("猛虎战车", p.Text(Car + "Top/role/name"));
        Assert.Equal("30", p.Text(Car + "Bot/noBuy/buyBut/Image/value"));

        // Buying takes 40 - 30 = 10 diamonds and makes car 2 the player's. It adds its RoleBase
        // entry, so the list has 2, and shows BuyCarUI over the level panel.
        p.Do("click " + Car + "Bot/noBuy/buyBut", "wait 0.1");
        Assert.Equal("猛虎战车", p.Text("Canvas/BuyCarUI/bg/flybg/info/name"));
        Assert.True(p.Shown(Car + "Mid/level"));
        Assert.Equal("10", p.Text("Canvas/TopUI/mond/Text"));
        Assert.Equal((2, 10), (p.Player.playerRoleId, p.Player.playerMond));
        Assert.Equal(2, p.Read<RoleBaseJson>("RoleBaseList.json").RoleBaseList.Count);
        p.Do("click Canvas/BuyCarUI/bg/flybg/btu", "wait 0.1");
        Assert.False(p.Shown("Canvas/BuyCarUI"));

        // A 40-pixel swipe right on the car goes back to car 1, and clicking the right neighbour
        // goes forward to car 2. Browsing owned cars changes playerRoleId each time.
        p.Do("drag " + Car + "Top/role/car/role 40 0", "wait 0.4");
        Assert.Equal("旋风战车", p.Text(Car + "Top/role/name"));
        Assert.Equal(1, p.Player.playerRoleId);
        p.Do("click " + Car + "Top/role/car/rightrole/role", "wait 0.4");
        Assert.Equal("猛虎战车", p.Text(Car + "Top/role/name"));
        Assert.Equal(2, p.Player.playerRoleId);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void ALockedCarShowsItsUnlockTextWithoutBuyButtonAndTooFewDiamondsShowTipUi()
    {
        // 20 diamonds is below the 30 price, so buying shows the tip and leaves the car, the
        // diamonds and the one-entry RoleBase list unchanged.
        Play p = Home(pl => { pl.playerLevel = 2; pl.playerLastLevel = 2; pl.playerMond = 20; });
        p.Do("click Canvas/MainUI/Bot/car", "wait 0.1", "click " + Car + "Top/role/rightbut", "wait 0.4");
        p.Do("click " + Car + "Bot/noBuy/buyBut");
        Assert.Equal("钻石不足 无法支付", p.Text("Canvas/TipUI(Clone)/mid/value"));
        Assert.Equal((1, 20), (p.Player.playerRoleId, p.Player.playerMond));
        Assert.Single(p.Read<RoleBaseJson>("RoleBaseList.json").RoleBaseList);

        // A -40 swipe moves on to the next car, which is locked: it shows its unlock text and no
        // buy button.
        p.Do("drag " + Car + "Top/role/car/role -40 0", "wait 0.4");
        Assert.Equal("需要解锁猛虎战车以及等级达到4级", p.Text(Car + "Bot/noBuy/not"));
        Assert.False(p.Shown(Car + "Bot/noBuy/buyBut"));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    // ---- 3. props ----

    [Fact]
    public void PropLevelsUpForMoneyAndIsSavedItsRowShowsTheDescriptionAndTheTopLevelIsRefused()
    {
        Play p = Home(pl => { pl.playerMoney = 1000; });
        p.Do("click Canvas/MainUI/Bot/prop", "wait 0.1");
        // The first row starts at level 1 priced 200. The upgrade leaves 1000 - 200 = 800, and the
        // next level costs 500.
        Assert.Equal("1", p.Text(PropRow + "lv/value"));
        Assert.Equal("200", p.Text(PropRow + "lvBut/Text"));

        // TrimEnd drops the final slash so the row itself is clicked, which puts its description
        // in the PropUI title.
        p.Do("click " + PropRow + "lvBut", "click " + PropRow.TrimEnd('/'));
        Assert.Equal("2", p.Text(PropRow + "lv/value"));
        Assert.Equal("500", p.Text(PropRow + "lvBut/Text"));
        Assert.True(On(p, PropRow + "lvBut/red"));
        Assert.Equal("吸取道具7秒", p.Text("Canvas/PropUI/Top/titlebg/title"));
        Assert.Equal(800, p.Player.playerMoney);
        // The saved PropId follows the row's level: 5 at level 1, 6 at level 2 and 7 at level 3.
        Assert.Equal(6, p.Read<PlayerPropJson>("playerPropList.json").playerPropList[0].PropId);

        p.Do("click " + PropRow + "lvBut");
        Assert.Equal("3", p.Text(PropRow + "lv/value"));
        // Level 3 is this row's top: 800 - 500 = 300 remains and a further click is refused.
        Assert.Contains("refused", p.Do("click " + PropRow + "lvBut"));
        Assert.Equal(300, p.Player.playerMoney);
        Assert.Equal(7, p.Read<PlayerPropJson>("playerPropList.json").playerPropList[0].PropId);

        // the second row, 火力, through item(Clone)#2
        string second = PropRow.Replace("item(Clone)/", "item(Clone)#2/");
        // The second row's upgrade takes the last 300 money and saves PropId 9 in the second list
        // entry.
        p.Do("click " + second + "lvBut");
        Assert.Equal(("火力", "2"), (p.Text(second + "name"), p.Text(second + "lv/value")));
        Assert.Equal(0, p.Player.playerMoney);
        Assert.Equal(9, p.Read<PlayerPropJson>("playerPropList.json").playerPropList[1].PropId);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void PropShortOfMoneyShowsTipUiAndChangesNothing()
    {
        Play p = Home(pl => { pl.playerMoney = 100; });
        p.Do("click Canvas/MainUI/Bot/prop", "wait 0.1", "click " + PropRow + "lvBut");
        // The tip spawns inside the scroll Content, not at the Canvas root. Money 100 is under the
        // 200 price, so level 1 and PropId 5 stay.
        Assert.Equal("金块不足 无法支付", p.Text("Canvas/PropUI/Mid/ScrollView/Viewport/Content/TipUI(Clone)/mid/value"));
        Assert.Equal("1", p.Text(PropRow + "lv/value"));
        Assert.Equal(100, p.Player.playerMoney);
        Assert.Equal(5, p.Read<PlayerPropJson>("playerPropList.json").playerPropList[0].PropId);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    // ---- 4. drones ----

    [Fact]
    public void TheDroneBoxUnlocksADroneFor50ChipsWhichIsThenUpgradedForMoneyAndEquippedByItsRow()
    {
        Play p = Home(pl => { pl.playerChip = 110; pl.playerMoney = 100; });
        p.Do("click Canvas/MainUI/Bot/fly", "wait 0.1");
        // Before any drone is unlocked, the row's upgrade click is refused.
        Assert.Contains("refused", p.Do("click " + FlyRow + "lvBut"));

        // Each box click spends 50 chips. 110 - 50 = 60 unlocks the first drone, saved as GunId 1,
        // picked, max level 5 and equipped. 60 - 50 = 10 unlocks the second, and the third click,
        // at 10 chips, closes the box.
        p.Do("click Canvas/FlyGunBoxUI/bg/but", "wait 0.1");
        Assert.Equal("机枪无人机", p.Text("Canvas/FlyGunBoxUI/bg/flybg/info/name"));
        Assert.Equal("60", p.Text("Canvas/FlyGunUI/Top/chip/valuebg/value"));
        Assert.False(On(p, FlyRow + "lock"));
        Assert.Equal((60, 1, 1), (p.Player.playerChip, p.Player.playerFlyBoxId, p.Player.playerFlyGunId));
        PlayerFlyGun gun = p.Read<PlayerFlyGunJson>("playerFlyGunList.json").playerFlyGunList[0];
        Assert.Equal((1, 1, 5), (gun.GunId, gun.GunPick, gun.GunMaxLevel));
        p.Do("click Canvas/FlyGunBoxUI/bg/but", "wait 0.1");
        Assert.Equal("火箭无人机", p.Text("Canvas/FlyGunBoxUI/bg/flybg/info/name"));
        p.Do("click Canvas/FlyGunBoxUI/bg/but", "wait 0.1");
        Assert.False(p.Shown("Canvas/FlyGunBoxUI"));
        Assert.Equal(10, p.Player.playerChip);

        // The upgrade takes the whole 100 money, raising GunId 1 to 2 and the row to level 2.
        p.Do("click " + FlyRow + "lvBut");
        Assert.Equal("2", p.Text(FlyRow + "lv/value"));
        Assert.Equal(0, p.Player.playerMoney);
        Assert.Equal(2, p.Read<PlayerFlyGunJson>("playerFlyGunList.json").playerFlyGunList[0].GunId);

        // Clicking the row's item equips it: playerFlyGunId follows GunId 2, and the row shows
        // surei.
        p.Do("click " + FlyRow + "item");
        Assert.Equal(2, p.Player.playerFlyGunId);
        Assert.True(On(p, FlyRow + "surei"));

        // the second drone won, through item(Clone)#2
        string second = FlyRow.Replace("item(Clone)/", "item(Clone)#2/");
        // Equipping the second drone, saved as GunId 16, clears surei on the first row, so only
        // one row is marked.
        p.Do("click " + second + "item");
        Assert.Equal(16, p.Player.playerFlyGunId);
        Assert.True(On(p, second + "surei"));
        Assert.False(On(p, FlyRow + "surei"));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void UnderFiftyChipsNoDroneBoxOpensAndAnUpgradeShortOfMoneyShowsTipUi()
    {
        // The saved list has drone 1 unlocked and equipped and drone 16 not yet won. 40 chips is
        // under the 50 a box needs, so FlyGunBoxUI stays closed.
        Play p = Home(pl => { pl.playerChip = 40; pl.playerMoney = 50; pl.playerFlyGunId = 1; },
            q => q.Write("playerFlyGunList.json", "{\"playerFlyGunList\":[{\"GunId\":1,\"GunPick\":1,\"GunMaxLevel\":5},{\"GunId\":16,\"GunPick\":0,\"GunMaxLevel\":0}]}"));
        p.Do("click Canvas/MainUI/Bot/fly", "wait 0.1");
        Assert.False(p.Shown("Canvas/FlyGunBoxUI"));

        p.Do("click " + FlyRow + "lvBut");
        // Money 50 falls short of the upgrade, so the tip spawns inside the scroll Content and
        // chips, money and GunId stay unchanged.
        Assert.Equal("金块不足 无法支付", p.Text("Canvas/FlyGunUI/Mid/ScrollView/Viewport/Content/TipUI(Clone)/mid/value"));
        Assert.Equal("1", p.Text(FlyRow + "lv/value"));
        Assert.Equal((40, 50), (p.Player.playerChip, p.Player.playerMoney));
        Assert.Equal(1, p.Read<PlayerFlyGunJson>("playerFlyGunList.json").playerFlyGunList[0].GunId);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    // ---- 5. level-up reward ----

    [Fact]
    public void LevelUpScreenPaysTheGainedLevelsRewardsAndItsSureButtonSavesTheLastLevel()
    {
        // Level 4 after last level 1 opens UpLevelUI on MainUI. Its sure button is refused until
        // after a 2 s wait, when the slider text shows 4.
        Play p = Home(pl => { pl.playerLevel = 4; pl.playerLastLevel = 1; pl.playerMoney = 0; pl.playerMond = 0; pl.playerChip = 0; });
        Assert.True(p.Shown("Canvas/UpLevelUI"));
        Assert.Contains("refused", p.Do("click Canvas/UpLevelUI/bg/sure"));

        p.Do("wait 2");
        Assert.Equal("4", p.Text("Canvas/UpLevelUI/bg/sliderbg/lv"));
        p.Do("click Canvas/UpLevelUI/bg/sure");
        // The gained levels' rewards are paid together: 500 money, 10 diamonds and 50 shown as
        // prop_41, which the saved player holds as 50 chips.
        Assert.Equal("prop_41", Sprite(p, "Canvas/RewardBoxUI(Clone)/bg/reward/item3/0"));
        Assert.Equal("50", p.Text("Canvas/RewardBoxUI(Clone)/bg/reward/item3/0/value"));
        Assert.Equal("500", p.Text("Canvas/TopUI/money/Text"));
        Assert.Equal("10", p.Text("Canvas/TopUI/mond/Text"));

        p.Do("click Canvas/RewardBoxUI(Clone)/bg", "wait 0.5");
        Assert.False(p.Shown("Canvas/RewardBoxUI(Clone)"));
        Assert.Equal("MainUI", UICanvasSpawner.spawn.GetNowObj().name);
        Player saved = p.Player;
        // The saved playerLastLevel is 4 once the sure button has been used and the box closed.
        Assert.Equal((4, 500, 10, 50), (saved.playerLastLevel, saved.playerMoney, saved.playerMond, saved.playerChip));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    // ---- 6. daily and timed tasks ----

    [Fact]
    public void AFinishedDailyTaskIsClaimedAndCoolsDownAnExpiredOneIsReplacedAndUnfinishedOnesHaveNoClaim()
    {
        // The isFinish codes as these tests use them: 2 claimable, 1 claimed and cooling down, 3
        // unfinished. Task 2 was claimed 10900 s ago, past a 3-hour (10800 s) cooldown, so it is
        // replaced by an unfinished task shown as 0/1.
        string list = "{\"playerTaskOmList\":[{\"id\":1,\"type\":6,\"beginTime\":0,\"num\":1,\"isFinish\":2},"
            + "{\"id\":2,\"type\":11,\"beginTime\":" + (Now() - 10900) + ",\"num\":0,\"isFinish\":1},"
            + "{\"id\":3,\"type\":2,\"beginTime\":0,\"num\":4,\"isFinish\":3}]}";
        Play p = Home(pl => { pl.playerMoney = 0; pl.playerMond = 0; }, q => q.Write("playerTaskOmList.json", list));
        p.Do("click Canvas/MainUI/Mid/task", "wait 0.1");
        // Below level 15 the timed-task panel stays hidden.
        Assert.False(p.Shown("Canvas/TaskUI/Top/taskimbg"));
        Assert.Equal("出征", p.Text("Canvas/TaskUI/Mid/level/item0/finish/title"));
        Assert.Equal("改装", p.Text("Canvas/TaskUI/Mid/level/item1/finish/title"));
        Assert.Equal("0/1", p.Text("Canvas/TaskUI/Mid/level/item1/finish/num"));
        Assert.Equal("4/10", p.Text("Canvas/TaskUI/Mid/level/item2/finish/num"));
        // The unfinished task's claim button is inactive, and the printed output says so.
        Assert.Contains("inactive", p.Do("click Canvas/TaskUI/Mid/level/item2/finish/but"));

        // Claiming task 1 pays 200 money and 5 diamonds and starts its cooldown, whose countdown
        // shows 02:59:5x in its first 10 s. The save resets num to 0, sets isFinish to 1 and sets
        // beginTime to now.
        p.Do("click Canvas/TaskUI/Mid/level/item0/finish/but", "wait 1");
        Assert.True(p.Shown("Canvas/RewardBoxUI(Clone)"));
        Assert.Equal("200", p.Text("Canvas/TopUI/money/Text"));
        Assert.Equal("5", p.Text("Canvas/TopUI/mond/Text"));
        Assert.True(p.Shown("Canvas/TaskUI/Mid/level/item0/timeout"));
        Assert.StartsWith("02:59:5", p.Text("Canvas/TaskUI/Mid/level/item0/timeout/time"));

        PlayerTaskOm[] saved = p.Read<PlayerTaskOmJson>("playerTaskOmList.json").playerTaskOmList.ToArray();
        Assert.Equal((1, 0), (saved[0].isFinish, saved[0].num));
        // The 60 s window allows for the time the test itself takes.
        Assert.InRange(saved[0].beginTime, Now() - 60, Now());
        Assert.Equal(3, saved[1].isFinish);
        Assert.Equal((200, 5), (p.Player.playerMoney, p.Player.playerMond));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void FromLevelFifteenTheFinishedTimedTaskIsClaimedForItsReward()
    {
        // Timed task 1 begins now with num 3 and isFinish 2, so at level 15 it shows as 3/3 and
        // can be claimed.
        string list = "{\"playerTaskImList\":[{\"id\":1,\"type\":1,\"beginTime\":" + Now() + ",\"num\":3,\"isFinish\":2},"
            + "{\"id\":2,\"type\":2,\"beginTime\":0,\"num\":0,\"isFinish\":0}]}";
        Play p = Home(pl => { pl.playerLevel = 15; pl.playerLastLevel = 15; pl.playerMoney = 0; pl.playerMond = 0; },
            q => q.Write("playerTaskImList.json", list));
        p.Do("click Canvas/MainUI/Mid/task", "wait 0.1");
        Assert.Equal("收集零件", p.Text("Canvas/TaskUI/Top/taskimbg/title"));
        Assert.Equal("3/3", p.Text("Canvas/TaskUI/Top/taskimbg/num"));

        // Claiming swaps taskimbg for notaskimbg and pays 200 money and 5 diamonds. It also saves
        // the task as 1 and sets isOpenTaskIm to 1.
        p.Do("click Canvas/TaskUI/Top/taskimbg/but", "wait 0.1");
        Assert.True(p.Shown("Canvas/RewardBoxUI(Clone)"));
        Assert.True(p.Shown("Canvas/TaskUI/Top/notaskimbg"));
        Assert.False(p.Shown("Canvas/TaskUI/Top/taskimbg"));
        Assert.Equal("200", p.Text("Canvas/TopUI/money/Text"));
        Assert.Equal(1, p.Read<PlayerTaskImJson>("playerTaskImList.json").playerTaskImList[0].isFinish);
        Player saved = p.Player;
        Assert.Equal((1, 200, 5), (saved.isOpenTaskIm, saved.playerMoney, saved.playerMond));
        Assert.DoesNotContain("Exception", p.Printed);
    }
}
