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

    // Find 4: ImageAnimation's clip runs the fill of the Image it sits on from 0.66 to 1.
    [Fact]
    public void ImageAnimationRunsTheFillOfItsImage()
    {
        Play p = Play.Boot();
        GameObject bar = new GameObject("bar", typeof(RectTransform), typeof(Image), typeof(Animation), typeof(ImageAnimation));
        bar.transform.SetParent(p.Find("Canvas").transform);
        p.Do("wait 0.5");
        Assert.Equal(0.83f, bar.GetComponent<Image>().fillAmount, 1);
    }
}
