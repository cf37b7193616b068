/*
 * Boots a new game, checks the home screen's starting level, money, fuel and level name and the
 * tutorial dialog, then restarts and checks that the saved name and money come back with no
 * exception printed.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void NewGameBootsToMainUiWithTheTutorialAndReadsItsSavesBack()
    {
        Play p = Play.Boot();
        Assert.True(p.Shown("Canvas/MainUI"));
        Assert.Equal("1", p.Text("Canvas/MainUI/Top/iconbg/expbg/level"));
        Assert.Equal("800", p.Text("Canvas/TopUI/money/Text"));
        Assert.Equal("5/5", p.Text("Canvas/TopUI/phy/Text"));
        Assert.StartsWith("1关", p.Text("Canvas/MainUI/Top/pointName"));
        Assert.True(p.Shown("Canvas/MakeUI(Clone)/bg/mid"));
        string name = p.Text("Canvas/MainUI/Top/iconbg/name");
        Assert.True(System.IO.File.Exists(p.File("player.json")));

        // The restart reads the same player.json back.
        p.Restart();
        Assert.Equal(name, p.Text("Canvas/MainUI/Top/iconbg/name"));
        Assert.Equal("800", p.Text("Canvas/TopUI/money/Text"));
        Assert.DoesNotContain("Exception", p.Printed);
    }
}
