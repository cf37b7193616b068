/*
 * Drives the home screen through the test host. Each test boots a game with Play.Boot, sometimes
 * editing the new player, then sends click, wait and key commands with Do. It then checks screen
 * paths, texts, sprites, the player the host reports and the saved JSON files. Front asks
 * UICanvasSpawner which screen is in front, and the other helpers read Image and RectTransform
 * state at a path. A saved state takes effect only when its file is written and Restart follows;
 * Save does both for player.json. Waits in the commands let timed transitions and popups finish
 * before the asserts run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Home screen jobs, part 1: tutorial, name, check-in, shop, top bar, settings, back key.
/// </summary>
public class HomeOneTests
{
    /// <summary>
    /// Paths start at Canvas. The (Clone) ones are popups spawned at run time, and several tests
    /// assert that Find returns null for them once they have closed.
    /// </summary>
    const string Make = "Canvas/MakeUI(Clone)";
    /// <summary>
    /// Shop ends in a slash so an item path such as item1/child/but can be appended directly.
    /// </summary>
    const string Shop = "Canvas/ShopUI/Mid/ScrollView/Viewport/Content/";
    const string Box = "Canvas/RewardBoxUI(Clone)";
    const string Back = "Canvas/BackUI(Clone)";

    // ---- jobs ----

    [Fact]
    public void TutorialStepGrantsItsRewardOpensItsScreenAndTheHighlightedButtonEndsTheList()
    {
        // Boot takes an edit for the new player; with playerMakeGuide set to 2, the tutorial
        // bubble shows the speech asserted on the next line.
        Play p = Play.Boot(pl => pl.playerMakeGuide = 2);
        Assert.Equal("送你30钻石，去改装战车吧", p.Text(Make + "/bg/left/speak/value"));
        // One click on the bubble background opens CarUI, pays the 30 diamonds and shows them in a
        // reward box and in the top bar at once. The step counter only moves on to 3 after the box
        // is closed.
        p.Do("click " + Make + "/bg", "wait 0.1");
        Assert.Equal("CarUI", Front());
        Assert.True(p.Shown(Box + "/bg/reward/item1"));
        Assert.Equal("30", p.Text("Canvas/TopUI/mond/Text"));
        Assert.Equal(30, p.Player.playerMond);
        p.Do("click " + Box + "/bg", "wait 0.5");
        Assert.Equal(3, p.Player.playerMakeGuide);
        // A finished tutorial bubble is moved off to x = -10000 rather than destroyed, which is
        // what Parked checks.
        Assert.True(Parked(p, Make));

        // Save writes the edited player and restarts, so step 8 comes back from the file; the task
        // button then opens TaskUI and advances the step to 9.
        Player player = p.Player;
        player.playerMakeGuide = 8;
        Save(p, player);
        Assert.Equal("每日任务在这里领取", p.Text(Make + "/bg/left/speak/value"));
        p.Do("click Canvas/MainUI/Mid/task", "wait 0.1");
        Assert.Equal("TaskUI", Front());
        Assert.Equal(9, p.Player.playerMakeGuide);
        Assert.True(Parked(p, Make));
    }

    [Fact]
    public void NameUiFromTheTutorialSavesTheDiceNameAndChosenIcon()
    {
        // With no edit the player starts at guide step 0. Two clicks a second apart pass the first
        // two speeches, and NameUI opens with the step at 1.
        Play p = Play.Boot();
        Assert.Equal("欢迎，车手！", p.Text(Make + "/bg/mid/value"));
        p.Do("click " + Make + "/bg", "wait 1", "click " + Make + "/bg", "wait 0.1");
        Assert.Equal("NameUI", Front());
        Assert.Equal(1, p.Player.playerMakeGuide);

        // The dice must pick one of the comma-separated names in this StreamingAssets file, so the
        // test loads the same list to check against.
        string[] names = File.ReadAllText(Path.Combine(Engine.StreamingAssetsPath, "Android", "RankName.txt")).Split(',');
        p.Do("click Canvas/NameUI/bg/dice");
        string name = p.Text("Canvas/NameUI/bg/namebg/name");
        Assert.Contains(name, names);
        p.Do("click Canvas/NameUI/bg/iconbg/icon3");
        // Choosing an icon moves the shared yes marker onto it, so equal local positions mean
        // icon3 is the one selected.
        Assert.Equal(p.Find("Canvas/NameUI/bg/iconbg/icon3").transform.localPosition, p.Find("Canvas/NameUI/bg/iconbg/yes").transform.localPosition);
        p.Do("click Canvas/NameUI/bg/sure", "wait 0.1");

        Assert.Equal("MainUI", Front());
        Assert.Equal(name, p.Text("Canvas/MainUI/Top/iconbg/name"));
        Assert.Equal("icon3", p.Find("Canvas/MainUI/Top/iconbg/icon").GetComponent<Image>().sprite.name);
        // The name and icon index 3 must reach the saved player, not only MainUI's top bar.
        Assert.Equal((name, 3), (p.Player.playerName, p.Player.playerIcon));
    }

    [Fact]
    public void CheckInSavesTheChosenItemAndPaysItAtTheNextCheckIn()
    {
        // Step 12 is past the tutorial, and a game at that step opens on CheckInUI with no reward
        // box yet.
        Play p = Play.Boot(pl => pl.playerMakeGuide = 12);
        Assert.Equal("CheckInUI", Front());
        Assert.Null(p.Find(Box));
        p.Do("click Canvas/CheckInUI/mid/item/1", "click Canvas/CheckInUI/bot/but", "wait 0.1");
        Assert.Equal("MainUI", Front());
        CheckInJson saved = CheckIn(p);
        // Choosing item 1 saves check-in id 0 with prop 3 and amount 5 but pays nothing now; the
        // payment comes at the next day's check-in.
        Assert.Equal((0, 3, 5), (saved.id, saved.propid, saved.num));

        // The last check-in a day and a half ago.
        saved.time -= 129600;
        // 129600 s is 36 × 3600. Writing the earlier time and restarting makes the last check-in
        // fall on a past day. CheckInUI comes back, the saved 5 diamonds are paid and shown as
        // zs_01, and the saved id moves to 1.
        p.Write("CheckIn.json", saved);
        p.Restart();
        Assert.Equal("CheckInUI", Front());
        Assert.Equal("1", SpriteOf(p, Box + "/bg/logo"));
        Assert.Equal("zs_01", SpriteOf(p, Box + "/bg/reward/item1/0"));
        Assert.Equal(5, p.Player.playerMond);
        Assert.Equal("1060", p.Text("Canvas/CheckInUI/mid/item/0/num"));
        Assert.Equal(1, CheckIn(p).id);
    }

    [Fact]
    public void ShopDiamondItemsGrantTheirPropsAndTheRealMoneyItemOnlyShowsNopay()
    {
        // Starting from 100 diamonds and the default 800 money, item1 takes 10 diamonds and adds
        // 300 money: 100 - 10 = 90 and 800 + 300 = 1100.
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 1; pl.playerMond = 100; });
        p.Do("click Canvas/MainUI/Bot/shop", "click " + Shop + "item1/child/but", "wait 0.1");
        Assert.Equal("2", SpriteOf(p, Box + "/bg/logo"));
        Assert.Equal(("90", "1100"), (p.Text("Canvas/TopUI/mond/Text"), p.Text("Canvas/TopUI/money/Text")));
        Assert.Equal((90, 1100), (p.Player.playerMond, p.Player.playerMoney));
        p.Do("click " + Box + "/bg", "wait 0.5");

        // The lucky bag: three of its four entries.
        p.Do("click " + Shop + "item5/child", "wait 0.1");
        // The bag's reward box lists three entries under item3/0 to item3/2. They must be distinct
        // and drawn from the four sprites named below.
        string[] got = Enumerable.Range(0, 3).Select(i => SpriteOf(p, Box + "/bg/reward/item3/" + i)).ToArray();
        Assert.Equal(3, got.Distinct().Count());
        Assert.Subset(new[] { "cp_01", "zs_01", "prop_41", "prop_64" }.ToHashSet(), got.ToHashSet());
        // Only a diamond entry adds to playerMond, by the amount its value text shows; with none
        // drawn, diamonds stays 0. The bag costs 30, since 90 - 30 = 60 before that bonus.
        int diamonds = 0;
        for (int i = 0; i < 3; i++)
            if (got[i] == "zs_01") diamonds = int.Parse(p.Text(Box + "/bg/reward/item3/" + i + "/value"));
        Assert.Equal(60 + diamonds, p.Player.playerMond);
        p.Do("click " + Box + "/bg", "wait 0.5");

        // Item6 is checked against the balances the bag left, since the bag's diamond draw varies.
        // It takes 50 diamonds, adds 500 money and sets max fuel to 10.
        int mond = p.Player.playerMond, money = p.Player.playerMoney;
        p.Do("click " + Shop + "item6/child/but", "wait 0.1");
        Assert.Equal((10, mond - 50, money + 500), (p.Player.playerMaxPhy, p.Player.playerMond, p.Player.playerMoney));
        p.Do("click " + Box + "/bg", "wait 0.5");

        mond = p.Player.playerMond;
        // Item3/0 only enables the nopay image for about a second. It spawns no reward box and
        // leaves both balances as item6 left them.
        p.Do("click " + Shop + "item3/0/but");
        Assert.True(p.Find("Canvas/ShopUI/nopay").GetComponent<Image>().enabled);
        Assert.Null(p.Find(Box));
        p.Do("wait 1.1");
        Assert.False(p.Find("Canvas/ShopUI/nopay").GetComponent<Image>().enabled);
        Assert.Equal((mond, money + 500), (p.Player.playerMond, p.Player.playerMoney));
    }

    [Fact]
    public void TopBarButtonsOpenTheShopTypesBackReturnsAndFuelRisesEvery1800s()
    {
        // The timestamp is taken once so the expected fuel time can be computed from the same
        // value.
        long now = Utils.ConvertDateTimeLong(DateTime.Now);
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 1; pl.playerPhy = 3; pl.playerPhyTime = now - 2000; });
        Assert.Equal("4/5", p.Text("Canvas/TopUI/phy/Text"));
        Assert.EndsWith("后+1", p.Text("Canvas/TopUI/phy/timebg/value"));
        // 2000 s have passed, so one 1800 s step is added: fuel 3 becomes 4, and the stored time
        // moves forward by 1800 to now - 200. That keeps the 200 s already waited counting toward
        // the next point.
        Assert.Equal((4, now - 200), (p.Player.playerPhy, p.Player.playerPhyTime));
        Assert.False(BackShown(p));

        // The fuel button opens ShopUI on its fuel page, while the money and diamond buttons open
        // the scroll-view page. ShopUI/Bot is clicked before each following top-bar button.
        p.Do("click Canvas/TopUI/phy/but", "wait 0.1");
        Assert.Equal("ShopUI", Front());
        Assert.True(p.Shown("Canvas/ShopUI/Mid/shopphy") && !p.Shown("Canvas/ShopUI/Mid/ScrollView"));
        Assert.False(BackShown(p));
        p.Do("click Canvas/ShopUI/Bot", "click Canvas/TopUI/money/but", "wait 0.1");
        Assert.True(p.Shown("Canvas/ShopUI/Mid/ScrollView") && !p.Shown("Canvas/ShopUI/Mid/shopphy"));
        p.Do("click Canvas/ShopUI/Bot", "click Canvas/TopUI/mond/but", "wait 0.1");
        Assert.Equal("ShopUI", Front());

        // The top-bar back button is hidden on MainUI and ShopUI but enabled on SettingUI.
        // Clicking it returns to MainUI and hides it again.
        p.Do("click Canvas/ShopUI/Bot", "click Canvas/MainUI/Mid/setting", "wait 0.1");
        Assert.True(BackShown(p));
        p.Do("click Canvas/TopUI/backbut", "wait 0.1");
        Assert.Equal("MainUI", Front());
        Assert.False(BackShown(p));
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundAndTheNextStartAppliesThem()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 1);
        p.Do("click Canvas/MainUI/Mid/setting", "wait 0.1");
        const string music = "Canvas/SettingUI/bg/music/musicbg/musicbut", sound = "Canvas/SettingUI/bg/music/soundbg/musicbut";
        // Music starts as (false, true). One click swaps both images, clears SoundController's
        // flag and stores 0 in the player's isMusic while isSound stays 1.
        Assert.Equal((false, true), OnOff(p, music));
        p.Do("click " + music);
        Assert.False(SoundController.controller._IsMusic);
        Assert.Equal((true, false), OnOff(p, music));
        Assert.Equal((0, 1), (p.Player.isMusic, p.Player.isSound));
        p.Do("click " + sound);
        Assert.False(SoundController.controller._IsSound);
        Assert.Equal((true, false), OnOff(p, sound));
        Assert.Equal((0, 0), (p.Player.isMusic, p.Player.isSound));

        // After Restart the stored 0s are applied: both flags stay false, the background
        // AudioSource does not play, and the settings screen still shows the switched state.
        p.Restart();
        Assert.False(SoundController.controller._IsMusic);
        Assert.False(SoundController.controller._IsSound);
        Assert.False(p.Find("SoundController/bg").GetComponent<AudioSource>().isPlaying);
        p.Do("click Canvas/MainUI/Mid/setting", "wait 0.1");
        Assert.Equal((true, false), OnOff(p, music));
    }

    [Fact]
    public void BackKeyAsksOnOtherScreensAndSendsTheExitRequestOnMainUi()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 1);
        // On MainUI the escape key sends the exit request, seen only as GameExit() in the printed
        // output. No BackUI opens and the host is not told to quit.
        string printed = p.Do("key escape");
        Assert.Contains("GameExit()", printed);
        Assert.Null(p.Find(Back));
        Assert.False(p.Host.Quit);

        // Two escapes on SettingUI still leave a single BackUI, so a repeated press does not stack
        // popups.
        p.Do("click Canvas/MainUI/Mid/setting", "key escape", "key escape");
        Assert.Equal("是否返回主页", p.Text(Back + "/bg/title"));
        Assert.Single(p.Find("Canvas").GetComponentsInChildren<RectTransform>(), t => t.name == "BackUI(Clone)");
        p.Do("click " + Back + "/bg/cancel", "wait 0.1");
        Assert.Null(p.Find(Back));
        Assert.Equal("SettingUI", Front());

        // Sure closes the popup and goes back to MainUI, whereas cancel stayed on SettingUI.
        p.Do("key escape", "click " + Back + "/bg/sure", "wait 0.1");
        Assert.Null(p.Find(Back));
        Assert.Equal("MainUI", Front());
    }

    // ---- harmless mistakes ----

    [Fact]
    public void TutorialIgnoresABackgroundClickInItsFirstHalfSecond()
    {
        Play p = Play.Boot();
        // The next step shows 0.3 s after the click and takes a click 0.5 s later.
        p.Do("click " + Make + "/bg", "wait 0.6", "click " + Make + "/bg", "wait 0.1");
        Assert.Equal("先给自己起个名字吧", p.Text(Make + "/bg/right/speak/value"));
        Assert.Equal("MainUI", Front());
        Assert.Equal(0, p.Player.playerMakeGuide);
        p.Do("wait 0.2", "click " + Make + "/bg", "wait 0.1");
        Assert.Equal("NameUI", Front());
    }

    [Fact]
    public void CheckInIsNotOfferedAgainTheSameDay()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 12);
        // Clicking the check-in button with no item chosen still closes CheckInUI. After a restart
        // on the same day it is not offered and no reward box appears.
        p.Do("click Canvas/CheckInUI/bot/but", "click Canvas/MainUI/Mid/setting", "click Canvas/TopUI/backbut", "wait 0.1");
        Assert.Equal("MainUI", Front());
        p.Restart();
        Assert.Equal("MainUI", Front());
        Assert.Null(p.Find(Box));
    }

    [Fact]
    public void ShopItemDearerThanTheDiamondsShowsATipAndChargesNothing()
    {
        // A default player has 0 diamonds and 800 money, so item1's diamond price brings up the
        // tip, no reward box and unchanged balances.
        Play p = Play.Boot();
        p.Do("click Canvas/MainUI/Bot/shop", "click " + Shop + "item1/child/but", "wait 0.1");
        Assert.Equal("钻石不足 无法支付", p.Text("Canvas/TipUI(Clone)/mid/value"));
        Assert.Null(p.Find(Box));
        Assert.Equal((0, 800), (p.Player.playerMond, p.Player.playerMoney));
        Assert.Equal("0", p.Text("Canvas/TopUI/mond/Text"));
    }

    // ---- helpers ----

    static string Front()
    {
        // Gives the name of the GameObject that UICanvasSpawner.spawn reports as the current
        // screen.
        return UICanvasSpawner.spawn.GetNowObj().name;
    }

    static bool Parked(Play p, string path)
    {
        // Find must succeed here, so the object still has to exist, only moved to x -10000.
        return p.Find(path).GetComponent<RectTransform>().anchoredPosition3D.x == -10000;
    }

    static bool BackShown(Play p)
    {
        // Here the back button counts as visible when its Image is enabled, not by whether the
        // GameObject is active.
        return p.Find("Canvas/TopUI/backbut").GetComponent<Image>().enabled;
    }

    static string SpriteOf(Play p, string path)
    {
        return p.Find(path).GetComponent<Image>().sprite.name;
    }

    static (bool, bool) OnOff(Play p, string button)
    {
        // The tuple order is (on image enabled, off image enabled).
        return (p.Find(button + "/on").GetComponent<Image>().enabled, p.Find(button + "/off").GetComponent<Image>().enabled);
    }

    static CheckInJson CheckIn(Play p)
    {
        return p.Read<CheckInJson>("CheckIn.json");
    }

    static void Save(Play p, Player player)
    {
        // The write has to come before Restart, because the restart is what makes the game use the
        // edited player.json.
        File.WriteAllText(p.File("player.json"), JsonUtility.ToJson(player));
        p.Restart();
    }
}
