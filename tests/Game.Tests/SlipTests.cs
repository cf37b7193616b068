using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The slips of issue 8, each through the game as the host runs it.
/// </summary>
public class SlipTests
{

    /// <summary>
    /// A save past the tutorial, on MainUI (the day's check-in, if offered, is taken first).
    /// </summary>
    static Play Home(Action<Player> edit = null)
    {
        Play p = Play.Boot(pl => { pl.playerMakeGuide = 12; if (edit != null) edit(pl); });
        if (p.Shown("Canvas/CheckInUI"))
            p.Do("click Canvas/CheckInUI/bot/but", "wait 1");
        return p;
    }

    /// <summary>
    /// From MainUI into a battle, started by the first touch.
    /// </summary>
    static void Fight(Play p)
    {
        p.Do("click Canvas/MainUI/Bot/start", "wait 3", "touch 360 300");
    }

    /// <summary>
    /// The car dies (as a net or bomb makes it), the player gives up, and the results screen shows.
    /// </summary>
    static void Lose(Play p)
    {
        Timer.timer.GameLost();
        p.Do("wait 0.1", "click Canvas/WarRebirthUI(Clone)/bg", "wait 3");
        Assert.True(p.Shown("Canvas/WarEndUI(Clone)"));
    }


    static List<PlayerTaskOm> TaskOms(Play p)
    {
        return p.Read<PlayerTaskOmJson>("playerTaskOmList.json").playerTaskOmList;
    }

    static void StoreTaskOms(Play p, Action<List<PlayerTaskOm>> edit)
    {
        PlayerTaskOmJson json = p.Read<PlayerTaskOmJson>("playerTaskOmList.json");
        edit(json.playerTaskOmList);
        p.Write("playerTaskOmList.json", json);
    }

    static Transform Car
    {
        get { return GameObject.FindGameObjectWithTag("role").transform; }
    }

    // Slips 1 and 2: daily tasks of type 1 (time on the left) and 12 (time on the right).
    [Fact]
    public void TimeOnTheRightCountsForTask12AndNotForTheLeftTask()
    {
        Play p = Home();
        StoreTaskOms(p, list =>
        {
            list.Find(t => t.id == 1).type = 1;
            list.Find(t => t.id == 2).type = 12;
        });
        p.Restart();
        Fight(p);
        p.Do("move 720 300", "wait 2.5");
        Assert.Equal(3.1f, Car.position.x, 2);
        Lose(p);

        List<PlayerTaskOm> tasks = TaskOms(p);
        Assert.Equal(0, tasks.Find(t => t.type == 1).num);
        Assert.InRange(tasks.Find(t => t.type == 12).num, 2, 3);
    }

    // Slip 12: the offline refill tops fuel up to the maximum, not past it.
    [Fact]
    public void FuelRefilledWhileAwayStopsAtTheMaximum()
    {
        Play p = Play.Boot(pl => { pl.playerPhy = 4; pl.playerPhyTime = Utils.ConvertDateTimeLong(DateTime.Now) - 5 * 3600; });
        Assert.Equal("5/5", p.Text("Canvas/TopUI/phy/Text"));
        Assert.Equal(5, p.Player.playerPhy);
    }

    // Slip 13: a card whose cooldown ends shows the task drawn in its place with that task's count
    // (here the ready task 3, 10/10, drawn for the claimed task 1 whose count is 0).
    [Fact]
    public void CardAfterCooldownShowsTheNewTasksOwnProgress()
    {
        Play p = Home();
        StoreTaskOms(p, list =>
        {
            PlayerTaskOm claimed = list.Find(t => t.id == 1);
            claimed.isFinish = 1;
            claimed.num = 0;
            claimed.beginTime = Utils.ConvertDateTimeLong(DateTime.Now) - 10800 + 30;
            PlayerTaskOm ready = list.Find(t => t.id == 3);
            ready.isFinish = 2;
            ready.num = 10;
        });
        p.Restart();
        p.Do("click Canvas/MainUI/Mid/task", "wait 1");
        Assert.True(p.Shown("Canvas/TaskUI/Mid/level/item2/timeout"));
        p.Do("wait 31");
        Assert.Equal("碎石", p.Text("Canvas/TaskUI/Mid/level/item2/finish/title"));
        Assert.Equal("10/10", p.Text("Canvas/TaskUI/Mid/level/item2/finish/num"));
    }

