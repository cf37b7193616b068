using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Battle jobs, part 1: starting the run, steering, shooting, drops, hazards, pause, revive, results.
/// Point 3 has no reachable boss, so runs there last as long as a test needs; its first stage has only wing-part
/// and pillar rocks, so the runs that need plain rocks, their drops and turrets play point 2 (boss at 150).
/// </summary>
public class BattleOneTests
{

    /// <summary>
    /// A save past the tutorials, on the given point, with the given war props (65, 66, 67) in stock;
    /// the start button pressed and the loading panel gone.
    /// </summary>
    static Play Battle(int point = 3, Action<Player> edit = null, int[] warProps = null, string load = "wait 3")
    {
        Play p = Play.Boot(pl =>
        {
            pl.playerMakeGuide = 12;
            pl.playerPoint = point;
            if (edit != null) edit(pl);
        });
        if (warProps != null)
        {
            PlayerWarProp w = p.Read<PlayerWarProp>("playerWarPropList.json");
            for (int i = 0; i < 3; i++)
                w.warPropList.Find(x => x.propId == 65 + i).propNum = warProps[i];
            p.Write("playerWarPropList.json", w);
            p.Restart();
        }
        p.Do("click Canvas/CheckInUI/bot/but", "wait 0.5", "click Canvas/MainUI/Bot/start", load);
        return p;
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

    static int PlayerBullets()
    {
        return All<BulletObj>().FindAll(b => b.getBulletState() == 1 && b.gun.GunArms == 1 && b.transform.position.y > -5f).Count;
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

    /// <summary>
    /// Steers into the next net, which loses the run.
    /// </summary>
    static void Lose(Play p)
    {
        GribObj net = Await<GribObj>(p, 12f, g => g._State != 0 && g.transform.position.y < 6f);
        SteerTo(p, net.transform.position.x);
        AwaitLoss(p, 4f);
    }

    static List<string> PropButs(Play p)
    {
        List<string> shown = new List<string>();
        foreach (Image slot in p.Find("Canvas/PropBut").GetComponentsInChildren<Image>())
            if (slot.enabled && slot.sprite != null)
                shown.Add(slot.sprite.name);
        return shown;
    }

    static int Sum(List<(int type, int num)> got, int type)
    {
        int sum = 0;
        foreach (var q in got)
            if (q.type == type)
                sum += q.num;
        return sum;
    }

    static void AwaitLoss(Play p, float seconds)
    {
        Await<UIWarRebirht>(p, seconds, r => r.transform.localPosition.x != -10000f);
    }

    /// <summary>
    /// Drives for the given seconds (or until a prop of the type until is picked up): keeps clear of nets,
    /// steers into the drops and returns those it picked up (a picked-up drop is parked at -1000).
    /// </summary>
    static List<(int type, int num)> Drive(Play p, float seconds, int until = 0)
    {
        List<(int type, int num)> got = new List<(int type, int num)>();
        HashSet<PropObj> live = new HashSet<PropObj>();
        for (float t = 0; t < seconds && Timer.timer.gameState == Timer.GameState.PLAYING && !got.Exists(q => q.type == until); t += 0.02f)
        {
            GribObj net = All<GribObj>().Find(g => g._State != 0 && Above(p, g) < 3.5f && Above(p, g) > -1.5f && Math.Abs(g.transform.position.x - CarX(p)) < 1.5f);
            PropObj prop = All<PropObj>().Find(q => q._State != 0 && Above(p, q) < 2.5f && Above(p, q) > 0.5f && Math.Abs(q.transform.position.x - CarX(p)) > 0.2f);
            if (net != null)
                SteerTo(p, net.transform.position.x > 0f ? net.transform.position.x - 1.6f : net.transform.position.x + 1.6f);
            else if (prop != null)
                SteerTo(p, prop.transform.position.x);
            else
                p.Do("wait 0.02");
            foreach (PropObj q in All<PropObj>())
            {
                if (q._State != 0)
                    live.Add(q);
                else if (live.Remove(q) && q.transform.parent.localPosition.x == -1000f)
                    got.Add((q.GetProp().PropType, q.GetPropNum()));
            }
        }
        return got;
    }

    static int Score(Play p)
    {
        return int.Parse(p.Text("Canvas/Player/IntegralText"));
    }

    /// <summary>
    /// Runs until the guns break a rock; returns it (the score has its points by then).
    /// </summary>
    static JewelObj AwaitKill(Play p, float seconds)
    {
        List<JewelObj> live = All<JewelObj>().FindAll(j => j.getJewelState() != 0);
        for (float t = 0; t < seconds; t += 0.02f)
        {
            int score = Score(p);
            p.Do("wait 0.02");
            JewelObj dead = live.Find(j => j.getJewelState() == 0);
            if (dead != null && Score(p) > score)
                return dead;
            live = All<JewelObj>().FindAll(j => j.getJewelState() != 0);
        }
        return null;
    }

    static string Floating(Play p, string pool)
    {
        return All<JewelDieInObj>().Find(d => d.GetSta() == 1 && d.name.StartsWith(pool)).GetComponent<TextMesh>().text;
    }

    [Fact]
    public void FirstTouchAfterTheLoadingPanelStartsTheRunWithTheChosenWarProp()
    {
        Play p = Battle(2, warProps: new[] { 0, 1, 0 }, load: "wait 1");
        p.Do("touch 360 300", "up");
        Assert.False(Parked(p, "Canvas/Load"));
        Assert.Equal(Timer.GameState.READYGO, Timer.timer.gameState);

        p.Do("wait 2", "click Canvas/WarPropUI/level/1/but");
        Assert.True(Parked(p, "Canvas/Load"));
        Assert.True(p.Find("Canvas/WarPropUI/level/1/gou").GetComponent<Image>().enabled);
        Assert.Equal(0, p.Read<PlayerWarProp>("playerWarPropList.json").warPropList.Find(x => x.propId == 66).propNum);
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

    [Fact]
    public void OneFingerDragMovesTheCarSidewaysByTheDragTimesOnePointOne()
    {
        Play p = Battle();
        Animation turn = p.Find("roleParent/role").GetComponent<Animation>();
        p.Do("touch 360 300", "move 460 300");
        Assert.Equal(1.1f, CarX(p), 3);
        Assert.True(turn.IsPlaying("role_right"));
        p.Do("wait 0.4", "move 410 700");   // one turn clip at a time
        Assert.Equal(0.55f, CarX(p), 3);
        Assert.Equal(-4f, p.Find("roleParent").transform.position.y);
        Assert.True(turn.IsPlaying("role_left"));
        p.Do("up");
    }

    [Fact]
    public void DragsStopAtTheEdgeAndAreIgnoredWhilePaused()
    {
        Play p = Battle();
        p.Do("touch 360 300", "move 1000 300", "up");
        Assert.Equal(3.1f, CarX(p), 3);
        p.Do("touch 360 300", "move -900 300", "up");
        Assert.Equal(-3.1f, CarX(p), 3);
        p.Do("click Canvas/bossIn/stop", "touch 360 300", "move 460 300", "up");
        Assert.Equal(-3.1f, CarX(p), 3);
        Assert.Equal(Timer.GameState.PAUSE, Timer.timer.gameState);
    }

    [Fact]
    public void ShotRocksLoseHpAndPayTheirPointsDoubledWhileDoubleScoreRuns()
    {
        Play p = Battle(2);
        p.Do("touch 360 300", "up");
        JewelObj rock = Await<JewelObj>(p, 2f, j => j.getJewelState() != 0 && j.transform.Find("bloodbg/blood").localScale.x < 1f);
        float full = JewelBaseManager.getInstance().GetJewelBaseById(rock._Jewel.JewelId).JewelHp;
        Assert.Equal(rock._Jewel.JewelHp / full, rock.transform.Find("bloodbg/blood").localScale.x, 3);
        int score = Score(p), points = (int)rock._Jewel.JewelIntegral;
        Assert.Same(rock, AwaitKill(p, 2f));
        Assert.Equal(score + points, Score(p));
        Assert.Equal("+" + points, Floating(p, "integral("));
        Assert.Equal(1, JewelSpawner.spawn._JewelCount);
        Assert.Contains(All<PropObj>(), q => q._State != 0 && Vector3.Distance(q.transform.position, rock.transform.position) < 1f);
        Assert.Equal((150 - Score(p)).ToString(), p.Text("Canvas/bossIn/integral"));

        Assert.Contains(Drive(p, 5f, 6008), q => q.type == 6008);
        score = Score(p);
        rock = AwaitKill(p, 3f);
        Assert.Equal(score + 2 * (int)rock._Jewel.JewelIntegral, Score(p));
        Assert.Equal("+" + 2 * (int)rock._Jewel.JewelIntegral, Floating(p, "integralYe"));
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void ANetAbsorbsTheBulletsAndStaysWhole()
    {
        Play p = Battle();
        p.Do("touch 360 300", "up");
        GribObj net = Await<GribObj>(p, 8f, g => g._State != 0 && g.transform.position.y < 5f);
        SteerTo(p, net.transform.position.x);
        p.Do("wait 0.8");   // the shots fired before are off the screen by now
        Assert.Empty(All<BulletObj>().FindAll(b => b.getBulletState() == 1 && b.gun.GunArms == 1
            && Math.Abs(b.transform.position.x - net.transform.position.x) < 0.5f && b.transform.position.y > net.transform.position.y + 0.6f));
        Assert.NotEqual(0, net._State);
        Assert.Equal(net.transform.position.x, CarX(p), 3);
        SteerTo(p, net.transform.position.x > 0f ? net.transform.position.x - 1.6f : net.transform.position.x + 1.6f);
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
    }

    [Fact]
    public void DrivingIntoDropsAppliesThemByType()
    {
        Play p = Battle(2);
        p.Do("touch 360 300", "up");
        var got = Drive(p, 5f, 6002);
        Assert.Contains(got, q => q.type == 6001);
        Assert.Equal(Sum(got, 6001).ToString(), p.Text("Canvas/midtop/money/MoneyText"));
        Assert.Equal(Sum(got, 6002).ToString(), p.Text("Canvas/MondText"));
        Assert.Contains(got, q => q.type == 6008);
        Assert.Contains("prop_11", PropButs(p));
        float hp = Hp(p);
        Assert.True(hp < 1f);
        // No heal has dropped yet: the game's spawner puts one where a rock breaks above the car.
        PropSpawner.spawn.CreateProp(p.Find("roleParent").transform.position + new Vector3(0f, 2f, 0f), 4);
        Assert.Contains(Drive(p, 3f, 6003), q => q.type == 6003);
        Assert.Equal(hp + 0.2f, Hp(p), 3);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void MagnetFirepowerChargeDroneAndExperienceDropsAreAppliedWhenPickedUp()
    {
        Play p = Battle(edit: pl => pl.playerFlyGunId = 1);
        p.Do("touch 360 300", "up", "wait 0.5");
        Transform car = p.Find("roleParent").transform;
        // Each drop is put where the car is, as a rock breaking on it would; the car picks it up.
        // A frame first lets the car leave the drop picked up before, which the pool hands out again.
        Action<int> pick = id =>
        {
            p.Do("wait 0.02");
            PropSpawner.spawn.CreateProp(car.position + new Vector3(0f, 0.3f, 0f), id);
            PropObj drop = All<PropObj>().Find(q => q._State != 0 && q.GetProp().PropId == id);
            Await<PropObj>(p, 0.5f, q => q == drop && q._State == 0);
            Assert.Equal(-1000f, drop.transform.parent.localPosition.x);
        };
        pick(5);
        Assert.Contains("prop_5", PropButs(p));
        PropSpawner.spawn.CreateProp(car.position + new Vector3(0f, 4f, 0f), 1);
        PropObj pulled = All<PropObj>().Find(q => q._State != 0 && q.GetProp().PropId == 1 && Above(p, q) > 3.5f);
        p.Do("wait 0.04");
        Assert.Equal(2, pulled._State);   // the magnet pulls drops within 5 units

        pick(8);
        Assert.Contains("prop_8", PropButs(p));
        p.Do("wait 0.5");
        Assert.Contains(All<BulletObj>(), b => b.getBulletState() == 1 && b.gun.GunArms == 1
            && Math.Abs(Math.Abs(b.transform.position.x - car.position.x) - 0.15f) < 0.01f);   // two muzzles

        pick(68);
        Assert.Contains("prop_68", PropButs(p));
        p.Do("wait 0.5");
        Assert.True(car.position.y > -4f);   // the charge raises the car

        SpriteRenderer drone = p.Find("roleParent/role/FlyGun1/flyGun").GetComponent<SpriteRenderer>();
        Assert.False(drone.enabled);
        pick(28);
        Assert.True(drone.enabled);

        int exp = GameController.controller._GameExp;
        pick(13);
        Assert.Equal(exp + 10, GameController.controller._GameExp);
        Assert.DoesNotContain("Exception", p.Printed);
    }

    [Fact]
    public void HomingDroneShotsSweepInFromTheDronesSideAndFreeTheRockTheyClaimed()
    {
        Play p = Battle(2, pl => pl.playerFlyGunId = 46);
        p.Do("touch 360 300", "up", "wait 0.5");
        // One drone (the first, whose shots start turned 45° left and turn right 3° a frame) from a drop put on the car.
        PropSpawner.spawn.CreateProp(p.Find("roleParent").transform.position + new Vector3(0f, 0.3f, 0f), 28);
        Dictionary<FlyBulletObj, int> frames = new Dictionary<FlyBulletObj, int>();
        List<float> firstTurns = new List<float>();
        for (int i = 0; i < 250; i++)
        {
            p.Do("wait 0.02");
            List<JewelObj> rocks = All<JewelObj>();
            foreach (FlyBulletObj shot in All<FlyBulletObj>().FindAll(b => b.gun.GunType == 7004))
            {
                if (shot.getBulletState() == 0)
                {
                    frames.Remove(shot);
                    continue;
                }
                frames[shot] = frames.TryGetValue(shot, out int n) ? n + 1 : 0;
                JewelObj target = rocks.Find(j => j._FlyBulletObj == shot);
                // after its first frame, a shot at a rock up and to its right
                if (frames[shot] == 1 && target != null && target.transform.position.y > shot.transform.position.y + 1.2f && target.transform.position.x > shot.transform.position.x)
                    firstTurns.Add(shot.transform.parent.eulerAngles.z);
            }
            // A shot that has ended holds no rock: the next shot may take it.
            Assert.DoesNotContain(rocks, j => j.getJewelState() != 0 && j._FlyBulletObj != null && j._FlyBulletObj.getBulletState() == 0);
        }
        Assert.NotEmpty(firstTurns);
        Assert.All(firstTurns, z => Assert.Equal(42f, z, 2));
    }

    [Fact]
    public void ATurretRockBrokenWhileItsTurretTurnsFiresNoMore()
    {
        Play p = Battle(2);
        p.Do("touch 360 300", "up");
        JewelObj rock = Await<JewelObj>(p, 10f, j => j.getJewelState() != 0 && j._Jewel.JewelType == 1114 && j.transform.Find("gun").GetComponent<Animation>().IsPlaying("rato"));
        NpcGunObj turret = rock.transform.Find("gun").GetComponent<NpcGunObj>();
        rock.JewelDisable();   // as a ram breaks it
        for (int i = 0; i < 50; i++)
        {
            p.Do("wait 0.02");
            Assert.False(turret.IsInvoking("CreateShootNum"));
        }
    }

    [Fact]
    public void HealStopsAtFullHpAndWingPartsBeforePointTwoAreIgnored()
    {
        Play p = Battle(1);
        p.Do("touch 360 300", "up");
        // the car gets under a plain rock that has nothing behind it and shoots it down
        JewelObj rock = Await<JewelObj>(p, 5f, j => j.getJewelState() != 0 && j._Jewel.JewelType == 1101 && Above(p, j) > 4.5f && Above(p, j) < 4.8f
            && !All<JewelObj>().Exists(o => o != j && o.getJewelState() != 0 && Math.Abs(o.transform.position.x - j.transform.position.x) < 1.4f && Above(p, o) > -1.5f));
        SteerTo(p, rock.transform.position.x);
        Await<JewelObj>(p, 2f, j => j == rock && j.getJewelState() == 0);
        // A plain rock may drop a heal or a wing part where it breaks: the game's spawner puts them there.
        PropSpawner.spawn.CreateProp(rock.transform.position, 4);
        PropSpawner.spawn.CreateProp(rock.transform.position, 14);
        List<PropObj> drops = All<PropObj>().FindAll(q => q._State != 0 && (q.GetProp().PropId == 4 || q.GetProp().PropId == 14));
        for (int i = 0; i < 50 && drops.Exists(q => q._State != 0); i++)
        {
            PropObj next = drops.Find(q => q._State != 0 && Math.Abs(q.transform.position.x - CarX(p)) > 0.3f && Above(p, q) > 0.3f);
            if (next != null)
                SteerTo(p, next.transform.position.x);
            else
                p.Do("wait 0.02");
        }
        Assert.All(drops, q => Assert.Equal(-1000f, q.transform.parent.localPosition.x));
        Assert.Equal(1f, Hp(p));
        RamARock(p, 5f);
        p.Do("wait 0.1");
        Assert.Equal(0.8f, Hp(p), 3);   // the heal did not go past full
        Assert.False(p.Shown("Canvas/wingbg"));
        Assert.Equal("0/3", p.Text("Canvas/wingbg/value"));
        Assert.False(p.Find("roleParent/role").GetComponent<RoleObj>().GetBfly());
    }

    [Fact]
    public void RamsAndEnemyBulletsCostHpAndANetLosesTheRun()
    {
        Play p = Battle(2);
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
        Play p = Battle(2, warProps: new[] { 0, 1, 0 });
        p.Do("click Canvas/WarPropUI/level/1/but", "touch 360 300", "up");
        string score = p.Text("Canvas/Player/IntegralText");
        JewelObj rock = RamARock(p, 3f);
        p.Do("wait 0.1");
        Assert.Equal(0, rock.getJewelState());
        Assert.Equal(1f, Hp(p));
        Assert.NotEqual(score, p.Text("Canvas/Player/IntegralText"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
    }

    [Fact]
    public void PauseStopsTimeAndSwitchesAndSavesTheSoundThenBackResumes()
    {
        Play p = Battle();
        p.Do("touch 360 300", "up", "wait 1", "click Canvas/bossIn/stop");
        Assert.Equal(Timer.GameState.PAUSE, Timer.timer.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Parked(p, "Canvas/WarStopUI"));
        JewelObj rock = All<JewelObj>().Find(j => j.getJewelState() != 0);
        Vector3 at = rock.transform.position;
        p.Do("wait 0.5");
        Assert.Equal(at, rock.transform.position);

        p.Do("click Canvas/WarStopUI/bg/music/musicbg/musicbut");
        Assert.Equal(0, p.Player.isMusic);
        p.Do("click Canvas/WarStopUI/bg/music/soundbg/musicbut");
        Assert.Equal(0, p.Player.isSound);
        Assert.True(p.Find("Canvas/WarStopUI/bg/music/musicbg/musicbut/on").GetComponent<Image>().enabled);
        Assert.False(p.Find("Canvas/WarStopUI/bg/music/soundbg/musicbut/off").GetComponent<Image>().enabled);

        p.Do("click Canvas/WarStopUI/bg/back", "wait 0.1");
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Parked(p, "Canvas/WarStopUI"));
        Assert.NotEqual(at, rock.transform.position);
    }

    [Fact]
    public void ReviveCostsRisingDiamondsAndResumesTheRunWithFullHp()
    {
        // Point 1: the first wave's rock (25) is shot, the turret hits the car at the right edge, then the car
        // waits at the left edge for the bomb; the rocks the revive clears take the score past 80% of the boss
        // score, which calls up the marble rocks.
        Play p = Battle(1, pl => pl.playerMond = 100);
        p.Do("touch 360 300", "up", "wait 1");
        SteerTo(p, 3.1f);
        for (int i = 0; i < 250 && Hp(p) == 1f; i++)
            p.Do("wait 0.02");
        SteerTo(p, -3.1f);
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
        Assert.Equal("80", p.Text("Canvas/Player/IntegralText"));
        Assert.Empty(All<JewelObj>().FindAll(j => j.getJewelState() != 0 && j._Jewel.JewelType != 1118));
        Assert.Empty(All<GribObj>().FindAll(g => g._State != 0 && g.transform.position.y < 6.4f));
        // two seconds of invulnerability, shown on the car
        Assert.Contains(All<SpriteRenderer>(), r => r.enabled && r.sprite != null && r.sprite.name.StartsWith("shuangbei") && r.transform.IsChildOf(p.Find("roleParent").transform));

        SteerTo(p, 3.1f);
        AwaitLoss(p, 20f);
        Assert.Equal("30", p.Text("Canvas/WarRebirthUI(Clone)/bg/but/value"));
        p.Do("click Canvas/WarRebirthUI(Clone)/bg/but");
        Assert.Equal(65, p.Player.playerMond);
        Assert.Equal(1f, Hp(p));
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
        p.Do("click Canvas/WarRebirthUI(Clone)/bg");   // a tap beside the button gives up
        Assert.Equal("富豪：回去再练练吧！", p.Text("Canvas/BossSpeakUI(Clone)/bg/right/speak/value"));
    }

    [Fact]
    public void GivingUpShowsTheDefeatDialogueThenTheResultsAndSavesThem()
    {
        Play p = Battle(2);
        Player before = p.Player;
        p.Do("touch 360 300", "up");
        // The boss soon comes here and stops the nets: the car drives into drops until a bomb or its fire ends the run.
        // Little money drops before that, so the game's spawner puts a big one (id 2) above the car.
        PropSpawner.spawn.CreateProp(p.Find("roleParent").transform.position + new Vector3(0f, 2f, 0f), 2);
        var got = Drive(p, 20f);
        AwaitLoss(p, 1f);
        // The HUD's counts: Drive cannot see the drops picked up in the frame they appear.
        int picked = int.Parse(p.Text("Canvas/midtop/money/MoneyText")), mond = int.Parse(p.Text("Canvas/MondText"));
        int score = Score(p), rocks = JewelSpawner.spawn._JewelCount, distance = (int)GameController.controller._RoleDistance;
        p.Do("wait 1.1");
        Assert.Equal("4", p.Text("Canvas/WarRebirthUI(Clone)/bg/time"));
        p.Do("wait 4");   // the countdown runs out
        Assert.Equal("老王：回去再练练吧！", p.Text("Canvas/BossSpeakUI(Clone)/bg/right/speak/value"));
        Assert.Null(p.Find("Canvas/WarEndUI(Clone)"));
        p.Do("wait 2.1");
        Player after = p.Player;
        // the money picked up, plus 10% from the first car's money skill
        int money = picked + picked / 10;
        Assert.Equal("+" + money, p.Text("Canvas/WarEndUI(Clone)/bg/top/money/value"));
        Assert.Equal(money, after.playerMoney - before.playerMoney);
        Assert.Equal("+" + mond, p.Text("Canvas/WarEndUI(Clone)/bg/top/mond/value"));
        Assert.Equal(mond, after.playerMond - before.playerMond);
        Assert.Equal("+" + score, p.Text("Canvas/WarEndUI(Clone)/bg/mid/Integral"));
        Assert.Equal("+" + distance, p.Text("Canvas/WarEndUI(Clone)/bg/mid/dis"));
        Assert.Equal("+" + rocks, p.Text("Canvas/WarEndUI(Clone)/bg/mid/jewelCount"));
        // experience: a seventh of the score plus 10 per experience drop; leaving level L takes 10 L
        int exp = score / 7 + 10 * got.FindAll(q => q.type == 6009).Count, level = 1;
        for (; exp >= 10 * level; level++)
            exp -= 10 * level;
        Assert.Equal(level, after.playerLevel);
        Assert.Equal(exp, after.playerExp);
        Assert.Equal(score, after.playerMaxIntegral);
        PlayerTaskOmJson tasks = p.Read<PlayerTaskOmJson>("playerTaskOmList.json");
        Assert.InRange(tasks.playerTaskOmList.Find(t => t.type == 2).num, 1, rocks);

        // each click shows the next beaten rock (a new best score is one), then the totals
        for (int i = 0; i < GameController.controller.GetPlayerJewelList().Count; i++)
            p.Do("click Canvas/WarEndUI(Clone)/bg");
        Assert.True(p.Shown("Canvas/WarEndUI(Clone)/bg/mid"));
        p.Do("click Canvas/WarEndUI(Clone)/bg", "wait 6");
        Assert.True(p.Shown("Canvas/MainUI"));
        Assert.Equal(score.ToString(), p.Text("Canvas/MainUI/Mid/ScrollView/Viewport/botitem/integral/value"));
        Assert.Equal(score, RankManager.getInstance().GetMainRank(RankManager.getInstance().GetPlayerRankIndex()).integral);
        Assert.DoesNotContain("Exception", p.Printed);
    }
}
