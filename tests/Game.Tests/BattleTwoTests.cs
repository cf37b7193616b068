using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Battle jobs, part 2: the boss and the win, pillar, flight, war props, war shop, battle tasks, the battle tutorial and
/// the back key, driven through the host as a player would (touch, move, click, key).
/// </summary>
public class BattleTwoTests
{
    const string Key = "ZTdkNTNm";

    // A save past the tutorial on the level's battle screen, 3 s after the start button: WarPropUI up, the first touch
    // not yet given. files changes the other save files (then the game starts again on them).
    static Play Battle(Action<Player> edit = null, Action<Play> files = null)
    {
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 12; if (edit != null) edit(pl); });
        if (files != null)
        {
            files(p);
            p.Restart();
        }
        if (p.Shown("Canvas/CheckInUI"))
            p.Do("click Canvas/CheckInUI/bot/but");
        p.Do("click Canvas/MainUI/Bot/start", "wait 3");
        return p;
    }

    static string Read(Play p, string name)
    {
        return StringEncryption.DecryptDES(File.ReadAllText(p.File(name)), Key);
    }

    static void Write(Play p, string name, string json)
    {
        File.WriteAllText(p.File(name), StringEncryption.EncryptDES(json, Key));
    }

    static void MainTask(Play p, int id)
    {
        PlayerMainTaskJson tasks = JsonUtility.FromJson<PlayerMainTaskJson>(Read(p, "playerMainTaskList.json"));
        tasks.id = id;
        Write(p, "playerMainTaskList.json", JsonUtility.ToJson(tasks));
    }

    static PlayerMainTask SavedMainTask(Play p)
    {
        PlayerMainTaskJson tasks = JsonUtility.FromJson<PlayerMainTaskJson>(Read(p, "playerMainTaskList.json"));
        return tasks.playerMainTaskList[tasks.id - 1];
    }

    // Runs the game in steps of 0.1 s until the condition holds (at most the given seconds of game time).
    static bool Until(Play p, Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (done())
                return true;
            p.Do("wait 0.1");
        }
        return done();
    }

    static bool OnScreen(Play p, string path)
    {
        return p.Shown(path) && p.Find(path).transform.localPosition == Vector3.zero;
    }

    static float Blood(Play p)
    {
        return p.Find("Canvas/Player/blood").GetComponent<Image>().fillAmount;
    }

    static int Score(Play p)
    {
        return int.Parse(p.Text("Canvas/Player/IntegralText"));
    }

    static bool Firing(Play p)
    {
        return p.Find("roleParent/role/MainGun").GetComponent<GunObj>().IsInvoking("CreateShoot");
    }

    static IEnumerable<JewelObj> Rocks(int id)
    {
        foreach (List<JewelObj> list in JewelSpawner.spawn.JewelScriptDic.Values)
            foreach (JewelObj j in list)
                if (j.getJewelState() != 0 && j.jewel.JewelId == id)
                    yield return j;
    }

    // ---- the player's finger: the car follows it sideways, keeping clear of nets and falling bombs ----

    float finger = 360;

    static bool Clear(float x, float carY)
    {
        foreach (GribObj g in GribSpawner.spawn.GribScriptList)
        {
            Vector3 n = g.transform.position;
            if (g._State != 0 && n.y > carY - 1.5f && n.y < carY + 5f && Mathf.Abs(n.x - x) < 1f)
                return false;
        }
        foreach (BombObj b in GribSpawner.spawn.BombScriptList)
        {
            Vector3 n = b.transform.position;
            if (b.GetBombState() != 0 && n.y > carY - 1.5f && n.y < carY + 8f && Mathf.Abs(n.x - x) < 1f)
                return false;
        }
        return true;
    }

    // One frame: the finger moves so that the car goes to the clear x nearest to want.
    void Drive(Play p, float want)
    {
        Transform car = p.Find("roleParent").transform;
        float x = want;
        for (int i = -31; i <= 31; i++)
            if (Clear(i * 0.1f, car.position.y) && (!Clear(x, car.position.y) || Mathf.Abs(i * 0.1f - want) < Mathf.Abs(x - want)))
                x = i * 0.1f;
        float dx = Mathf.Clamp(x, -3.1f, 3.1f) - car.position.x;
        if (Mathf.Abs(dx) < 0.05f)
        {
            p.Do("wait 0.02");
            return;
        }
        if (finger + dx * 100f / 1.1f < 0 || finger + dx * 100f / 1.1f > 720)
        {
            finger = 360;
            p.Do("up", "touch 360 1000");
        }
        // 100 pixels a world unit; the car moves 1.1 times the finger.
        finger += dx * 100f / 1.1f;
        p.Do("move " + finger.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " 1000");
    }

    bool DriveUntil(Play p, Func<Vector3, float> want, Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds / 0.02f; frame++)
        {
            if (done())
                return true;
            Drive(p, want(p.Find("roleParent").transform.position));
        }
        return done();
    }

    // The nearest pillar rock still above the car, or null.
    static JewelObj Pillar(Vector3 car)
    {
        return Rocks(3).Where(j => j.transform.position.y > car.y + 1.3f).OrderBy(j => j.transform.position.y).FirstOrDefault();
    }

    // ---- 1 the boss and winning the level ----

    [Fact]
    public void TheBossComesAtTheScoreFightsBackAndItsDeathWinsTheLevelOnce()
    {
        Play p = Battle();
        p.Do("touch 360 1000");
        Assert.True(Until(p, () => Timer.timer.isBoss, 20));
        Assert.True(Score(p) > 50);
        Assert.True(OnScreen(p, "Canvas/BossWarning"));
        Assert.Equal("巨石怪", p.Text("Canvas/BossWarning/name"));
        Assert.False(JewelSpawner.spawn.IsInvoking("CreateJewelObjs"));

        Assert.True(Until(p, () => p.Find("bigBoss") != null, 3));
        JewelObj boss = p.Find("bigBoss").transform.GetChild(0).GetComponent<JewelObj>();
        Transform gun = boss.transform.Find("gun");
        Assert.Equal("巨石怪：此路是我开！", p.Text("Canvas/BossSpeakUI(Clone)/bg/right/speak/value"));
        Assert.False(boss.enabled);
        Assert.True(Until(p, () => boss.enabled, 5));
        Vector3 at = boss.transform.position;
        Assert.True(Until(p, () => gun.localEulerAngles.z != 0f, 5));
        Assert.True(Until(p, () => Engine.Roots.Any(r => r.GetComponent<BulletObj>() != null && r.GetComponent<BulletObj>().gun.GunArms == 3 && r.GetComponent<BulletObj>().getBulletState() == 1), 5));
        Assert.NotEqual(at, boss.transform.position);
        Assert.True(boss.transform.Find("bloodbg/blood").localScale.x < 1f);

        Assert.True(Until(p, () => OnScreen(p, "Canvas/WarWinUI"), 20));
        Assert.Equal(Timer.GameState.WIN, Timer.timer.gameState);
        Assert.False(MapMove.map._Move);
        Assert.Equal(0, Rocks(1).Count());
        Assert.True(Until(p, () => p.Shown("Canvas/BossSpeakUI(Clone)/bg/left"), 5));
        Assert.Equal("打败巨石怪，继续前进！", p.Text("Canvas/BossSpeakUI(Clone)/bg/left/speak/value"));
        Assert.True(Until(p, () => p.Find("Canvas/RewardBoxUI(Clone)") != null, 5));
        Assert.Equal("500", p.Text("Canvas/RewardBoxUI(Clone)/bg/reward/item2/0/value"));
        Assert.Equal("20", p.Text("Canvas/RewardBoxUI(Clone)/bg/reward/item2/1/value"));

        p.Do("click Canvas/WarWinUI/bg", "wait 1");
        Transform canvas = p.Find("Canvas").transform;
        Assert.Equal(1, Enumerable.Range(0, canvas.childCount).Count(i => canvas.GetChild(i).name == "WarEndUI(Clone)"));
        Assert.Equal(1, Enumerable.Range(0, canvas.childCount).Count(i => canvas.GetChild(i).name == "RewardBoxUI(Clone)"));
        Assert.True(p.Shown("Canvas/WarEndUI(Clone)/bg/win"));
        Assert.Equal("恭喜完全通过，完成废弃公路", p.Text("Canvas/WarEndUI(Clone)/bg/detil/Text"));
        int money = int.Parse(p.Text("Canvas/WarEndUI(Clone)/bg/top/money/value"));
        int mond = int.Parse(p.Text("Canvas/WarEndUI(Clone)/bg/top/mond/value"));
        Player saved = p.Player;
        Assert.Equal(2, saved.playerPoint);
        Assert.Equal(800 + money + 500, saved.playerMoney);
        Assert.Equal(mond + 20, saved.playerMond);
        Assert.True(saved.playerAllExp > 0);
        // The rank is drawn again for level 2: every rival scores 60% to 100% of its boss value 150.
        RankJson rank = JsonUtility.FromJson<RankJson>(Read(p, "Rank.json"));
        Assert.All(rank.rankList.Where(r => r.type == 0), r => Assert.InRange(r.integral, 90, 150));
    }

    [Fact]
    public void ClickingTheWinPanelBeforeTheRewardBoxDoesNothing()
    {
        Play p = Battle();
        p.Do("touch 360 1000");
        Assert.True(Until(p, () => OnScreen(p, "Canvas/WarWinUI"), 40));
        p.Do("click Canvas/WarWinUI/bg", "wait 1");
        Assert.Null(p.Find("Canvas/WarEndUI(Clone)"));
        Assert.True(OnScreen(p, "Canvas/WarWinUI"));
        Assert.Equal(1, p.Player.playerPoint);
        Assert.True(Until(p, () => p.Find("Canvas/RewardBoxUI(Clone)") != null, 8));
        p.Do("click Canvas/WarWinUI/bg");
        Assert.True(p.Shown("Canvas/WarEndUI(Clone)"));
    }

    // ---- 2 pillar ----

    [Fact]
    public void APillarRockHitHeadOnMakesTheCarInvulnerableThenClearsTheScreen()
    {
        Play p = Battle(pl => pl.playerPoint = 3, q => MainTask(q, 8));
        p.Do("touch 360 1000");
        // Beside the rock (out of the guns' line) until it is close, then under it.
        Func<Vector3, float> headOn = car =>
        {
            JewelObj rock = Pillar(car);
            if (rock == null)
                return car.x;
            Vector3 r = rock.transform.position;
            return r.y - car.y <= 1.7f ? r.x : r.x + (r.x > 1.5f ? -1.4f : 1.4f);
        };
        Assert.True(DriveUntil(p, headOn, () => OnScreen(p, "Canvas/effectTitle"), 15));
        Assert.Equal("effect2", p.Find("Canvas/effectTitle").GetComponent<Image>().sprite.name);
        Assert.Equal(5f, MapMove.map._AddSpeed);
        Assert.True(p.Find("roleParent/role/bg").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Firing(p));
        Assert.Equal(1f, Blood(p));
        PlayerMainTask task = SavedMainTask(p);
        Assert.Equal((9, 1, 2), (task.type, task.num, task.isFinish));

        p.Do("wait 3.5");
        Assert.Equal(5f, MapMove.map._AddSpeed);
        int score = Score(p);
        int rocks = JewelSpawner.spawn.JewelScriptDic.Values.Sum(l => l.Count(j => j.getJewelState() != 0));
        Assert.True(rocks > 0);
        Assert.True(Until(p, () => MapMove.map._AddSpeed == 0, 1));
        Assert.Equal(0, JewelSpawner.spawn.JewelScriptDic.Values.Sum(l => l.Count(j => j.getJewelState() != 0)));
        Assert.True(Score(p) > score);
        Assert.True(Firing(p));
        Assert.False(p.Find("roleParent/role/bg").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void APillarRockHitFromTheSideOnlyCostsHp()
    {
        Play p = Battle(pl => pl.playerPoint = 3, q => MainTask(q, 8));
        p.Do("touch 360 1000");
        JewelObj rock = null;
        // Beside the rock until it is level with the car, then into its side.
        Func<Vector3, float> side = car =>
        {
            rock = rock != null && rock.getJewelState() != 0 ? rock : Pillar(car);
            if (rock == null)
                return car.x;
            Vector3 r = rock.transform.position;
            return r.y - car.y <= 0f ? r.x + (r.x > 1.5f ? -0.6f : 0.6f) : r.x + (r.x > 1.5f ? -1.4f : 1.4f);
        };
        int score = Score(p);
        Assert.True(DriveUntil(p, side, () => Blood(p) < 1f, 15));
        p.Do("wait 0.1");
        Assert.Equal(0.8f, Blood(p), 3);
        Assert.Equal(0, rock.getJewelState());
        Assert.True(Score(p) >= score + 20);
        Assert.True(Firing(p));
        Assert.NotEqual("effect2", p.Find("Canvas/effectTitle").GetComponent<Image>().sprite?.name);
        Assert.Equal(0, SavedMainTask(p).num);
    }

    // ---- 7 battle tutorial ----

    [Fact]
    public void TheFirstBattleShowsTheGuideAndPausesOnceAtTheFirstNets()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 1);
        p.Do("click Canvas/MainUI/Bot/start", "wait 3");
        Assert.True(p.Shown("Canvas/mask/mask1"));
        Assert.False(p.Shown("Canvas/mask/mask2"));
        Assert.NotEqual(Vector3.zero, p.Find("Canvas/WarPropUI").transform.localPosition);
        p.Do("touch 360 1000", "wait 1.2");
        Assert.True(p.Shown("Canvas/mask/mask1"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        p.Do("wait 0.4");
        Assert.False(p.Shown("Canvas/mask/mask1"));

        Assert.True(Until(p, () => p.Shown("Canvas/mask/mask2"), 10));
        Assert.Equal(Timer.GameState.PAUSE, Timer.timer.gameState);
        float time = Time.time;
        p.Do("wait 1");
        Assert.Equal(time, Time.time);
        Assert.Equal(1, p.Player.playerMakeGuide);

        p.Do("click Canvas/mask/mask2/but");
        Assert.False(p.Shown("Canvas/mask/mask2"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.Equal(2, p.Player.playerMakeGuide);
        int nets = GribSpawner.spawn.GribScriptList.Count;
        Assert.True(Until(p, () => GribSpawner.spawn.GribScriptList.Count(g => g._State != 0) > 0 && Time.time > time + 5, 8));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.False(p.Shown("Canvas/mask/mask2"));
    }

    // ---- 8 back key ----

    [Fact]
    public void TheBackKeyAsksAndSureLeavesTheRunUnrecorded()
    {
        Play p = Battle();
        p.Do("touch 360 1000", "wait 3");
        Player before = p.Player;
        Assert.True(Score(p) > 0);
        p.Do("key escape");
        Assert.Equal("是否返回主页", p.Text("Canvas/BackUI(Clone)/bg/title"));
        p.Do("click Canvas/BackUI(Clone)/bg/cancel", "wait 0.1");
        Assert.Null(p.Find("Canvas/BackUI(Clone)"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);

        p.Do("key escape", "click Canvas/BackUI(Clone)/bg/sure", "wait 6");
        Assert.True(p.Shown("Canvas/MainUI"));
        Assert.Null(p.Find("Canvas/WarEndUI(Clone)"));
        Player after = p.Player;
        Assert.Equal((before.playerPoint, before.playerMoney, before.playerMond, before.playerAllExp, before.playerMaxIntegral),
            (after.playerPoint, after.playerMoney, after.playerMond, after.playerAllExp, after.playerMaxIntegral));
    }
}
