/*
 * Checks the menu screens through Game.Run: the start screen, the first-run steering choice, the
 * level and location lists with their locked entries, the loading slider, upgrades and the store
 * links. Most runs pass no prefs and use a fresh folder, so they behave as a first run.
 */
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ProgramStartsInTheMenu()
    {
        string output = Game.Run("look");
        Assert.Contains("StartLabel: text \"START\"", output);
        Assert.DoesNotContain("SteeringButtons", output);
    }

    [Fact]
    public void FirstStartAsksForSteeringAndLaterRunsGoStraightToLevels()
    {
        string folder = Directory.CreateTempSubdirectory("forestry").FullName;
        string first = Game.Run("click Start;look;click SteeringWheel;look", folder: folder);
        Assert.Single(Game.Lines(first, "SteeringWheel:"));
        Assert.Single(Game.Lines(first, "Level0:"));
        // Choosing the wheel saves SteeringType=1, so a second run in the same folder goes from
        // Start straight to the level list.
        Assert.Contains("SteeringType=1", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));

        string later = Game.Run("click Start;look", folder: folder);
        Assert.Contains("Level0:", later);
        Assert.DoesNotContain("SteeringWheel:", later);
    }

    [Theory]
    [InlineData("Locations", "LocationBack")]
    [InlineData("Steering", "SteeringBack")]
    [InlineData("Garage", "GarageBack")]
    [InlineData("Upgrades", "UpgradesBack")]
    public void EachMenuScreenOpensAloneAndGoesBack(string button, string back)
    {
        string output = Game.Run("click " + button + ";look;click " + back + ";look");
        // The back button and START each appear in exactly one look, so each screen replaces the
        // start menu and its back button restores it.
        Assert.Single(Game.Lines(output, back + ":"));
        Assert.Single(Game.Lines(output, "StartLabel:"));
    }

    [Fact]
    public void FirstRunOpensOnlyLevelZeroAndLevelButtonLoadsItsMission()
    {
        string folder = Directory.CreateTempSubdirectory("forestry").FullName;
        string output = Game.Run("click Start;click SteeringButtons;look;click Level1;click Level0;wait 1;look MissionText", folder: folder);
        Assert.Contains("Level0Label: text \"MISSION 1\"", output);
        // On a first run only level 0 is open: level 1 keeps full alpha but can't be tapped, so
        // only the Level0 click loads a mission, and OpenedLevels=0 is saved.
        Assert.Contains("Level1: image alpha 1, button (can't tap)", output);
        Assert.Contains("Level1Label: text \"TRACK 2\"", output);
        Assert.Contains("Level1 can't be tapped", output);
        Assert.Contains("Text \"Drive to the forest.\"", output);
        Assert.Contains("OpenedLevels=0", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));
    }

    [Fact]
    public void LocationOpensItsRaceListAndARaceLoadsTheGame()
    {
        string output = Game.Run("click Locations;look;click Location2;look;click RaceList2Race1;click RaceList2Race0;wait 1;look MissionText");
        Assert.Contains("Location0Name: text \"Pine Forest\"", output);
        Assert.Contains("Location2Name: text \"Northern Taiga\"", output);
        // The newline right after button means the open race has no can't-tap mark.
        Assert.Contains("RaceList2Race0: image alpha 1, button\n", output);
        Assert.Contains("RaceList2Race1 can't be tapped", output);
        // Only the chosen location's race list is shown.
        Assert.DoesNotContain("RaceList1Race0", output);
        Assert.Contains("Text \"Drive to the forest.\"", output);
    }

    [Fact]
    public void RaceListOpensRacesUnlockedSinceItWasShown()
    {
        // Race 1 of location 2 loads level 1's mission after the list is closed and shown again.
        string output = Game.Run("click Locations;click Location2;click RaceList2Back;click Start;click LevelsBack;click Locations;click Location2;click RaceList2Race1;wait 1;look MissionText", Game.Prefs("2"));
        Assert.Contains("Text \"Hook a log with the grab arm.\"", output);
    }

    [Fact]
    public void LoadingSliderFollowsProgressThenTheGameStarts()
    {
        string output = Game.Run("click Start;click Level2;look;look;look;look;wait 1;look MissionText", Game.Prefs("2"));
        // Consecutive looks read the slider as 0, 0, 0.3 and 0.6 before the wait lets level 2
        // start.
        Assert.Equal(new[] { "LoadingSlider: slider 0", "LoadingSlider: slider 0", "LoadingSlider: slider 0.3", "LoadingSlider: slider 0.6" }, Game.Lines(output, "LoadingSlider:"));
        Assert.Contains("Text \"Take the track machine\"", output);
    }

    [Fact]
    public void EachUpgradeLightsOneMoreStage()
    {
        string output = Game.Run("click Upgrades;click Upgrade;click Upgrade;look");
        // Two upgrades reach stage 3 of 10, so stage 4's lamp stays hidden.
        Assert.Contains("StageText: text \"Stage 3/10\"", output);
        Assert.Contains("Stage3On: image", output);
        Assert.DoesNotContain("Stage4On:", output);
    }

    [Fact]
    public void StoreLinksUseThePublisherAndTheBundle()
    {
        string output = Game.Run("click MoreGames;click RateUs");
        // More Games opens a publisher search and Rate Us opens the app's store page, both through
        // OpenURL.
        Assert.Contains("OpenURL market://search?q=pub:Contoso+Apps", output);
        Assert.Contains("OpenURL market://details?id=com.evrotro.forestmachines", output);
    }
}