    // Slip 14: buying a car opens the panel that shows it.
    [Fact]
    public void BuyingACarShowsTheBoughtCarPanel()
    {
        Play p = Home(pl => { pl.playerMond = 30; pl.playerLevel = pl.playerLastLevel = 2; });
        p.Do("click Canvas/MainUI/Bot/car", "wait 1", "click Canvas/CarUI/Top/role/rightbut", "wait 1",
            "click Canvas/CarUI/Bot/noBuy/buyBut", "wait 1");
        Assert.True(p.Shown("Canvas/BuyCarUI"));
        Assert.Equal("猛虎战车", p.Text("Canvas/BuyCarUI/bg/flybg/info/name"));
        Assert.Equal((0, 2), (p.Player.playerMond, p.Player.playerRoleId));
        p.Do("click Canvas/BuyCarUI/bg/flybg/btu", "wait 0.1");
        Assert.Null(p.Find("Canvas/BuyCarUI"));
    }

    // Slip 15: Expand keeps the whole reference area on screen, Shrink fills the screen with it.
    [Fact]
    public void ExpandShowsTheWholeReferenceAreaAndShrinkFillsTheScreen()
    {
        Play p = Home();
        p.Do("click Canvas/MainUI/Bot/start", "wait 3");
        GameObject canvas = p.Find("Canvas");
        Camera camera = p.Find("Canvas/UICamera").GetComponent<Camera>();
        ExCanvasScaler scaler = canvas.GetComponent<ExCanvasScaler>();
        scaler.referenceResolution = new Vector2(1080, 1280);
        scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        p.Do("wait 0.02");
        Vector2 size = canvas.GetComponent<RectTransform>().sizeDelta;
        Assert.True(size.x >= 1080 && size.y >= 1280, "Expand: " + size);
        Assert.Equal(6.4f, camera.orthographicSize, 3);

        scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Shrink;
        p.Do("wait 0.02");
        size = canvas.GetComponent<RectTransform>().sizeDelta;
        Assert.True(size.x <= 1080 && size.y <= 1280, "Shrink: " + size);
    }

    // Slip 5: back from the pause panel goes on where the car was, without the revive's reset.
    [Fact]
    public void BackFromPauseLeavesTheCarWhereItWas()
    {
        Play p = Home();
        Fight(p);
        p.Do("move 720 300", "wait 0.5", "click Canvas/bossIn/stop", "wait 0.5");
        Assert.Equal(Timer.GameState.PAUSE, Timer.timer.gameState);
        p.Do("click Canvas/WarStopUI/bg/back", "wait 0.1");
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.Equal(3.1f, Car.position.x, 2);
        Assert.Contains("refused", p.Do("click Canvas/WarStopUI/bg/back"));
    }

    // Slips 6, 7 and 8: the battle HUD's diamond count and timed-task counter.
    [Fact]
    public void HudShowsDiamondsPickedAndCountsOnlyTheTimedTasksProp()
    {
        Play p = Home(pl => pl.isOpenTaskIm = 1);
        Fight(p);
        Assert.Equal("0/3", p.Text("Canvas/midtop/taskim/value"));
        Assert.Equal("taskim_1", p.Find("Canvas/midtop/taskim/icon").GetComponent<Image>().sprite.name);

        PropSpawner.spawn.CreateProp(Car.position, 1);
        p.Do("wait 0.2");
        Assert.NotEqual("0", p.Text("Canvas/midtop/money/MoneyText"));
        Assert.Equal("0/3", p.Text("Canvas/midtop/taskim/value"));
        PropSpawner.spawn.CreateProp(Car.position, 58);
        p.Do("wait 0.2");
        Assert.Equal("1/3", p.Text("Canvas/midtop/taskim/value"));

        PropSpawner.spawn.CreateProp(Car.position, 3);
        p.Do("wait 0.2");
        string diamonds = p.Text("Canvas/MondText");
        Assert.NotEqual("0", diamonds);
        Lose(p);
        Assert.Equal(diamonds, p.Player.playerMond.ToString());
    }

    // Slip 4: car 4's skills (+10% all guns, +20% main gun) raise its main gun once, not once more
    // in each battle of the session.
    [Fact]
    public void MainGunDamageIsTheSameInTheSecondBattleOfASession()
    {
        Play p = Home(pl => pl.playerRoleId = 4);
        RoleBaseJson roles = p.Read<RoleBaseJson>("RoleBaseList.json");
        RoleBase car = JsonUtility.FromJson<RoleBase>(JsonUtility.ToJson(roles.RoleBaseList[0]));
        car.RoleId = 4; car.RoleType = 1004; car.RoleOSkillId = 7; car.RoleSSkillId = 8;
        roles.RoleBaseList.Add(car);
        p.Write("RoleBaseList.json", roles);
        p.Restart();

        float[] atk = new float[2];
        for (int battle = 0; battle < 2; battle++)
        {
            Fight(p);
            atk[battle] = Car.Find("MainGun").GetComponent<GunObj>()._Gun.GunAtk;
            Lose(p);
            for (int i = 0; i < 4 && p.Find("Canvas/WarEndUI(Clone)") != null; i++)
                p.Do("click Canvas/WarEndUI(Clone)/bg", "wait 0.5");
            p.Do("wait 6");
        }
        Assert.Equal(10f * 1.1f * 1.2f, atk[0], 3);
        Assert.Equal(atk[0], atk[1], 3);
    }

