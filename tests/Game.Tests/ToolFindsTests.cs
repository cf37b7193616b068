using System.Globalization;
using Xunit;

/// <summary>
/// The finds of issue 17 that a run reaches, through the game as the host runs it.
/// </summary>
public class ToolFindsTests
{
    // Find 30: Utils.PointToPointAbleFloat reads the point table's float lists (here the road speed); the
    // same for the car's skills (here the first car's money bonus, "0.1").
    [Fact]
    public void TheRoadSpeedOfAPointIsReadFromItsDotDecimalDataOnADeviceThatWritesDecimalCommas()
    {
        Play p = Play.Boot(pl => pl.playerMakeGuide = 12);
        if (p.Shown("Canvas/CheckInUI"))
            p.Do("click Canvas/CheckInUI/bot/but", "wait 1");
        PointManager.getInstance().GetPointById(PlayerInfo.Info._PointId).PointSpeed = "4.5,5";
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            p.Do("click Canvas/MainUI/Bot/start", "wait 3", "touch 360 300", "wait 1");
            Assert.Equal(4.5f, MapMove.map._Speed);
            Assert.Equal(0.1f, SkillSpawner.spawn._AddMoney);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
