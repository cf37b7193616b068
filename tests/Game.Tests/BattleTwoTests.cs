/*
 * Drives the game through the Play host to check battle behaviour: the boss and the win, pillar
 * rocks, wing-part flight, timed drops, war props and the war shop, battle tasks, the battle
 * tutorial and the back key. Each test boots a save, may rewrite saved JSON files and restart,
 * then feeds touches, moves, clicks and waits while polling scene objects and singletons such as
 * Timer.timer, MapMove.map and the spawners. Until and DriveUntil advance game time in fixed steps
 * until a condition holds or the time budget runs out, and both return the final condition. The
 * steering helpers keep the finger position in an instance field, so each test's finger starts at
 * 360, matching its first "touch 360 1000".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Battle jobs, part 2 (boss and win, pillar, flight, war props and shop, battle tasks, tutorial, back key), played through the host.
public class BattleTwoTests
{

    // A save past the tutorial, on the battle screen before the first touch; files edits other saves (then a restart).
    static Play Battle(Action<Player> edit = null, Action<Play> files = null)
    {
        // The guide value is set before edit runs, so an edit can still overwrite it.
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 12; if (edit != null) edit(pl); });
        if (files != null)
        {
            // The edits go to the save files after boot. The restart below makes the game load
            // them; without it the running game would keep the values it already read.
            files(p);
            p.Restart();
        }
        // When the check-in panel is up, it is closed first so that the start click reaches the
        // main screen.
        if (p.Shown("Canvas/CheckInUI"))
            p.Do("click Canvas/CheckInUI/bot/but");
        // Three seconds let the battle screen come in before the test's first touch.
        p.Do("click Canvas/MainUI/Bot/start", "wait 3");
        return p;
    }


    /// <summary>
    /// Rewrites the saved current main-task id; callers do this inside Battle's files step so that
    /// the restart loads it.
    /// </summary>
    static void MainTask(Play p, int id)
    {
        PlayerMainTaskJson tasks = p.Read<PlayerMainTaskJson>("playerMainTaskList.json");
        tasks.id = id;
        p.Write("playerMainTaskList.json", tasks);
    }

    /// <summary>
    /// Returns the task that the saved current id points at.
    /// </summary>
    static PlayerMainTask SavedMainTask(Play p)
    {
        PlayerMainTaskJson tasks = p.Read<PlayerMainTaskJson>("playerMainTaskList.json");
        // The id is 1-based: id 8 reads list element 7.
        return tasks.playerMainTaskList[tasks.id - 1];
    }

    // Runs the game in steps of 0.1 s until the condition holds (at most the given seconds of game time).
    static bool Until(Play p, Func<bool> done, float seconds)
    {
        // The condition is checked before each step, so a budget of 1 s gives at most about ten
        // 0.1 s waits, and none if it already holds.
        for (float t = 0; t < seconds && !done(); t += 0.1f)
            p.Do("wait 0.1");
        // Checked once more after the loop, so a condition met by the last wait still counts; a
        // timeout gives false.
        return done();
    }

    /// <summary>
    /// Shown alone also accepts a panel that has been moved away from its place; only local
    /// position zero counts here as on screen.
    /// </summary>
    static bool OnScreen(Play p, string path) => p.Shown(path) && p.Find(path).transform.localPosition == Vector3.zero;
    /// <summary>
    /// The sprite can be null, and then the title is null rather than a throw.
    /// </summary>
    static string Title(Play p) => p.Find("Canvas/effectTitle").GetComponent<Image>().sprite?.name;
    /// <summary>
    /// The HP bar fill runs from 1 (full) down; one side hit below reads 0.8.
    /// </summary>
    static float Blood(Play p) => p.Find("Canvas/Player/blood").GetComponent<Image>().fillAmount;
    /// <summary>
    /// Parses the HUD text and throws if it is not a plain integer.
    /// </summary>
    static int Score(Play p) => int.Parse(p.Text("Canvas/Player/IntegralText"));
    /// <summary>
    /// The main gun fires through a repeating CreateShoot invoke; the pillar charge and flight stop
    /// it.
    /// </summary>
    static bool Firing(Play p) => p.Find("roleParent/role/MainGun").GetComponent<GunObj>().IsInvoking("CreateShoot");
    static bool Flying(Play p) => p.Find("roleParent/role").GetComponent<RoleObj>().GetBfly();
    // A drop put on the car, as a rock breaking there would leave it: the car picks it up.
    static void Drop(Play p, int id) => PropSpawner.spawn.CreateProp(p.Find("roleParent").transform.position + new Vector3(0f, 0.3f, 0f), id);
    /// <summary>
    /// Counts the rocks in every spawner list whose state is not 0; after the pillar ends, the test
    /// expects this to be zero.
    /// </summary>
    static int Running() => JewelSpawner.spawn.JewelScriptDic.Values.Sum(l => l.Count(j => j.getJewelState() != 0));
    /// <summary>
    /// Only running rocks with the given JewelId; the pillar uses id 3.
    /// </summary>
    static IEnumerable<JewelObj> Rocks(int id) => JewelSpawner.spawn.JewelScriptDic.Values.SelectMany(l => l).Where(j => j.getJewelState() != 0 && j.jewel.JewelId == id);
    /// <summary>
    /// Applies pick to every root object and drops the null results, so pick doubles as a filter.
    /// </summary>
    static IEnumerable<T> Live<T>(Func<GameObject, T> pick) where T : class => Engine.Roots.Select(pick).Where(t => t != null);

    // ---- the finger: the car follows it sideways, clear of nets and falling bombs ----

    float finger = 360;

    /// <summary>
    /// An x is clear when no running net is within 5 units ahead and no running bomb within 8 units
    /// ahead of the car there.
    /// </summary>
    static bool Clear(float x, float carY)
    {
        return !GribSpawner.spawn.GribScriptList.Any(g => g._State != 0 && Near(g.transform.position, x, carY, 5f))
            && !GribSpawner.spawn.BombScriptList.Any(b => b.GetBombState() != 0 && Near(b.transform.position, x, carY, 8f));
    }

    /// <summary>
    /// Ahead runs from 1.5 below the car up to carY + ahead, within 1 unit sideways. With the car
    /// at y −4 and ahead 5, a net at y 0.5 that is 0.8 off counts (−5.5 &lt; 0.5 &lt; 1).
    /// </summary>
    static bool Near(Vector3 n, float x, float carY, float ahead) => n.y > carY - 1.5f && n.y < carY + ahead && Mathf.Abs(n.x - x) < 1f;

    // One frame: the finger moves so that the car goes to the clear x nearest to want.
    void Drive(Play p, float want)
    {
        // The roleParent transform is the car's position.
        Transform car = p.Find("roleParent").transform;
        float x = want;
        // Tries the 63 lanes from −3.1 to 3.1 in steps of 0.1. A lane replaces x when it is clear
        // and x is blocked, or when it is closer to want. With want 0.5 blocked, the first clear
        // lane is taken, then closer clear lanes such as 0.4 replace it. If no lane is clear, x
        // stays want.
        for (int i = -31; i <= 31; i++)
            if (Clear(i * 0.1f, car.position.y) && (!Clear(x, car.position.y) || Mathf.Abs(i * 0.1f - want) < Mathf.Abs(x - want)))
                x = i * 0.1f;
        // Clamped to the lane range, so a wanted x outside ±3.1 still gives a reachable target.
        float dx = Mathf.Clamp(x, -3.1f, 3.1f) - car.position.x;
        // Within 0.05 the car counts as there, and one 0.02 s frame passes with the finger still.
        if (Mathf.Abs(dx) < 0.05f)
        {
            p.Do("wait 0.02");
            return;
        }
        // 100 pixels a world unit; the car moves 1.1 times the finger.
        finger += dx * 100f / 1.1f;
        // A finger leaving the 0–720 screen width is lifted and put down again at 360, and the
        // same offset is applied from there. For example, finger 700 with dx 0.5 gives 745.45, so
        // it is reset to 405.45.
        if (finger < 0 || finger > 720)
        {
            p.Do("up", "touch 360 1000");
            finger = 360 + dx * 100f / 1.1f;
        }
        // The invariant culture keeps a dot as the decimal sign in any locale, and "0.##" keeps at
        // most two decimals.
        p.Do("move " + finger.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " 1000");
    }

    /// <summary>
    /// Steers toward want(car position) once a frame. The budget is counted in 0.02 s frames, so 15
    /// s allows 750 calls to Drive.
    /// </summary>
    bool DriveUntil(Play p, Func<Vector3, float> want, Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds / 0.02f && !done(); frame++)
            Drive(p, want(p.Find("roleParent").transform.position));
        return done();
    }

    // The nearest pillar rock still above the car, or null.
    static JewelObj Pillar(Vector3 car) => Lowest(Rocks(3), car.y + 1.3f, 99f);

    // The lowest of them between the heights from and to, or null.
    static T Lowest<T>(IEnumerable<T> all, float from, float to) where T : Component
        => all.Where(c => c.transform.position.y > from && c.transform.position.y < to).OrderBy(c => c.transform.position.y).FirstOrDefault();

    // ---- 1 the boss and winning the level ----

    [Fact]
    public void TheBossComesAtTheScoreFightsBackAndItsDeathWinsTheLevelOnce()
    {
        // The default save from Battle, playing the first level.
        Play p = Battle();
        // The first touch starts the run and becomes the finger that later moves steer with.
        p.Do("touch 360 1000");
        Assert.True(Until(p, () => Timer.timer.isBoss, 20));
        Assert.True(Score(p) > 50);
        Assert.True(OnScreen(p, "Canvas/BossWarning"));
        Assert.Equal("巨石怪", p.Text("Canvas/BossWarning/name"));
        // Rock spawning has stopped once the boss is announced.
        Assert.False(JewelSpawner.spawn.IsInvoking("CreateJewelObjs"));

        Assert.True(Until(p, () => p.Find("bigBoss") != null, 3));
        // The boss's JewelObj is on bigBoss's first child, and its gun is a child named "gun".
        JewelObj boss = p.Find("bigBoss").transform.GetChild(0).GetComponent<JewelObj>();
        Transform gun = boss.transform.Find("gun");
        Assert.Equal("巨石怪：此路是我开！", p.Text("Canvas/BossSpeakUI(Clone)/bg/right/speak/value"));
        // The boss stays disabled while it speaks and must be enabled within 5 s.
        Assert.False(boss.enabled);
        Assert.True(Until(p, () => boss.enabled, 5));
        // The position is taken at enabling, so a later change shows that the boss moves.
        Vector3 at = boss.transform.position;
        Assert.True(Until(p, () => gun.localEulerAngles.z != 0f, 5));
        // Boss bullets are told apart by their gun's GunArms value 3 and are in flight at state 1.
        Assert.True(Until(p, () => Live(r => r.GetComponent<BulletObj>()).Any(b => b.gun.GunArms == 3 && b.getBulletState() == 1), 5));
        Assert.NotEqual(at, boss.transform.position);
        // A blood scale under 1 shows that the car's shots have already hurt the boss.
        Assert.True(boss.transform.Find("bloodbg/blood").localScale.x < 1f);

        Assert.True(Until(p, () => OnScreen(p, "Canvas/WarWinUI"), 20));
        Assert.Equal(Timer.GameState.WIN, Timer.timer.gameState);
        // The map stops scrolling on the win.
        Assert.False(MapMove.map._Move);
        Assert.True(Until(p, () => p.Shown("Canvas/BossSpeakUI(Clone)/bg/left"), 5));
        Assert.Equal("打败巨石怪，继续前进！", p.Text("Canvas/BossSpeakUI(Clone)/bg/left/speak/value"));
        Assert.True(Until(p, () => p.Find("Canvas/RewardBoxUI(Clone)") != null, 5));
        Assert.Equal("500", p.Text("Canvas/RewardBoxUI(Clone)/bg/reward/item2/0/value"));
        Assert.Equal("20", p.Text("Canvas/RewardBoxUI(Clone)/bg/reward/item2/1/value"));

        // The reward box is up by now, so this click is taken.
        p.Do("click Canvas/WarWinUI/bg", "wait 1");
        // Once: one reward box and one results screen.
        Assert.Equal(2, p.Find("Canvas").GetComponentsInChildren<RectTransform>(true).Count(t => t.name == "RewardBoxUI(Clone)" || t.name == "WarEndUI(Clone)"));
        Assert.True(p.Shown("Canvas/WarEndUI(Clone)/bg/win"));
        Assert.Equal("恭喜完全通过，完成废弃公路", p.Text("Canvas/WarEndUI(Clone)/bg/detil/Text"));
        Player saved = p.Player;
        // The level advances from 1 to 2.
        Assert.Equal(2, saved.playerPoint);
        // Money is the 800 start, plus the results screen's money, plus 500 from the box; a
        // results value of 120 would give 1420.
        Assert.Equal(800 + int.Parse(p.Text("Canvas/WarEndUI(Clone)/bg/top/money/value")) + 500, saved.playerMoney);
        // Diamonds are the results value plus the box's 20, with no starting diamonds added in the
        // expected sum.
        Assert.Equal(int.Parse(p.Text("Canvas/WarEndUI(Clone)/bg/top/mond/value")) + 20, saved.playerMond);
        Assert.True(saved.playerAllExp > 0);
        // The rank is drawn again for level 2: every rival scores 60% to 100% of its boss value 150.
        Assert.All(p.Read<RankJson>("Rank.json").rankList.Where(r => r.type == 0), r => Assert.InRange(r.integral, 90, 150));
    }

    [Fact]
    public void TwoShotsIntoTheDyingBossAtOnceStillWinTheLevelOnce()
    {
        Play p = Battle();
        p.Do("touch 360 1000");
        // Waits up to 25 s for the boss to exist and be enabled, that is, past its speech.
        Assert.True(Until(p, () => p.Find("bigBoss") != null && p.Find("bigBoss").GetComponentInChildren<JewelObj>().enabled, 25));
        // Firepower (9 s) from a drop put on the car: the main gun fires two shots at a time, both into the boss.
        Drop(p, 10);
        Assert.True(Until(p, () => OnScreen(p, "Canvas/WarWinUI"), 20));
        // The boss's name must appear exactly once in the player's jewel list, so the two shots
        // killing it are counted once.
        Assert.Single(GameController.controller.GetPlayerJewelList(), j => j.name == "巨石怪");
    }

    [Fact]
    public void ClickingTheWinPanelBeforeTheRewardBoxDoesNothing()
    {
        Play p = Battle();
        p.Do("touch 360 1000");
        // The click below comes as soon as the win panel is on screen, before the reward box
        // appears.
        Assert.True(Until(p, () => OnScreen(p, "Canvas/WarWinUI"), 40));
        p.Do("click Canvas/WarWinUI/bg", "wait 1");
        Assert.Null(p.Find("Canvas/WarEndUI(Clone)"));
        Assert.True(OnScreen(p, "Canvas/WarWinUI"));
        // Nothing is saved by the early click: the level is still 1.
        Assert.Equal(1, p.Player.playerPoint);
        Assert.True(Until(p, () => p.Find("Canvas/RewardBoxUI(Clone)") != null, 8));
        // Once the reward box exists, the same click opens the results screen.
        p.Do("click Canvas/WarWinUI/bg");
        Assert.True(p.Shown("Canvas/WarEndUI(Clone)"));
    }

    // ---- 2 pillar ----

    [Fact]
    public void APillarRockHitHeadOnMakesTheCarInvulnerableThenClearsTheScreen()
    {
        // Level 3 with main task 8 current, written to the saves and loaded by Battle's restart.
        Play p = Battle(pl => pl.playerPoint = 3, q => MainTask(q, 8));
        p.Do("touch 360 1000");
        // Beside the rock (out of the guns' line) until it is close, then under it.
        Func<Vector3, float> headOn = car =>
        {
            // The target is recomputed each frame, so it follows whichever pillar rock is now
            // lowest above the car.
            JewelObj rock = Pillar(car);
            if (rock == null)
                return car.x;
            Vector3 r = rock.transform.position;
            // Until the rock is within 1.7 above the car, the car keeps 1.4 to its side, toward
            // the middle: a rock at 2.0 gives 0.6, one at 1.0 gives 2.4. Then it steers straight
            // under the rock.
            return r.y - car.y <= 1.7f ? r.x : r.x + (r.x > 1.5f ? -1.4f : 1.4f);
        };
        // The effect title coming on screen marks the head-on hit.
        Assert.True(DriveUntil(p, headOn, () => OnScreen(p, "Canvas/effectTitle"), 15));
        Assert.Equal("effect2", Title(p));
        // The pillar charge adds 5 to the map speed.
        Assert.Equal(5f, MapMove.map._AddSpeed);
        Assert.True(p.Find("roleParent/role/bg").GetComponent<SpriteRenderer>().enabled);
        // The main gun stops for the length of the pillar.
        Assert.False(Firing(p));
        PlayerMainTask task = SavedMainTask(p);
        // Main task 8 is saved as type 9 with count 1 and isFinish 2 right at the hit.
        Assert.Equal((9, 1, 2), (task.type, task.num, task.isFinish));
        // A charge (3 s) picked up now, as a rock breaking on the car drops it, runs out before the pillar.
        Drop(p, 68);
        p.Do("wait 0.1");
        // Meanwhile the car rams the rocks and pushes them away. One that ends early, as the pillar's end ends them all,
        // is not ended again once reused.
        Func<bool> pushLeft = () => JewelSpawner.spawn.JewelScriptDic.Values.SelectMany(l => l).Any(j => j.getJewelState() == 0 && j.IsInvoking("CancelPowerVec"));
        // Steers under the lowest running rock above the car for the full 3.5 s; pushLeft must
        // stay false throughout, so DriveUntil returns false.
        Assert.False(DriveUntil(p, car => Lowest(JewelSpawner.spawn.JewelScriptDic.Values.SelectMany(l => l).Where(j => j.getJewelState() != 0), car.y, 99f)?.transform.position.x ?? car.x, pushLeft, 3.5f));
        Assert.Equal(5f, MapMove.map._AddSpeed);
        int score = Score(p);
        // Rocks are still running just before the pillar ends.
        Assert.True(Running() > 0);
        // Within 1 s the added speed drops to 0, ending the pillar.
        Assert.True(Until(p, () => MapMove.map._AddSpeed == 0, 1));
        // The end of the pillar ends every running rock at once.
        Assert.Equal(0, Running());
        Assert.False(pushLeft());
        // The rocks ended by the pillar add to the score.
        Assert.True(Score(p) > score);
        Assert.True(Firing(p));
        Assert.False(p.Find("roleParent/role/bg").GetComponent<SpriteRenderer>().enabled);
        // The charge is undone with the pillar: the camera and the car come back down.
        p.Do("wait 1.5");
        // Two decimals of precision: the camera size and car height return to 6.4 and −4 after the
        // charge is undone.
        Assert.Equal(6.4f, Camera.main.orthographicSize, 2);
        Assert.Equal(-4f, p.Find("roleParent").transform.position.y, 2);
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
            // Keeps the same rock while it runs, so the target does not switch to the next pillar
            // once this one drops below Pillar's 1.3 margin.
            rock = rock != null && rock.getJewelState() != 0 ? rock : Pillar(car);
            if (rock == null)
                return car.x;
            Vector3 r = rock.transform.position;
            // Once the rock is level with or below the car, the car moves to 0.6 from its side,
            // close enough to hit it. Before that it keeps 1.4 away.
            return r.y - car.y <= 0f ? r.x + (r.x > 1.5f ? -0.6f : 0.6f) : r.x + (r.x > 1.5f ? -1.4f : 1.4f);
        };
        int score = Score(p);
        Assert.True(DriveUntil(p, side, () => Blood(p) < 1f, 15));
        p.Do("wait 0.1");
        // One side hit costs a fifth of the HP bar.
        Assert.Equal(0.8f, Blood(p), 3);
        // The rock hit from the side is ended.
        Assert.Equal(0, rock.getJewelState());
        Assert.True(Score(p) >= score + 20);
        Assert.True(Firing(p));
        Assert.NotEqual("effect2", Title(p));
        // A side hit does not count toward the pillar task.
        Assert.Equal(0, SavedMainTask(p).num);
    }

    // ---- 7 battle tutorial ----

    [Fact]
    public void TheFirstBattleShowsTheGuideAndPausesOnceAtTheFirstNets()
    {
        // Boots straight with guide 1 rather than through Battle, which would set the guide to 12.
        Play p = Play.Boot(pl => pl.playerMakeGuide = 1);
        p.Do("click Canvas/MainUI/Bot/start", "wait 3");
        Assert.True(p.Shown("Canvas/mask/mask1"));
        Assert.False(p.Shown("Canvas/mask/mask2"));
        // The war prop panel stays off screen in the tutorial.
        Assert.NotEqual(Vector3.zero, p.Find("Canvas/WarPropUI").transform.localPosition);
        // The first guide mask is still up 1.2 s after the touch and gone by 1.6 s.
        p.Do("touch 360 1000", "wait 1.2");
        Assert.True(p.Shown("Canvas/mask/mask1"));
        p.Do("wait 0.4");
        Assert.False(p.Shown("Canvas/mask/mask1"));

        Assert.True(Until(p, () => p.Shown("Canvas/mask/mask2"), 10));
        Assert.Equal(Timer.GameState.PAUSE, Timer.timer.gameState);
        // Time.time stays the same over a 1 s wait, so the pause stops game time.
        float time = Time.time;
        p.Do("wait 1");
        Assert.Equal(time, Time.time);
        // The guide value only advances when the mask's button is clicked.
        Assert.Equal(1, p.Player.playerMakeGuide);

        p.Do("click Canvas/mask/mask2/but");
        Assert.False(p.Shown("Canvas/mask/mask2"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.Equal(2, p.Player.playerMakeGuide);
        // The next wave: nets just come in at the top.
        Assert.True(Until(p, () => Time.time > time + 1 && GribSpawner.spawn.GribScriptList.Any(g => g._State != 0 && g.transform.position.y > 8.5f), 8));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.False(p.Shown("Canvas/mask/mask2"));
    }

    // ---- 8 back key ----

    [Fact]
    public void TheBackKeyAsksAndSureLeavesTheRunUnrecorded()
    {
        Play p = Battle();
        // Three seconds of play give a nonzero score that a recorded run would save.
        p.Do("touch 360 1000", "wait 3");
        // A snapshot of the saved player before leaving, compared with the save afterward.
        Player before = p.Player;
        Assert.True(Score(p) > 0);
        p.Do("key escape");
        Assert.Equal("是否返回主页", p.Text("Canvas/BackUI(Clone)/bg/title"));
        // Cancel closes the dialog and the run continues.
        p.Do("click Canvas/BackUI(Clone)/bg/cancel", "wait 0.1");
        Assert.Null(p.Find("Canvas/BackUI(Clone)"));
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);

        // Sure leaves the battle; six seconds allow the way back to the home screen.
        p.Do("key escape", "click Canvas/BackUI(Clone)/bg/sure", "wait 6");
        Assert.True(p.Shown("Canvas/MainUI"));
        Assert.Null(p.Find("Canvas/WarEndUI(Clone)"));
        Player after = p.Player;
        // Level, money, diamonds, experience and best score are all unchanged, so the abandoned
        // run is not recorded.
        Assert.Equal((before.playerPoint, before.playerMoney, before.playerMond, before.playerAllExp, before.playerMaxIntegral),
            (after.playerPoint, after.playerMoney, after.playerMond, after.playerAllExp, after.playerMaxIntegral));
    }

    // Under the nearest part coming down (to pick it up), else under the nearest rock dropping it (to shoot it).
    static Func<Vector3, float> Gather(int rockId, int partId) => car =>
    {
        // Parts are looked for from 0.5 below to 4 above the car; rocks from 2 above the car up to
        // 6.4. A part takes priority over a rock, and with neither the car keeps its x.
        PropObj part = Lowest(PropSpawner.spawn.GetAllPropObj().Where(o => o._State != 0 && o.GetPropId() == partId), car.y - 0.5f, car.y + 4f);
        JewelObj rock = Lowest(Rocks(rockId), car.y + 2f, 6.4f);
        return part != null ? part.transform.position.x : rock != null ? rock.transform.position.x : car.x;
    };

    /// <summary>
    /// Wing missiles are the "bullet" child of each wingBullet clone, and only those in a state
    /// other than 0 count.
    /// </summary>
    static IEnumerable<WingBulletObj> Missiles() => Live(r => r.name == "wingBullet(Clone)" ? r.transform.Find("bullet").GetComponent<WingBulletObj>() : null).Where(b => b.getBulletState() != 0);

    // ---- 3 flight ----

    [Fact]
    public void ThreeWingPartsFlyTheCarOverEverythingUntilTheJumpEnds()
    {
        // Level 3 with main task 9 current.
        Play p = Battle(pl => pl.playerPoint = 3, q => MainTask(q, 9));
        p.Do("touch 360 1000");
        Assert.True(DriveUntil(p, Gather(10, 14), () => p.Text("Canvas/wingbg/value") == "2/3", 20));
        // The second slot's wingo image lights with the second part.
        Assert.True(p.Find("Canvas/wingbg/wing/1/wingo").GetComponent<Image>().enabled);
        // The third part starts the flight.
        Assert.True(DriveUntil(p, Gather(10, 14), () => Flying(p), 20));
        p.Do("wait 0.1");
        GameObject role = p.Find("roleParent/role");
        // In flight the car is on the Default layer; it returns to the "role" layer when the
        // flight ends.
        Assert.Equal(LayerMask.NameToLayer("Default"), role.layer);
        // The part counter resets to 0/3 when a flight starts.
        Assert.Equal("0/3", p.Text("Canvas/wingbg/value"));
        Assert.True(OnScreen(p, "Canvas/effectTitle"));
        Assert.Equal("effect3", Title(p));
        // Flight adds 0.3 times the base map speed: a base of 10 would add 3.
        Assert.Equal(MapMove.map._Speed * 0.3f, MapMove.map._AddSpeed, 3);
        Assert.False(Firing(p));
        PlayerMainTask task = SavedMainTask(p);
        // Main task 9 is saved as type 10 with count 1 and isFinish 2.
        Assert.Equal((10, 1, 2), (task.type, task.num, task.isFinish));
        int score = Score(p);
        Assert.True(Until(p, () => Missiles().Any(), 3));
        Assert.True(Until(p, () => Score(p) > score, 3));
        // A missile that has hit stays parked off the screen.
        Assert.False(Until(p, () => Live(r => r.name == "wingBullet(Clone)" ? r.transform : null)
            .Any(m => m.GetComponentInChildren<WingBulletObj>().getBulletState() == 0 && m.position != new Vector3(-1000f, -1000f, 0f)), 2));
        Assert.True(Until(p, () => PropSpawner.spawn.GetAllPropObj().Any(o => o._State == 2), 3));

        // Drives straight ahead (want is the car's own x) until the flight ends, up to 20 s.
        Assert.True(DriveUntil(p, car => car.x, () => !Flying(p), 20));
        Assert.Equal(LayerMask.NameToLayer("role"), role.layer);
        Assert.Equal(0f, MapMove.map._AddSpeed);
        Assert.True(Firing(p));
        Assert.NotEqual("3/3", p.Text("Canvas/wingbg/value"));
    }

    [Fact]
    public void AFourthWingPartInFlightIsCappedAtThree()
    {
        // No task edit: only the flight and its counter matter here.
        Play p = Battle(pl => pl.playerPoint = 3);
        p.Do("touch 360 1000");
        // The counter resets at the flight's start, so 3/3 while flying means three more parts
        // were gathered during the flight.
        Assert.True(DriveUntil(p, Gather(10, 14), () => Flying(p) && p.Text("Canvas/wingbg/value") == "3/3", 30));
        // A fourth part: one vanishing beside the car.
        int picked = 0;
        Dictionary<PropObj, Vector3> seen = new Dictionary<PropObj, Vector3>();
        // Records each running part 14's last position. A part that turns to state 0 within 1.5
        // units of where the car is now counts as picked by the car.
        Assert.True(DriveUntil(p, Gather(10, 14), () =>
        {
            Vector3 car = p.Find("roleParent").transform.position;
            foreach (PropObj o in PropSpawner.spawn.GetAllPropObj().Where(o => o.GetPropId() == 14))
                if (o._State != 0)
                    seen[o] = o.transform.position;
                else if (seen.Remove(o, out Vector3 last) && Vector3.Distance(last, car) < 1.5f)
                    picked++;
            return picked > 0;
        }, 10));
        Assert.True(Flying(p));
        Assert.Equal("3/3", p.Text("Canvas/wingbg/value"));
        // Drives straight until the counter changes, which happens when the flight ends.
        Assert.True(DriveUntil(p, car => car.x, () => p.Text("Canvas/wingbg/value") != "3/3", 10));
        // The flight ends and the three parts start the next one: the fourth is gone.
        Assert.True(Flying(p));
        // Still flying with 0/3, so the three parts started a new flight at once and the fourth
        // added nothing.
        Assert.Equal("0/3", p.Text("Canvas/wingbg/value"));
    }

    // ---- 6 timed drops picked up again ----

    [Fact]
    public void ATimedDropPickedUpAgainWhileItRunsLastsItsWholeTimeFromThen()
    {
        // Level 3 with drone 1 equipped, so the drone sprite is found under FlyGun1.
        Play p = Battle(pl => { pl.playerPoint = 3; pl.playerFlyGunId = 1; });
        p.Do("touch 360 1000", "wait 0.5");
        RoleObj role = p.Find("roleParent/role").GetComponent<RoleObj>();
        SpriteRenderer drone = p.Find("roleParent/role/FlyGun1/flyGun").GetComponent<SpriteRenderer>();
        // Each drop is put on the car, as a rock breaking there would: a drone (10 s), a magnet (5 s), a charge (3 s).
        Action<int> pick = id =>
        {
            Drop(p, id);
            p.Do("wait 0.1");
        };
        // Ids 28, 5 and 68 are the drone, the magnet and the charge, picked one after another.
        pick(28);
        pick(5);
        pick(68);
        p.Do("wait 1");
        // A second drone, taken after 1 s, runs alongside the first.
        pick(28);
        p.Do("wait 1");
        // Both drones fly: the first has the least time left and starts over, as do the magnet and the charge.
        pick(28);
        pick(5);
        pick(68);
        // The drone started over keeps one repeat: in these 2.6 s it fires two bursts and the other drone one, 3 shots a burst.
        Func<IEnumerable<FlyBulletObj>> shotsOut = () => Live(r => r.name == "7001(Clone)" ? r.transform.Find("bullet").GetComponent<FlyBulletObj>() : null)
            .Where(b => b.getBulletState() != 0);
        // The shots already in flight before counting, so only new ones are counted.
        HashSet<FlyBulletObj> flying = new HashSet<FlyBulletObj>(shotsOut());
        int shots = 0;
        // Each frame adds the bullets that were not in the previous frame's set; the condition
        // returns false so the full 2.6 s runs.
        DriveUntil(p, car => car.x, () =>
        {
            List<FlyBulletObj> now = shotsOut().ToList();
            shots += now.Count(b => !flying.Contains(b));
            flying = new HashSet<FlyBulletObj>(now);
            return false;
        }, 2.6f);
        // Three bursts of three shots: two from the restarted drone and one from the other.
        Assert.Equal(9, shots);
        // The charge picked again (3 s) is still running 2.6 s later.
        Assert.True(role.IsInvoking("UpdateChongfeng"));
        DriveUntil(p, car => car.x, () => false, 2f);
        // The magnet picked again (5 s) is still running about 4.6 s later.
        Assert.True(role.IsInvoking("UpdateCitie"));
        DriveUntil(p, car => car.x, () => false, 4.8f);
        // About 9.4 s after the drone was picked again its sprite still shows, and 1 s later it is
        // gone, so it lasted its full 10 s from the new pickup.
        Assert.True(drone.enabled);
        DriveUntil(p, car => car.x, () => false, 1f);
        Assert.False(drone.enabled);
    }

    // The saved counts of the war props 65 (magnet), 66 (charge), 67 (firepower).
    static void WarProps(Play p, params int[] n) => p.Write("playerWarPropList.json",
        new PlayerWarProp { warPropList = Enumerable.Range(0, 3).Select(i => new WarProp { propId = 65 + i, propNum = n[i] }).ToList() });
    /// <summary>
    /// Sorted by prop id, so index 0 is 65, index 1 is 66 and index 2 is 67.
    /// </summary>
    static int[] SavedWarProps(Play p) => p.Read<PlayerWarProp>("playerWarPropList.json").warPropList.OrderBy(w => w.propId).Select(w => w.propNum).ToArray();
    /// <summary>
    /// The gou image of a panel slot shows whether that war prop is chosen.
    /// </summary>
    static bool Ticked(Play p, int i) => p.Find("Canvas/WarPropUI/level/" + i + "/gou").GetComponent<Image>().enabled;

    // The effects playing on the car (by their frames' names).
    static string[] CarEffects(Play p) => p.Find("roleParent/RoleEffect/nor").GetComponentsInChildren<SpriteRenderer>()
        .Where(r => r.enabled && r.sprite != null).Select(r => r.sprite.name.Split('_')[0]).ToArray();

    // ---- 4 war props ----

    [Fact]
    public void WarPropsChosenBeforeTheStartAreTakenAndWorkFromTheFirstTouch()
    {
        // Starts with 2, 1 and 1 of the three war props.
        Play p = Battle(files: q => WarProps(q, 2, 1, 1));
        Assert.Equal("2", p.Text("Canvas/WarPropUI/level/0/num"));
        p.Do("click Canvas/WarPropUI/level/0/but", "click Canvas/WarPropUI/level/2/but");
        Assert.True(Ticked(p, 0) && Ticked(p, 2));
        // Choosing takes a war prop out of the saved counts at once.
        Assert.Equal(new[] { 1, 1, 0 }, SavedWarProps(p));
        p.Do("click Canvas/WarPropUI/level/1/but");
        Assert.True(Ticked(p, 1));
        Assert.Equal(new[] { 1, 0, 0 }, SavedWarProps(p));
        // A second click on a chosen war prop unchoses it and gives it back to the saved counts.
        p.Do("click Canvas/WarPropUI/level/1/but");
        Assert.False(Ticked(p, 1));
        Assert.Equal("1", p.Text("Canvas/WarPropUI/level/1/num"));
        Assert.Equal(new[] { 1, 1, 0 }, SavedWarProps(p));

        p.Do("touch 360 1000", "wait 0.1");
        // The first touch moves the war prop panel off screen.
        Assert.NotEqual(Vector3.zero, p.Find("Canvas/WarPropUI").transform.localPosition);
        Assert.Contains("citie", CarEffects(p));
        Assert.Contains("huoli", CarEffects(p));
        Assert.DoesNotContain("chongfeng", CarEffects(p));
        // The charge was not chosen, so the camera keeps its size of 6.4.
        Assert.Equal(6.4f, Camera.main.orthographicSize);
        // Firepower: the main gun fires from its two muzzles of shoot/2.
        float car = p.Find("roleParent").transform.position.x;
        // Main-gun bullets (GunArms 1) in flight, as x offsets from the car rounded to two
        // decimals; Distinct merges the shots from the same muzzle.
        float[] shots = Live(r => r.GetComponent<BulletObj>()).Where(b => b.getBulletState() == 1 && b.gun.GunArms == 1)
            .Select(b => (float)Math.Round(b.transform.position.x - car, 2)).Distinct().OrderBy(x => x).ToArray();
        Assert.Equal(new[] { -0.15f, 0.15f }, shots);
    }

    [Fact]
    public void ChoosingAWarPropWithNoneLeftOpensTheWarShop()
    {
        Play p = Battle();
        Assert.Equal("0", p.Text("Canvas/WarPropUI/level/0/num"));
        // With none left, choosing opens the war shop and stops time; nothing is chosen or taken.
        p.Do("click Canvas/WarPropUI/level/0/but");
        Assert.True(p.Shown("Canvas/WarShopUI"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Ticked(p, 0));
        Assert.Equal(new[] { 0, 0, 0 }, SavedWarProps(p));
    }

    // ---- 5 war shop ----

    [Fact]
    public void TheWarShopStopsTimeSellsForDiamondsAndRefreshesTheWarProps()
    {
        Play p = Battle(pl => pl.playerMond = 30);
        p.Do("click Canvas/WarPropUI/level/0/but");
        // Item 1 costs 5 diamonds and item 2 costs 20.
        Assert.Equal("5", p.Text("Canvas/WarShopUI/Mid/shopprop/item1/child/but/mond/value"));
        Assert.Equal("20", p.Text("Canvas/WarShopUI/Mid/shopprop/item2/child/but/mond/value"));
        float time = Time.time;
        p.Do("wait 1");
        // Time.time does not move while the shop is open.
        Assert.Equal(time, Time.time);

        // Item 1 costs 5, taking the 30 diamonds to 25, and adds one war prop 65.
        p.Do("click Canvas/WarShopUI/Mid/shopprop/item1/child/but");
        Assert.Equal(25, p.Player.playerMond);
        Assert.Equal("1", p.Text("Canvas/RewardBoxUI(Clone)/bg/reward/item1/0/value"));
        Assert.Equal(new[] { 1, 0, 0 }, SavedWarProps(p));
        // The reward box is closed first. Item 2 is bought through its child, costing 20 (25 to
        // 5), and adds one of each war prop.
        p.Do("click Canvas/RewardBoxUI(Clone)/bg", "click Canvas/WarShopUI/Mid/shopprop/item2/child");
        Assert.Equal(5, p.Player.playerMond);
        Assert.Equal(new[] { 2, 1, 1 }, SavedWarProps(p));

        // Closing the shop restores the time scale, and the panel shows the new counts.
        p.Do("click Canvas/WarShopUI/Bot", "wait 1");
        Assert.False(p.Shown("Canvas/WarShopUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "2", "1", "1" }, new[] { 0, 1, 2 }.Select(i => p.Text("Canvas/WarPropUI/level/" + i + "/num")));
        // A war prop bought in the shop can be chosen right away.
        p.Do("click Canvas/WarPropUI/level/0/but");
        Assert.True(Ticked(p, 0));
        Assert.Equal(new[] { 1, 1, 1 }, SavedWarProps(p));
    }

    [Fact]
    public void TheWarShopSellsNothingForTooFewDiamondsNorForMoney()
    {
        // Four diamonds cover neither shop item.
        Play p = Battle(pl => pl.playerMond = 4);
        // The data sells both war-shop items for diamonds: the loaded table prices item 11 in money instead.
        Shop magnet = ShopManager.getInstance().GetShopById(11);
        magnet.ShopValueType = 0;
        magnet.ShopValue = 6;
        p.Do("click Canvas/WarPropUI/level/0/but");
        // Item 2 costs 20 diamonds, more than the 4 held, so the purchase gives nothing and takes
        // nothing.
        Assert.Equal("20", p.Text("Canvas/WarShopUI/Mid/shopprop/item2/child/but/mond/value"));
        p.Do("click Canvas/WarShopUI/Mid/shopprop/item2/child/but");
        Assert.Null(p.Find("Canvas/RewardBoxUI(Clone)"));
        Assert.Equal(4, p.Player.playerMond);
        Assert.Equal(new[] { 0, 0, 0 }, SavedWarProps(p));

        // A money price shows with a currency sign instead of the diamond value.
        Assert.Equal("￥6", p.Text("Canvas/WarShopUI/Mid/shopprop/item1/child/but/value"));
        p.Do("click Canvas/WarShopUI/Mid/shopprop/item1/child");
        // The nopay image shows and hides again within about 1.1 s; nothing is bought.
        Assert.True(p.Find("Canvas/WarShopUI/nopay").GetComponent<Image>().enabled);
        p.Do("wait 1.1");
        Assert.False(p.Find("Canvas/WarShopUI/nopay").GetComponent<Image>().enabled);
        Assert.Equal(4, p.Player.playerMond);
        Assert.Equal(new[] { 0, 0, 0 }, SavedWarProps(p));
    }

    // ---- 6 battle tasks ----

    [Fact]
    public void TheRunsCountersAdvanceTheTasksAtTheResultsAndTheyShowFinishedAtHome()
    {
        // Turns on the battle task panel and puts daily task type 2 at 9, one short of the 10 its
        // card later shows.
        Play p = Battle(pl => pl.isOpenTaskIm = 1, q =>
        {
            PlayerTaskOmJson om = q.Read<PlayerTaskOmJson>("playerTaskOmList.json");
            om.playerTaskOmList.First(t => t.type == 2).num = 9;
            q.Write("playerTaskOmList.json", om);
        });
        // At once: one battle for the daily task (type 6) and the first main quest (type 1).
        Assert.Equal(2, p.Read<PlayerTaskOmJson>("playerTaskOmList.json").playerTaskOmList.First(t => t.type == 6).isFinish);
        PlayerMainTask main = SavedMainTask(p);
        Assert.Equal((1, 1, 2), (main.type, main.num, main.isFinish));
        Assert.Equal("0/3", p.Text("Canvas/midtop/taskim/value"));
        Assert.Equal("taskim_1", p.Find("Canvas/midtop/taskim/icon").GetComponent<Image>().sprite.name);

        p.Do("touch 360 1000");
        // Steers to catch part 58 from rock 7 until the battle task counter reads 1/3.
        Assert.True(DriveUntil(p, Gather(7, 58), () => p.Text("Canvas/midtop/taskim/value") == "1/3", 20));
        // The counters are only written at the results: mid-run the saves still hold 0 and 9.
        Assert.Equal(0, p.Read<PlayerTaskImJson>("playerTaskImList.json").playerTaskImList[0].num);
        Assert.Equal(9, p.Read<PlayerTaskOmJson>("playerTaskOmList.json").playerTaskOmList.First(t => t.type == 2).num);
        // Drives straight until the reward box exists, so the click below opens the results
        // screen.
        Assert.True(DriveUntil(p, car => car.x, () => p.Find("Canvas/RewardBoxUI(Clone)") != null, 40));
        p.Do("click Canvas/WarWinUI/bg");

        // After the results, the battle task's saved count is 1.
        Assert.Equal(1, p.Read<PlayerTaskImJson>("playerTaskImList.json").playerTaskImList[0].num);
        PlayerTaskOm shot = p.Read<PlayerTaskOmJson>("playerTaskOmList.json").playerTaskOmList.First(t => t.type == 2);
        Assert.True(shot.num >= 10);
        // The shooting task passes its 10 and is saved as finished.
        Assert.Equal(2, shot.isFinish);
        // Clicks through the results screens, at most 8 times, until the home screen is back.
        for (int i = 0; i < 8 && !p.Shown("Canvas/MainUI"); i++)
            p.Do("click Canvas/WarEndUI(Clone)/bg", "wait 2");
        Assert.True(p.Shown("Canvas/MainUI/maintask/bg/but"));
        Assert.Equal("初次出征", p.Text("Canvas/MainUI/maintask/bg/title"));
        // The red badge counts 2 finished tasks waiting.
        Assert.Equal("2", p.Text("Canvas/MainUI/Mid/task/red/value"));
        p.Do("click Canvas/MainUI/Mid/task", "wait 1");
        Assert.Equal("1/3", p.Text("Canvas/TaskUI/Top/taskimbg/num"));
        Transform level = p.Find("Canvas/TaskUI/Mid/level").transform;
        // The card is found by its title text, two levels above that text.
        Transform card = level.GetComponentsInChildren<Text>().First(t => t.text == "碎石").transform.parent.parent;
        Assert.Equal("omfinish", card.GetComponent<Image>().sprite.name);
        Assert.True(card.Find("finish/but").gameObject.activeInHierarchy);
        // The card shows the saved count over 10.
        Assert.Equal(shot.num + "/10", card.Find("finish/num").GetComponent<Text>().text);
    }
}
