/*
 * Plays missions through Game.Run and checks the game-scene flow: each level's start state, the
 * paged description that pauses play, work-mode locking, the pause menu, winning and saving
 * progress, the map and the camera toggle. Every run but the victory one passes Prefs("2"), so
 * three levels are open and the steering and tutorial screens are skipped.
 */
using System.IO;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Three MissionNext clicks page through the description and close it; tests append this before
    /// acting in the level.
    /// </summary>
    const string Close = ";click MissionNext;click MissionNext;click MissionNext";

    [Theory]
    [InlineData(0, "Skidder", "Track", "(0.00, 0.00, 0.00)", "Forest", "Drive to the forest.")]
    [InlineData(1, "Skidder", "Track", "(100.00, 0.00, 0.00)", "LogArea", "Hook a log with the grab arm.")]
    [InlineData(2, "Track", "Skidder", "(-100.00, 0.00, 0.00)", "Finish1", "Take the track machine")]
    public void MissionStartsWithItsMachineObjectsStepAndDescription(int level, string machine, string other, string start, string objects, string text)
    {
        // The scene is looked at while the description is open, and then once more after Close.
        string output = Game.Run("click Start;click Level" + level + ";wait 1;look;look " + machine + ";look " + other + ";look " + objects + ";look MainCamera;look NavigationArrow" + Close + ";look", Game.Prefs("2"));
        Assert.Contains("Ad: GMHZ interstitial would show", output);
        Assert.Contains(machine + ": active, parent -, position " + start, output);
        Assert.Contains(other + ": inactive", output);
        Assert.Contains(objects + ": active", output);
        Assert.Contains("RCCCarCamera on " + machine, output);
        Assert.Contains("MissionText: text \"" + text + "\"", output);
        Assert.Contains("(game paused)", output);
        // Only level 2 starts on the track machine, and only there is the arrow shown, at the
        // machine's start (-100, 0, 0) and turned 90 degrees about y; that level lists no mode
        // switcher, while the skidder levels list it exactly once.
        Assert.Contains(level == 2 ? "NavigationArrow: active, parent -, position (-100.00, 0.00, 0.00), rotation (0.00, 90.00, 0.00)" : "NavigationArrow: inactive", output);
        Assert.Equal(level == 2 ? 0 : 1, Game.Lines(output, "ModeSwitcher:").Length);
    }

    [Fact]
    public void DescriptionPagesItsPartsThenClosesAndResumes()
    {
        string output = Game.Run("click Start;click Level1;wait 1;look MissionText;click MissionNext;look MissionText;click MissionNext;look;click MissionNext;look", Game.Prefs("2"));
        string[] pages = Game.Lines(output, "MissionText:");
        // The first two pages are matched by their end; the third must be the whole line, and the
        // full text joins all three parts, each followed by a space.
        Assert.EndsWith("Text \"Hook a log with the grab arm.\"", pages[0]);
        Assert.EndsWith("Text \"Drop it in the truck zone.\"", pages[1]);
        Assert.Equal("MissionText: text \"Logs on the pile can be grabbed too.\"", pages[2]);
        Assert.Equal(3, pages.Length);
        Assert.Contains("FullMissionText: text \"Hook a log with the grab arm. Drop it in the truck zone. Logs on the pile can be grabbed too. \"", output);
        // The full look after two clicks is the only paused one; after the third click MissionText
        // is no longer listed and DriveHint appears once.
        Assert.Single(Game.Lines(output, "(game paused)"));
        Assert.Single(Game.Lines(output, "DriveHint:"));
    }

    [Fact]
    public void WorkModeHoldsTheMachineUntilAHeldTreeIsCut()
    {
        // Work mode makes the skidder's Rigidbody kinematic and switching back frees it; with
        // Tree1 held in the closed saw head, the third switch is refused, so the last look is
        // still kinematic and ModeDriving appears once.
        string output = Game.Run("click Start;click Level0;wait 1" + Close + ";click ModeSwitcher;look;look Skidder;click ModeSwitcher;look Skidder;click ModeSwitcher;enter SawHead Tree1;drag RightJoystick 0 1;wait 0.5;click ModeSwitcher;look Skidder;look", Game.Prefs("2"));
        Assert.Single(Game.Lines(output, "ModeWorking:"));
        Assert.Single(Game.Lines(output, "RightJoystick:"));
        Assert.Single(Game.Lines(output, "ModeDriving:"));
        Assert.Empty(Game.Lines(output, "SawButton:"));
        string[] machine = Game.Lines(output, "Skidder:");
        Assert.Contains("Rigidbody kinematic", machine[0]);
        Assert.Contains("Rigidbody free", machine[1]);
        Assert.Contains("Rigidbody kinematic", machine[2]);
    }

    [Fact]
    public void PauseResumeRestartAndBackToMenu()
    {
        // Restart reloads the level, so the ad shows a second time and the description opens at
        // its first page; PauseMenu returns to the menu's START label.
        string output = Game.Run("click Start;click Level1;wait 1" + Close + ";click PauseButton;look;click Resume;look;click PauseButton;click Restart;wait 0.2;look MissionText" + Close + ";click PauseButton;click PauseMenu;wait 0.2;look", Game.Prefs("2"));
        Assert.Single(Game.Lines(output, "(game paused)"));
        Assert.Single(Game.Lines(output, "Resume:"));
        Assert.Equal(2, Game.Lines(output, "Ad: GMHZ").Length);
        Assert.EndsWith("Text \"Hook a log with the grab arm.\"", Game.Lines(output, "MissionText:")[0]);
        Assert.Contains("StartLabel: text \"START\"", output);
    }

    [Fact]
    public void VictoryShowsWinScreenAndNextSavesTheOpenedLevel()
    {
        string folder = Directory.CreateTempSubdirectory("forestry").FullName;
        // From Prefs("1"), hooking Log1 and releasing it in the drop zone wins level 1; the pause
        // line just before the win title shows that victory pauses play, and Next loads level 2
        // and saves OpenedLevels=2.
        string output = Game.Run("click Start;click Level1;wait 1" + Close + ";click ModeSwitcher;enter GrabArm Log1;drag LeftJoystick 0 1;wait 0.6;enter Log1 DropZone;drag LeftJoystick 0 -1;wait 0.6;look;look WinSound;click Next;wait 0.2;look MissionText", Game.Prefs("1"), folder);
        Assert.Contains("Ad: MIBEVO interstitial would show", output);
        Assert.Contains("(game paused)\nWinTitle: text \"MISSION COMPLETE\"", output);
        Assert.Contains("WinSound: active", output);
        Assert.Contains("Text \"Take the track machine\"", output);
        Assert.Contains("OpenedLevels=2", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
    }

    [Fact]
    public void NextAfterTheLastMissionWrapsToMissionZero()
    {
        // Level 2 is the last mission, so Next after finishing it loads level 0's mission.
        string output = Game.Run("click Start;click Level2;wait 1" + Close + ";enter Track Finish1;click Next;wait 0.2;look MissionText", Game.Prefs("2"));
        Assert.Contains("Text \"Drive to the forest.\"", output);
    }

    [Fact]
    public void MapOpensPausedWithBothMarkersAndClosingResumes()
    {
        string output = Game.Run("click Start;click Level2;wait 1" + Close + ";move Track -90 0 5;click MapButton;look;look MapPlayer;look MapMission;click MapClose;look", Game.Prefs("2"));
        Assert.Single(Game.Lines(output, "(game paused)"));
        Assert.Single(Game.Lines(output, "MapClose:"));
        // Both markers sit at height 300; after the track moves to (-90, 0, 5), the player marker
        // takes its x and z.
        Assert.Contains("MapPlayer: active, parent -, position (-90.00, 300.00, 5.00)", output);
        Assert.Contains("MapMission: active, parent -, position (-50.00, 300.00, 0.00)", output);
    }

    [Fact]
    public void CameraSwitchesFromFollowToOrbitAndBack()
    {
        string output = Game.Run("click Start;click Level0;wait 1" + Close + ";click CameraButton;look MainCamera;click CameraButton;look MainCamera", Game.Prefs("2"));
        string[] camera = Game.Lines(output, "MainCamera:");
        // Each press swaps which of the two camera scripts on the skidder is enabled; the orbit
        // message is printed once.
        Assert.EndsWith("RCCCarCamera off on Skidder, RCCCameraOrbit on Skidder", camera[0].TrimEnd());
        Assert.EndsWith("RCCCarCamera on Skidder, RCCCameraOrbit off on Skidder", camera[1].TrimEnd());
        Assert.Single(Game.Lines(output, "Orbit camera around Skidder"));
    }
}