    // Slip 10: a bomb that falls past the bottom of the screen is freed and falls silent.
    [Fact]
    public void BombPastTheScreenIsFreedAndSilent()
    {
        Play p = Home();
        Fight(p);
        p.Do("move 720 300");
        GribSpawner.spawn.CreateBombObjs();
        p.Do("wait 3");
        BombObj bomb = GribSpawner.spawn.BombScriptList.Find(b => b.GetBombState() == 1);
        Assert.NotNull(bomb);
        Assert.True(bomb.GetComponent<AudioSource>().isPlaying);
        p.Do("wait 3");
        Assert.Equal(Timer.GameState.PLAYING, Timer.timer.gameState);
        Assert.Equal(0, bomb.GetBombState());
        Assert.False(bomb.GetComponent<AudioSource>().isPlaying);
    }

    // Slips 3 and 11: an enemy turret turns the short way to the car, and its hit costs its GunAtk
    // out of the HP level bought in CarUI (10 of 150), not a fixed 20%.
    [Fact]
    public void TurretTurnsTheShortWayAndItsHitCostsItsGunAtkOfTheBoughtHp()
    {
        Play p = Home();
        p.Do("click Canvas/MainUI/Bot/car", "wait 1", "click Canvas/CarUI/Mid/level/hp/lvBut", "wait 1",
            "click Canvas/TopUI/backbut", "wait 1");
        Fight(p);
        Image blood = p.Find("Canvas/Player/blood").GetComponent<Image>();
        int aims = 0;
        for (int i = 0; i < 1000 && blood.fillAmount == 1f; i++)
        {
            p.Do("wait 0.02");
            foreach (JewelObj rock in JewelSpawner.spawn.JewelScriptDic.Values.SelectMany(l => l))
            {
                if (rock.jewelState != JewelObj.JewelState.RUN || rock.jewel.JewelGunId == 0)
                    continue;
                // Above the car, the turret aims down: within a quarter turn of its rest angle.
                float z = rock.transform.Find("gun").localEulerAngles.z;
                Assert.InRange(z > 180 ? z - 360 : z, -90f, 90f);
                aims++;
            }
        }
        Assert.True(aims > 0);
        Assert.Equal(1f - 10f / 150f, blood.fillAmount, 3);
    }

    // Slip 9: a rival car locks its formation only for 4 s; then the spawner places it again. The
    // rolls are made before the first touch, while the rock timer is not yet running.
    [Fact]
    public void FormationOfARivalCarSpawnsAgainFourSecondsLater()
    {
        Play p = Home(pl => pl.playerPoint = pl.playerLastPoint = 2);
        p.Do("click Canvas/MainUI/Bot/start", "wait 3");
        List<JewelObj> placed = Tick();
        for (int i = 0; i < 20 && !placed.Any(Rival); i++)
            placed = Tick();
        Assert.Contains(placed, Rival);
        string locked = Formation(placed);

        p.Do("wait 4.1");
        for (int i = 0; i < 20; i++)
        {
            placed = Tick();
            Assert.NotEmpty(placed);
            if (Formation(placed) == locked)
                return;
            if (placed.Any(Rival))
                p.Do("wait 4.1");
        }
        Assert.Fail("formation " + locked + " never spawned again");
    }

    static bool Rival(JewelObj rock)
    {
        return rock.jewel.JewelType == 1301;
    }

    /// <summary>
    /// One roll of the rock spawner, called by name as its InvokeRepeating does; gives the rocks it placed.
    /// </summary>
    static List<JewelObj> Tick()
    {
        HashSet<JewelObj> before = new HashSet<JewelObj>(Rocks());
        JewelSpawner.spawn.SendMessage("CreateJewelObjs");
        return Rocks().Where(j => !before.Contains(j)).ToList();
    }

    static IEnumerable<JewelObj> Rocks()
    {
        return JewelSpawner.spawn.JewelScriptDic.Values.SelectMany(l => l).Where(j => j.jewelState == JewelObj.JewelState.RUN).ToList();
    }

    /// <summary>
    /// The slots' x positions, which tell the formations apart.
    /// </summary>
    static string Formation(List<JewelObj> rocks)
    {
        return string.Join(" ", rocks.Select(j => j.transform.parent.position.x).OrderBy(x => x).Select(x => x.ToString("0.0")));
    }
}
