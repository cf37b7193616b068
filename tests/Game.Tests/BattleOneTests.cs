using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Battle jobs, part 1: starting the run, steering, shooting, drops, hazards, pause, revive, results.
/// Point 3 has no reachable boss, so runs there last as long as a test needs.
/// </summary>
public class BattleOneTests
{
    const string Key = "ZTdkNTNm";
    readonly ITestOutputHelper log;
    public BattleOneTests(ITestOutputHelper log) { this.log = log; }

    /// <summary>
    /// A save past the tutorials, on the given point, with the given war props (65, 66, 67) in stock;
    /// the start button pressed and the loading panel gone.
    /// </summary>
    static Play Battle(int point = 3, Action<Player> edit = null, int[] warProps = null)
    {
        Play p = Play.Boot(pl =>
        {
            pl.playerMakeGuide = 12;
            pl.playerPoint = point;
            if (edit != null) edit(pl);
        });
        if (warProps != null)
        {
            PlayerWarProp w = Read<PlayerWarProp>(p, "playerWarPropList.json");
            for (int i = 0; i < 3; i++)
                w.warPropList.Find(x => x.propId == 65 + i).propNum = warProps[i];
            File.WriteAllText(p.File("playerWarPropList.json"), StringEncryption.EncryptDES(JsonUtility.ToJson(w), Key));
            p.Restart();
        }
        p.Do("click Canvas/CheckInUI/bot/but", "wait 0.5", "click Canvas/MainUI/Bot/start", "wait 3");
        return p;
    }

    static T Read<T>(Play p, string file)
    {
        return JsonUtility.FromJson<T>(StringEncryption.DecryptDES(File.ReadAllText(p.File(file)), Key));
    }

    static List<T> All<T>() where T : Component
    {
        List<T> list = new List<T>();
        foreach (GameObject root in new List<GameObject>(Engine.Roots))
            list.AddRange(root.GetComponentsInChildren<T>(true));
        return list;
    }

    static bool Parked(Play p, string path)
    {
        return p.Find(path).transform.localPosition.x == -10000f;
    }

    static int Flying<T>(Func<T, bool> flying) where T : Component
    {
        return All<T>().FindAll(x => flying(x)).Count;
    }

    static int PlayerBullets()
    {
        return Flying<BulletObj>(b => b.getBulletState() == 1 && b.gun.GunArms == 1 && b.transform.position.y > -5f);
    }

    static float CarX(Play p)
    {
        return p.Find("roleParent").transform.position.x;
    }

