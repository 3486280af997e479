using System.IO;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void StartShowsTheMainMenuAndCopiesTheLevelsAndCreatesTheSave()
    {
        Start();
        Assert.StartsWith("mainMenu", screen);
        Assert.Contains("UI_play \"Play\"", screen);
        Assert.True(File.Exists(Path.Combine(data, "Levels.dat")));
        Assert.True(File.Exists(Path.Combine(data, "Hints.dat")));
        Assert.Equal(1, Saved().lastUnlockedBeginner);
    }
}
