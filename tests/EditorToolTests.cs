/*
 * Runs editor-only menu actions through Game.Run and checks what each one leaves behind: an
 * emptied prefs file, a screenshot under Assets, a printed sprite size, a rescaled element and a
 * released hook.
 */
using System.IO;
using Xunit;

public class EditorToolTests
{
    [Fact]
    public void ClearSaveDataMakesTheNextStartAFirstRun()
    {
        string folder = Directory.CreateTempSubdirectory("forestry").FullName;
        Game.Run("click Start;click SteeringButtons;menu LevelsMenu ClearSaveData", folder: folder);
        // ClearSaveData leaves PlayerPrefs.txt empty, so the next Start in the same folder shows
        // the steering choice again, as on a first run.
        Assert.Equal("", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
        Assert.Contains("SteeringButtons:", Game.Run("click Start;look", folder: folder));
    }

    [Fact]
    public void ScreenshotWritesTheFileUnderAssets()
    {
        string folder = Directory.CreateTempSubdirectory("forestry").FullName;
        Game.Run("menu MainCamera Screenshot", folder: folder);
        Assert.True(File.Exists(Path.Combine(folder, "Assets", "Screenshots", "Screenshot.png")));
    }

    [Fact]
    public void GetImagePrintsTheSpriteSize()
    {
        Assert.Contains("Image W: 512 H: 256", Game.Run("menu RaceList0Map Get image"));
    }

    [Fact]
    public void ApplyScaleSizesTheElementByScreenPercentage()
    {
        Assert.Contains("size 320 x 320", Game.Run("menu Start ApplyScale;look Start"));
    }

    [Fact]
    public void LogTestHangsAHookedLogThatAMinReleases()
    {
        // Prefs("2") skips the first-run screens; logTest hangs a log on the hook, and driving the
        // left joystick up and then down releases it, as the second Log(Clone) look shows.
        string output = Game.Run("click Start;click Level0;wait 1;menu PileZone logTest;look Log(Clone);click MissionNext;click MissionNext;click ModeSwitcher;drag LeftJoystick 0 1;wait 0.6;drag LeftJoystick 0 -1;wait 0.6;look Log(Clone)", Game.Prefs("2"));
        string[] log = Game.Lines(output, "Log(Clone):");
        Assert.Contains("parent Hook", log[0]);
        Assert.Contains("Tree was unhooked", output);
        Assert.Contains("parent -", log[1]);
    }
}