    /// <summary>
    /// One finger drags the car to world x (the car follows the finger x 1.1; 100 px is one world unit).
    /// </summary>
    static void SteerTo(Play p, float x)
    {
        float to = 360f + (x - CarX(p)) / 1.1f * 100f;
        p.Do("touch 360 640", "move " + to.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 640", "up");
    }

    static float Hp(Play p)
    {
        return p.Find("Canvas/Player/blood").GetComponent<Image>().fillAmount;
    }

    /// <summary>
    /// Runs frame by frame, at most the given seconds, until a live object matches; null if none came.
    /// </summary>
    static T Await<T>(Play p, float seconds, Func<T, bool> match) where T : Component
    {
        for (float t = 0; t < seconds; t += 0.02f)
        {
            T found = All<T>().Find(x => match(x));
            if (found != null)
                return found;
            p.Do("wait 0.02");
        }
        return null;
    }

    static float Above(Play p, Component c)
    {
        return c.transform.position.y - p.Find("roleParent").transform.position.y;
    }

    /// <summary>
    /// Steers into a plain rock that is about to pass the car beside it (before the guns can break it).
    /// </summary>
    static JewelObj RamARock(Play p, float seconds)
    {
        JewelObj rock = Await<JewelObj>(p, seconds, j => j.getJewelState() != 0 && j._Jewel.JewelType != 1111 && j._Jewel.JewelType != 1109
            && Above(p, j) > 1.3f && Above(p, j) < 1.6f && Math.Abs(j.transform.position.x - CarX(p)) > 1.2f);
        SteerTo(p, rock.transform.position.x);
        return rock;
    }

    static void Lose(Play p)
    {
        GribObj net = Await<GribObj>(p, 12f, g => g._State != 0 && g.transform.position.y < 6f);
        SteerTo(p, net.transform.position.x);
        Await<UIWarRebirht>(p, 4f, r => r.transform.localPosition.x != -10000f);
    }

    [Fact]
    public void RamsAndEnemyBulletsCostHpAndANetLosesTheRun()
    {
        Play p = Battle();
        p.Do("touch 360 300", "up");
        BulletObj shot = Await<BulletObj>(p, 6f, b => b.getBulletState() == 1 && b.gun.GunArms == 3 && Above(p, b) > 0.8f && Above(p, b) < 1.2f);
        SteerTo(p, shot.transform.position.x);
        p.Do("wait 0.2");
        float hp = Hp(p);
        Assert.True(hp < 1f);
        JewelObj rock = RamARock(p, 5f);
        p.Do("wait 0.1");
        Assert.Equal(0, rock.getJewelState());
        Assert.Equal(hp - 0.2f, Hp(p), 3);

        Lose(p);
        Assert.Equal(Timer.GameState.LOST, Timer.timer.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(p.Shown("Canvas/WarRebirthUI(Clone)/bg/but"));
        Assert.Equal("5", p.Text("Canvas/WarRebirthUI(Clone)/bg/but/value"));
        Vector3 falling = All<JewelObj>().Find(j => j.getJewelState() != 0).transform.position;
        p.Do("wait 0.5");
        Assert.Equal(falling, All<JewelObj>().Find(j => j.getJewelState() != 0).transform.position);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void HitsWhileChargingCostNothing()
    {
        Play p = Battle(warProps: new[] { 0, 1, 0 });
        p.Do("click Canvas/WarPropUI/level/1/but", "touch 360 300", "up");
        string score = p.Text("Canvas/Player/IntegralText");
        JewelObj rock = RamARock(p, 3f);
        p.Do("wait 0.1");
        Assert.Equal(0, rock.getJewelState());
        Assert.Equal(1f, Hp(p));
        Assert.NotEqual(score, p.Text("Canvas/Player/IntegralText"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
    }

    static void AwaitLoss(Play p, float seconds)
    {
        Await<UIWarRebirht>(p, seconds, r => r.transform.localPosition.x != -10000f);
    }

    [Fact]
    public void ReviveCostsRisingDiamondsAndResumesTheRunWithFullHp()
    {
        // Point 1: the first wave's rock (25) is shot, then the car waits at the edge for the bomb; the
        // rocks the revive clears take the score past 80% of the boss score, which calls up the marble rocks.
        Play p = Battle(1, pl => pl.playerMond = 100);
        p.Do("touch 360 300", "up", "wait 1");
        SteerTo(p, 3.1f);
        AwaitLoss(p, 15f);
        Assert.True(Hp(p) < 1f);
        Assert.Equal("25", p.Text("Canvas/Player/IntegralText"));
        p.Do("click Canvas/WarRebirthUI(Clone)/bg/but");
        Assert.Equal(95, p.Player.playerMond);
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Hp(p));
        Assert.Equal(new Vector3(0f, -4f, 0f), p.Find("roleParent").transform.position);
        Assert.True(Parked(p, "Canvas/WarRebirthUI(Clone)"));
        Assert.Equal("50", p.Text("Canvas/Player/IntegralText"));
        Assert.Empty(All<JewelObj>().FindAll(j => j.getJewelState() != 0 && j._Jewel.JewelType != 1118));
        Assert.Empty(All<GribObj>().FindAll(g => g._State != 0 && g.transform.position.y < 6.4f));
        // two seconds of invulnerability, shown on the car
        Assert.Contains(All<SpriteRenderer>(), r => r.enabled && r.sprite != null && r.sprite.name.StartsWith("shuangbei") && r.transform.IsChildOf(p.Find("roleParent").transform));

        SteerTo(p, 3.1f);
        AwaitLoss(p, 20f);
        Assert.Equal("30", All<UIWarRebirht>().FindLast(r => true).transform.Find("bg/but/value").GetComponent<Text>().text);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void TooFewDiamondsKeepTheRunLostAndDragsDoNothing()
    {
        Play p = Battle(edit: pl => pl.playerMond = 4);
        p.Do("touch 360 300", "up");
        Lose(p);
        p.Do("click Canvas/WarRebirthUI(Clone)/bg/but", "wait 0.1");
        Assert.Equal("钻石不足 无法支付", p.Text("Canvas/TipUI(Clone)/mid/value"));
        Assert.Equal(4, p.Player.playerMond);
        Assert.Equal(Timer.GameState.LOST, Timer.timer.gameState);
        Assert.False(Parked(p, "Canvas/WarRebirthUI(Clone)"));
        p.Do("touch 360 640", "move 460 640", "up");
        Assert.Equal(-10000f, CarX(p));
    }

    [Fact]
    public void Explore()
    {
        Play p = Battle(1, pl => pl.playerMond = 100);
        p.Do("touch 360 300", "up", "wait 1");
        SteerTo(p, 3.1f);
        for (int i = 0; i < 1500; i++)
        {
            p.Do("wait 0.02");
            string line = "t=" + (i*0.02f+1) + " " + Timer.timer.gameState + " hp=" + Hp(p) + " car=" + p.Find("roleParent").transform.position + " score=" + p.Text("Canvas/Player/IntegralText");
            int sum = 0;
            foreach (JewelObj j in All<JewelObj>()) if (j.getJewelState() != 0) { line += " [" + j.name + " " + j.transform.position + "]"; sum += (int)j._Jewel.JewelIntegral; }
            bool net = false;
            foreach (GribObj g in All<GribObj>()) if (g._State != 0) { line += " #grib " + g.transform.position; if (Math.Abs(Above(p, g) - 2f) < 0.1f) net = true; }
            foreach (BombObj g in All<BombObj>()) if (g.transform.position.y > -7 && g.transform.position.y < 8) line += " #bomb " + g.transform.position;
            if (net || i % 25 == 0) log.WriteLine((net ? "NET sum=" + sum + " " : "") + line);
            if (Timer.timer.gameState != Timer.GameState.PLAYING) break;
        }
    }

    [Fact]
    public void FirstTouchAfterTheLoadingPanelStartsTheRunWithTheChosenWarProp()
    {
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 12; pl.playerPoint = 3; });
        PlayerWarProp w = Read<PlayerWarProp>(p, "playerWarPropList.json");
        w.warPropList.Find(x => x.propId == 66).propNum = 1;
        File.WriteAllText(p.File("playerWarPropList.json"), StringEncryption.EncryptDES(JsonUtility.ToJson(w), Key));
        p.Restart();
        p.Do("click Canvas/CheckInUI/bot/but", "wait 0.5", "click Canvas/MainUI/Bot/start", "wait 1", "touch 360 300", "up");
        Assert.False(Parked(p, "Canvas/Load"));
        Assert.Equal(Timer.GameState.READYGO, Timer.timer.gameState);

        p.Do("wait 2", "click Canvas/WarPropUI/level/1/but");
        Assert.True(Parked(p, "Canvas/Load"));
        Assert.True(p.Find("Canvas/WarPropUI/level/1/gou").GetComponent<Image>().enabled);
        Assert.Equal(0, Read<PlayerWarProp>(p, "playerWarPropList.json").warPropList.Find(x => x.propId == 66).propNum);
        Assert.Equal(0, PlayerBullets());

        p.Do("touch 360 300", "up", "wait 1");
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.True(Parked(p, "Canvas/Start"));
        Assert.True(Parked(p, "Canvas/WarPropUI"));
        Assert.True(p.Find("Canvas/opentouch").GetComponent<Image>().enabled);
        Assert.True(PlayerBullets() > 0);
        Assert.NotEmpty(All<JewelObj>().FindAll(j => j.getJewelState() != 0));
        Assert.Equal(-3.3f, p.Find("roleParent").transform.position.y, 2);   // the charge raises the car
        float distance = GameController.controller._RoleDistance;
        Assert.True(distance > 4f);
        p.Do("wait 5.5");
        Assert.True(GameController.controller._RoleDistance > distance + 20f);
        Assert.NotEmpty(All<GribObj>().FindAll(g => g.transform.position.y < 12f));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void ASecondTouchStartsNothingTwice()
    {
        Play p = Battle();
        p.Do("touch 360 300", "up", "wait 1");
        Assert.Empty(All<JewelObj>().FindAll(j => j.getJewelState() != 0 && j.transform.position.y > 7f));
        p.Do("touch 360 300", "up");
        // A second start would send a rock wave at once; the next one is due 2.5 s after the first.
        Assert.Empty(All<JewelObj>().FindAll(j => j.getJewelState() != 0 && j.transform.position.y > 7f));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
    }
}
