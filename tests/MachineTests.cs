/*
 * Drives the machines' parts through Game.Run and checks them: joystick-turned parts that snap at
 * their limits, pistons and parts that follow them, the saw button and blade, felling a tree into
 * a log, hooking and dropping logs, finish zones, the tutorial, wall colliders and tree scales.
 * Work(level) builds the shared prefix that opens a level, closes its description and enters work
 * mode, and most tests append their own commands to it.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MachineTests
{
    static string Work(int level)
    {
        return "click Start;click Level" + level + ";wait 1;click MissionNext;click MissionNext;click MissionNext;click ModeSwitcher;";
    }

    [Fact]
    public void JoysticksTurnPartsPistonsAndLookAtPartsFollow()
    {
        string output = Game.Run(Work(0) + "look;drag RightJoystick 0 0.4;wait 0.2;look Clamps;drag RightJoystick 0 0.6;wait 0.2;look Clamps;drag RightJoystick 1 0;wait 0.2;look SawRotator;move Skidder 3 0 0;look PistonLine;look Cabin;look Piston", Game.Prefs("2"));
        string[] clamps = Game.Lines(output, "Clamps:");
        Assert.Contains("rotation (0.00, 0.00, 0.00)", clamps[0]);
        // Up drags turn the clamps about x, reaching 14.40 degrees by the second Clamps look; a
        // sideways drag leaves SawRotator at zero, and only the joystick's up hint is listed.
        Assert.Contains("rotation (14.40, 0.00, 0.00)", clamps[1]);
        Assert.Contains("SawRotator: active, parent SawHead, position (0.00, 3.00, 4.00), rotation (0.00, 0.00, 0.00)", output);
        Assert.DoesNotContain("RightJoystickLeft:", output);
        Assert.Contains("RightJoystickUp:", output);
        // After the skidder moves by (3, 0, 0), the line runs from (3, 1, 0) to (5, 2, 0), which
        // is 2 along x and 1 along y, so the piston's x scale is its length sqrt(5) ≈ 2.24; the
        // cabin turns to 45 degrees about y.
        Assert.Contains("LineRenderer (3.00, 1.00, 0.00) to (5.00, 2.00, 0.00)", output);
        Assert.Contains("Cabin: active, parent Skidder, position (3.00, 1.00, 0.00), rotation (0.00, 45.00, 0.00)", output);
        Assert.Contains("scale (2.24, 1.00, 1.00)", Game.Lines(output, "Piston:")[0]);
    }

    [Fact]
    public void PartSnapsToEachLimitOnceAndMovesAwayAgain()
    {
        string output = Game.Run(Work(0) + "drag RightJoystick 0 1;wait 1;look Clamps;drag RightJoystick 0 -1;look Clamps;wait 1;look Clamps", Game.Prefs("2"));
        string[] clamps = Game.Lines(output, "Clamps:");
        // A full second of up drag stops the clamps at 30 degrees, the down drag shows 27 before
        // any wait, and one more second stops them at 0; each limit message is printed once.
        Assert.Contains("rotation (30.00, 0.00, 0.00)", clamps[0]);
        Assert.Contains("rotation (27.00, 0.00, 0.00)", clamps[1]);
        Assert.Contains("rotation (0.00, 0.00, 0.00)", clamps[2]);
        Assert.Single(Game.Lines(output, "Part Clamps reach max angle"));
        Assert.Single(Game.Lines(output, "Part Clamps reach min angle"));
    }

    [Fact]
    public void SawButtonShowsAtTheBladeLimitAndTurnsTheBlade()
    {
        string output = Game.Run(Work(0) + "look;drag RightJoystick 0 1;wait 0.5;look;look Blade;click SawButton;wait 0.5;look Blade;click SawButton;look Blade;wait 0.5;look Blade;drag RightJoystick 0 -1;wait 0.5;look", Game.Prefs("2"));
        // The saw button is listed only while the clamps are at their limit; the first press spins
        // the blade, the second stops it so the two later looks match, and lowering the clamps
        // logs the saw as off a second time.
        Assert.Single(Game.Lines(output, "SawButton:"));
        string[] blade = Game.Lines(output, "Blade:");
        Assert.Contains("rotation (0.00, 0.00, 0.00)", blade[0]);
        Assert.DoesNotContain("rotation (0.00, 0.00, 0.00)", blade[1]);
        Assert.Equal(blade[2], blade[3]);
        Assert.Contains("SawSaw was on", output);
        Assert.Equal(2, Game.Lines(output, "SawSaw was off").Length);
    }

    [Fact]
    public void FellingCarriesTheCutTreeDropsItAndCountsTheLog()
    {
        string output = Game.Run(Work(0) + "enter SawHead Tree1;drag RightJoystick 0 1;wait 0.5;click SawButton;look Tree1;drag RightJoystick 0 -1;wait 0.5;look Tree1;enter Tree1Foot Ground;wait 1.9;look Tree1;wait 0.1;look Tree1;look Log(Clone)", Game.Prefs("2"));
        string[] tree = Game.Lines(output, "Tree1:");
        // The cut tree is parented to SawParent with its BoxCollider off; opening the clamps drops
        // it with gravity.
        Assert.Contains("parent SawParent", tree[0]);
        Assert.Contains("BoxCollider off", tree[0]);
        Assert.Contains("parent -", tree[1]);
        Assert.Contains("Rigidbody free gravity", tree[1]);
        // With its foot on the ground, the tree still exists after 1.9 seconds and is a Log(Clone)
        // after 2; that counts one step and does not complete the mission.
        Assert.Contains("Rigidbody free gravity", tree[2]);
        Assert.Contains("no object Tree1", output);
        Assert.Contains("Log(Clone): active", output);
        Assert.Contains("Current mission step: 1", output);
        Assert.DoesNotContain("Mission complited", output);
    }

    [Fact]
    public void GrabArmHooksALogAndReleasesItToFall()
    {
        string output = Game.Run(Work(1) + "enter GrabArm Log1;drag LeftJoystick 0 1;wait 0.6;look Log1;drag LeftJoystick 0 -1;wait 0.6;look Log1;wait 2;look Log1", Game.Prefs("2"));
        string[] log = Game.Lines(output, "Log1:");
        // The hooked log is parented to Hook and counts a step; once released it falls, and two
        // seconds later its Rigidbody is kinematic again.
        Assert.Contains("parent Hook", log[0]);
        Assert.Contains("Current mission step: 1", output);
        Assert.Contains("parent -", log[1]);
        Assert.Contains("Rigidbody free gravity", log[1]);
        Assert.Contains("Rigidbody kinematic,", log[2]);
    }

    [Fact]
    public void ArmLimitLeavesALogOutsideTheHookZone()
    {
        string output = Game.Run(Work(1) + "enter Log2 PileZone;drag LeftJoystick 0 1;wait 0.6;look Log2", Game.Prefs("2"));
        // Log2 touches only the pile zone, not the grab arm, so raising the arm hooks nothing and
        // it stays under LogArea.
        Assert.Contains("Log2: active, parent LogArea", output);
        Assert.DoesNotContain("Tree was hooked", output);
    }

    [Fact]
    public void PileGivesALogAndTheDropZoneTakesIt()
    {
        // After Log1 is released and settles, raising the arm in the pile zone gives a Log(Clone)
        // and hides pile slot 3; releasing it in the drop zone fills slot 1, removes it and
        // completes the mission.
        string output = Game.Run(Work(1) + "enter GrabArm Log1;drag LeftJoystick 0 1;wait 0.6;drag LeftJoystick 0 -1;wait 0.6;exit GrabArm Log1;wait 2;enter GrabArm PileZone;drag LeftJoystick 0 1;wait 0.6;look PileZoneSlot3;look Log(Clone);enter Log(Clone) DropZone;drag LeftJoystick 0 -1;wait 0.6;look DropZoneSlot1;look DropZoneSlot2;look Log(Clone)", Game.Prefs("2"));
        Assert.Contains("PileZoneSlot3: inactive", output);
        Assert.Contains("Log(Clone): active, parent Hook", output);
        Assert.Contains("DropZoneSlot1: active", output);
        Assert.Contains("DropZoneSlot2: inactive", output);
        Assert.Contains("no object Log(Clone)", output);
        Assert.Contains("Mission complited", output);
    }

    [Fact]
    public void ReachingTheFinishCountsAndCheckpointHides()
    {
        string output = Game.Run("click Start;click Level2;wait 1;click MissionNext;click MissionNext;enter Skidder Finish1;enter Track Checkpoint1;look Checkpoint1;look Finish1;enter Track Finish1;look Finish1", Game.Prefs("2"));
        // Only the track counts at Finish1, so the skidder gets no contact; the checkpoint hides
        // when passed, and Finish1 hides once reached.
        Assert.Contains("no contact between Skidder and Finish1", output);
        Assert.Contains("Checkpoint1: inactive", output);
        string[] finish = Game.Lines(output, "Finish1:");
        Assert.Contains("Finish1: active", finish[0]);
        Assert.Contains("Finish1: inactive", finish[1]);
        Assert.Contains("Finish Finish1 reached", output);
        Assert.Contains("Mission complited", output);
    }

    [Fact]
    public void StepIgnoresOtherTypesZonesAndWhileInactive()
    {
        // Log1 is released in the pile zone instead of the drop zone: both hooks are logged, but
        // only one step is counted.
        string output = Game.Run(Work(1) + "enter GrabArm Log1;drag LeftJoystick 0 1;wait 0.6;exit GrabArm Log1;enter Log1 PileZone;drag LeftJoystick 0 -1;wait 0.6;wait 2;exit Log1 PileZone;enter GrabArm Log2;drag LeftJoystick 0 1;wait 0.6", Game.Prefs("2"));
        Assert.Contains("Tree Log1 was placed in Pile", output);
        Assert.Equal(2, Game.Lines(output, "Tree was hooked").Length);
        Assert.Single(Game.Lines(output, "Current mission step"));
        Assert.DoesNotContain("Mission complited", output);
    }

    [Fact]
    public void SawTutorialStepsThroughFellingOnce()
    {
        string folder = Directory.CreateTempSubdirectory("forestry").FullName;
        string output = Game.Run("click Start;click Level0;wait 1;click MissionNext;click MissionNext;look TutorialText;move Skidder 0 0 12;look TutorialText;click ModeSwitcher;look TutorialText;click CameraButton;look TutorialText;enter SawHead Tree1;drag RightJoystick 0 1;wait 0.5;look TutorialText;click SawButton;look TutorialText;drag RightJoystick 0 -1;wait 0.5;look TutorialText;enter Tree1Foot Ground;wait 2;look TutorialText;click PauseButton;click Restart;wait 0.2;click MissionNext;click MissionNext;click ModeSwitcher;enter SawHead Tree1;drag RightJoystick 0 1;wait 0.5;drag RightJoystick 0 -1;wait 0.5", Game.Prefs("0", false), folder);
        // Each line is cut to start at Text " and then loses those six characters and its closing
        // quote, so Text "Open the clamps" becomes Open the clamps.
        string[] texts = Game.Lines(output, "TutorialText:").Select(l => l.Substring(l.IndexOf("Text \""))).ToArray();
        // The seventh look, right after the clamps open, is skipped; the eighth, after the tree
        // lands, must be empty.
        Assert.Equal(new[] { "Drive up to a tree", "Switch to work mode", "Change the camera", "Close the clamps on the tree", "Turn the saw on", "Open the clamps", "" }, texts.Take(6).Concat(texts.Skip(7)).Select(t => t.Substring(6, t.Length - 7)));
        // The completed tutorial saves tutorial_saw=1, so a later run in this folder shows an
        // empty tutorial text near the tree.
        Assert.Contains("tutorial_saw=1", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt")));

        string later = Game.Run("click Start;click Level0;wait 1;click MissionNext;click MissionNext;move Skidder 0 0 12;look TutorialText", folder: folder);
        Assert.Contains("Text \"\"", later);
    }

    [Fact]
    public void AnyPartLimitSwitchesTheWalls()
    {
        string output = Game.Run(Work(0) + "drag RightJoystick 0 1;wait 0.5;drag RightJoystick 0 -1;wait 0.5;look Wall1;look Wall2;drag RightJoystick 0 1;wait 0.5;look Wall1", Game.Prefs("2"));
        // After one max and one min limit both walls' colliders are off, and one more max limit
        // turns Wall1's back on.
        string[] wall = Game.Lines(output, "Wall");
        Assert.EndsWith("BoxCollider off", wall[0]);
        Assert.EndsWith("BoxCollider off", wall[1]);
        Assert.EndsWith("BoxCollider", wall[2]);
    }

    [Fact]
    public void EachTreeGetsOneUniformScaleInRange()
    {
        string output = Game.Run("click Start;click Level0;wait 1;look Tree1;look Tree2", Game.Prefs("2"));
        // Each scale must have three equal parts between 0.75 and 1.2; exactly two scale lines
        // means one per tree.
        foreach (Match m in Regex.Matches(output, @"scale \(([\d.]+), ([\d.]+), ([\d.]+)\)"))
        {
            Assert.Equal(m.Groups[1].Value, m.Groups[2].Value);
            Assert.Equal(m.Groups[1].Value, m.Groups[3].Value);
            Assert.InRange(float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 0.75f, 1.2f);
        }
        Assert.Equal(2, Regex.Matches(output, "scale").Count);
    }
}
