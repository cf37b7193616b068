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
