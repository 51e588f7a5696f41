// The game scene: the machines, the forest, the logs and zones, three missions and the game GUI,
// built with the project's classes and the values their inspectors would hold.
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the whole game scene in one call and wires the objects to each other by reference and by
/// matching strings. The same string often has to appear in two places: the skidder's part and
/// blade names must match the joystick axes and the GUI's blade list, and zone names must match
/// their mission steps. Most mission content starts inactive, and each Mission lists the objects to
/// enable. Mission and Step calls must stay in order, because each step attaches to whichever
/// mission was created last. The three TextManager entries follow the same mission order.
/// </summary>
static class GameScene
{
    public static void Game()
    {
        // The main camera sits 5 up and 10 back from the origin, and it carries both camera rigs.
        GameObject mainCamera = Obj("MainCamera", tag: "MainCamera", y: 5, z: -10);
        Camera camera = mainCamera.AddComponent<Camera>();
        RCCCarCamera follow = mainCamera.AddComponent<RCCCarCamera>();
        // Only the follow camera runs at first; the orbit rig is added but switched off.
        mainCamera.AddComponent<RCCCameraOrbit>().enabled = false;
        // The map camera sits 400 units up, and the GUI's map reads from it.
        Camera mapCamera = Obj("MapCamera", y: 400).AddComponent<Camera>();
        Obj("Ground", tag: "Terrain").AddComponent<BoxCollider>();

        // The skidder gets the follow camera so its own camera settings can point the rig at it.
        GameObject skidder = Skidder(follow);
        // The second machine also carries the Player tag and waits at x -100, where Mission2
        // starts.
        GameObject track = Obj("Track", tag: "Player", x: -100);
        track.AddComponent<Rigidbody>();
        track.AddComponent<BoxCollider>();
        CarManager cars = Obj("CarManager").AddComponent<CarManager>();
        // Each CarType is paired with its scene object, and the skidder is the machine selected at
        // load.
        cars.cars = new List<Car> { new Car { carType = CarManager.CarType.Skidder_Tigercat_635G, car = skidder }, new Car { carType = CarManager.CarType.Track, car = track } };
        cars.currentCarSelected = CarManager.CarType.Skidder_Tigercat_635G;

        // Mission 0: fell two trees, a step each.
        TreeScaling forest = Obj("Forest", active: false).AddComponent<TreeScaling>();
        // Both trees sit under the inactive forest, 6 apart at z 20, so they only appear when
        // Mission0 enables the forest.
        Tree("Tree1", forest.gameObject, 0, 20);
        Tree("Tree2", forest.gameObject, 6, 20);

        // Mission 1: hook a log, then place it in the drop zone; more logs lie on the pile.
        GameObject logArea = Obj("LogArea", active: false);
        // Log1 lies at x 100, next to Mission1's start, and Log2 lies at x 104. Both are under the
        // inactive LogArea.
        foreach (string name in new[] { "Log1", "Log2" })
        {
            // This expects the Rigidbody to exist once LogLogic is added; kinematic means physics
            // won't move the log.
            Obj(name, logArea, tag: "Tree", x: name == "Log1" ? 100 : 104, z: 10).AddComponent<LogLogic>().GetComponent<Rigidbody>().isKinematic = true;
        }
        // The pile zone follows its parent's state, allows grabbing and starts with 3 logs at x
        // 110.
        Zone("PileZone", logArea, true, "Pile", 3, 110, 10);
        // With no parent, Zone creates this object inactive. M1Grab turns it on, and its zone name
        // "Truck" is the one M1Fill waits for.
        GameObject dropZone = Zone("DropZone", null, false, "Truck", 0, 100, -10);

        // Mission 2: drive the track machine to the finish.
        GameObject finish = Obj("Finish1", active: false, x: -50);
        // The zone name here is the same one that M2Reach waits for.
        finish.AddComponent<PositionFinish>().zoneName = "Finish1";
        finish.AddComponent<BoxCollider>();
        // The checkpoint lies at x -75, between Mission2's start at -100 and the finish at -50.
        GameObject checkpoint = Obj("Checkpoint1", active: false, x: -75);
        checkpoint.AddComponent<Checkpoint>();
        checkpoint.AddComponent<BoxCollider>();

        BoredersController borders = Obj("Borders").AddComponent<BoredersController>();
        foreach (string name in new[] { "Wall1", "Wall2" })
        {
            Obj(name, borders.gameObject).AddComponent<BoxCollider>();
            // Obj has just appended the wall as the newest child, so the last child index picks
            // it.
            borders.ObjectsWithColliders.Add(borders.transform.GetChild(borders.transform.childCount - 1));
        }

        // Missions are children of this root, in the order of the calls below.
        GameObject missions = Obj("Missions");
        missions.AddComponent<MultiMissionController>();
        // Mission0 uses the skidder, starts it at x 0 and shows the forest.
        Mission(missions, "Mission0", CarManager.CarType.Skidder_Tigercat_635G, 0, forest.gameObject);
        // Two CutTrees steps match the two trees in the forest.
        Step("M0Cut1", missions, MissionStep.MissionType.CutTrees);
        Step("M0Cut2", missions, MissionStep.MissionType.CutTrees);
        Mission(missions, "Mission1", CarManager.CarType.Skidder_Tigercat_635G, 100, logArea);
        // Finishing the grab step shows the drop zone, which the next step needs.
        Step("M1Grab", missions, MissionStep.MissionType.GrabLog).onFinishTurnOn = new[] { dropZone };
        Step("M1Fill", missions, MissionStep.MissionType.FillZone).zoneName = "Truck";
        // Mission2 switches to the track machine at x -100 and shows both the finish and the
        // checkpoint.
        Mission(missions, "Mission2", CarManager.CarType.Track, -100, finish, checkpoint);
        MissionStep reach = Step("M2Reach", missions, MissionStep.MissionType.ReachPoint);
        reach.zoneName = "Finish1";
        // The map marker for this step points at the finish object.
        reach.mapPosition = finish.transform;

        TextManager texts = Obj("TextManager").AddComponent<TextManager>();
        // The field is private, so it is set by reflection. Entry i holds mission i's text lines.
        Serialized(texts, "missionText", new[]
        {
            new TextList { textPart = new[] { "Drive to the forest.", "Fell two trees with the saw head." } },
            new TextList { textPart = new[] { "Hook a log with the grab arm.", "Drop it in the truck zone.", "Logs on the pile can be grabbed too." } },
            new TextList { textPart = new[] { "Take the track machine", "to the finish point." } }
        });
        // These are the seven saw tutorial lines, in the order a cut is done.
        texts.sawTutorialText = new[] { "Drive up to a tree", "Switch to work mode", "Change the camera", "Close the clamps on the tree", "Turn the saw on", "Open the clamps", "Wait for the tree to fall" };

        GameObject arrow = Obj("NavigationArrow", x: -100);
        GUI(arrow.AddComponent<NavigationArrow>(), camera, mapCamera);
    }

    /// <summary>
    /// Builds the skidder as a body with a crane, a grab arm with a hook, and a saw head. It also
    /// registers every moving part, blade, piston and look-at part on the machine component.
    /// </summary>
    static GameObject Skidder(RCCCarCamera follow)
    {
        GameObject body = Obj("Skidder", tag: "Player");
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        CarCamerSettings settings = body.AddComponent<CarCamerSettings>();
        settings.distance = 8;
        settings.height = 3;
        settings.car = body.transform;
        settings.RCCCam = follow;
        Skidder_Tigercat machine = body.AddComponent<Skidder_Tigercat>();
        // Three joystick axis flags are set to true; the right horizontal flag keeps its default.
        machine.isLeftJoiAxisHorizontal = machine.isLeftJoiAxisVertical = machine.isRightJoiAxisVertical = true;

        GameObject crane = Obj("Crane", body, y: 2);
        GameObject grabArm = Obj("GrabArm", crane, tag: "Arm", y: 2, z: 3);
        grabArm.AddComponent<BoxCollider>();
        // The hook point sits 1 below the grab arm, so it moves with the arm and the crane.
        machine.hookedTreePosition = Obj("Hook", grabArm, y: -1).transform;
        // The saw head hangs on the crane, so turning the crane carries it along.
        GameObject sawHead = Obj("SawHead", crane, tag: "Saw", y: 1, z: 4);
        sawHead.AddComponent<BoxCollider>();
        GameObject sawParent = Obj("SawParent", sawHead);
        // Each part's input axis name must match an axis that a GUI joystick writes. For example,
        // Crane turns on y from "LeftHorizontal" between 0 and 90 degrees.
        machine.parts.Add(Part(crane, "Crane", MovingPart.axisOfRotation.axis_y, "LeftHorizontal", 90));
        machine.parts.Add(Part(grabArm, "Grab", MovingPart.axisOfRotation.axis_x, "LeftVertical", 45));
        machine.parts.Add(Part(Obj("Clamps", sawParent), "Clamps", MovingPart.axisOfRotation.axis_x, "RightVertical", 30));
        machine.parts.Add(Part(Obj("SawRotator", sawHead), "Rotator", MovingPart.axisOfRotation.axis_y, "RightHorizontal", 90));
        // The blade name "Saw" is the one the GUI lists in bladesNames. It spins at 720 about z,
        // under the SawParent that holds the clamps.
        machine.blades.Add(new RotatingPart { bladeName = "Saw", bladeParent = sawParent.transform, blade = Obj("Blade", sawHead).transform, speed = 720, axis = MovingPart.axisOfRotation.axis_z });

        Transform pistonBase = Obj("PistonBase", body, y: 1).transform;
        // One end is on the body and one on the crane, so the piston spans the gap as the crane
        // turns.
        Transform pistonEnd = Obj("PistonEnd", crane, x: 2).transform;
        LineRenderer line = Obj("PistonLine", body).AddComponent<LineRenderer>();
        // The line renderer shares the piston's two end points, so it can draw the same span.
        machine.pistons.Add(new Piston { pistonName = "CranePiston", part = Obj("Piston", body).transform, pos1 = pistonBase, pos2 = pistonEnd, updatePistonSize = true, activePistonParts = new List<ActivePistonPart> { new ActivePistonPart { line = line, pos1 = pistonBase, pos2 = pistonEnd } } });
        // The cabin looks at a fixed point on the body, with copy_pos_y set.
        machine.oneDirectionParts.Add(new PartAlwaysLookOneDirection { part = Obj("Cabin", body, y: 1).transform, objectToLook = Obj("CabinTarget", body, x: 5, y: 3, z: 5).transform, copy_pos_y = true });
        return body;
    }

    /// <summary>
    /// Every part turns at 90 with limits from 0 up to maxAngle, and limitCondition is 5.
    /// </summary>
    static MovingPart Part(GameObject part, string partName, MovingPart.axisOfRotation axis, string inputAxis, float maxAngle)
    {
        return new MovingPart { part = part.transform, speedAngle = 90, current_axis = axis, isLimited = true, minAngle = 0, maxAngle = maxAngle, limitCondition = 5, InputAxesName = inputAxis, PartName = partName };
    }

    static void Tree(string name, GameObject forest, float x, float z)
    {
        // Trees carry the Tree tag, like the logs.
        TreeLogic tree = Obj(name, forest, tag: "Tree", x: x, z: z).AddComponent<TreeLogic>();
        tree.GetComponent<Rigidbody>().isKinematic = true;
        // Kinematic with no gravity keeps the tree standing until something changes its Rigidbody.
        tree.GetComponent<Rigidbody>().useGravity = false;
        // The foot child's TreeStopFalling points back at its own tree.
        Obj(name + "Foot", tree.gameObject).AddComponent<TreeStopFalling>().tree = tree;
    }

    // A LogHolder zone with its LogController; the pile slots are its children.
    static GameObject Zone(string name, GameObject parent, bool canGrab, string zoneName, int startAmount, float x, float z)
    {
        // The zone starts active only when it has a parent; a root zone starts hidden.
        GameObject zone = Obj(name, parent, parent != null, x: x, z: z);
        LogHolder holder = zone.AddComponent<LogHolder>();
        LogController logs = zone.AddComponent<LogController>();
        // The holder and the controller share one zone name.
        holder.zoneName = logs.zoneName = zoneName;
        holder.canGrabFromZone = canGrab;
        holder.logController = logs;
        // Every zone uses the single log prefab that the menu scene also uses.
        logs.logPrefub = MenuScenes.LogPrefab();
        logs.startAmount = startAmount;
        // Three slots stack at heights 1 to 3, named like "PileZoneSlot1" to "PileZoneSlot3".
        for (int i = 1; i <= 3; i++)
        {
            logs.logs.Add(Obj(name + "Slot" + i, zone, y: i).transform);
        }
        return zone;
    }

    /// <summary>
    /// The params list lets a mission enable any number of objects; Mission2 passes two.
    /// </summary>
    static void Mission(GameObject missions, string name, CarManager.CarType car, float x, params GameObject[] objectsToEnable)
    {
        Mission mission = Obj(name, missions).AddComponent<Mission>();
        mission.carForMission = car;
        // The start point is a child of the mission, offset on x only.
        mission.carStartPosition = Obj(name + "Start", mission.gameObject, x: x).transform;
        mission.objectsToEnable.AddRange(objectsToEnable);
    }

    // A step under the last mission; steps stay off until their mission starts.
    static MissionStep Step(string name, GameObject missions, MissionStep.MissionType type)
    {
        // The last child of the missions root is the most recent Mission, so M0Cut1 and M0Cut2
        // both land under Mission0.
        MissionStep step = Obj(name, missions.transform.GetChild(missions.transform.childCount - 1).gameObject, false).AddComponent<MissionStep>();
        step.stepType = type;
        // Each step is set to repeat once to finish.
        step.repeatToFinish = 1;
        return step;
    }

    /// <summary>
    /// Builds the canvas with the HUD buttons, the six GUIManager screens, the map, and the saw
    /// tutorial arrows, and connects the buttons to GUIManager methods.
    /// </summary>
    static void GUI(NavigationArrow arrow, Camera camera, Camera mapCamera)
    {
        GUIManager gui = Obj("GUI").AddComponent<GUIManager>();
        GameObject canvas = Obj("Canvas");
        gui.mainGUI = Obj("MainGUI", canvas);
        // The argument names two Screen values, separated by a bar, that appear in the screens
        // list below.
        gui.ModeSwitcher = Btn("ModeSwitcher", gui.mainGUI, () => gui.OnClickSwitch2Screens("RCCControl|CarControl")).gameObject;
        // Both mode labels sit under the switcher button and are handed to the GUI by reference.
        gui.ModeSwitcherRCC = Label("ModeDriving", gui.ModeSwitcher, "DRIVING").gameObject;
        gui.ModeSwitcherConstraction = Label("ModeWorking", gui.ModeSwitcher, "WORKING").gameObject;
        Btn("PauseButton", gui.mainGUI, gui.ShowPauseMenu, "PAUSE");
        Btn("MapButton", gui.mainGUI, gui.ShowMap, "MAP");
        Btn("CameraButton", gui.mainGUI, gui.SwitchCameraMode, "CAMERA");
        Btn("TaskButton", gui.mainGUI, gui.ShowMissionDescription, "TASK");
        // The saw button is kept in gui.saw as well as being wired to BladesOnOff.
        gui.saw = Btn("SawButton", gui.mainGUI, gui.BladesOnOff, "SAW");
        gui.tutorialText = Label("TutorialText", gui.mainGUI, "");

        // Only the driving screen starts visible; the others are created inactive.
        GameObject drive = Obj("DriveScreen", canvas);
        Label("DriveHint", drive, "Drive the machine");
        GameObject work = Obj("WorkScreen", canvas, false);
        // The axis names match the skidder parts' input axes, and the out parameters fill the
        // GUI's four direction images for each stick.
        gui.leftJoi = Joystick("LeftJoystick", work, "LeftHorizontal", "LeftVertical", out gui.leftJoi_Left, out gui.leftJoi_Right, out gui.leftJoi_Up, out gui.leftJoi_Down);
        gui.rightJoi = Joystick("RightJoystick", work, "RightHorizontal", "RightVertical", out gui.rightJoi_Left, out gui.rightJoi_Right, out gui.rightJoi_Up, out gui.rightJoi_Down);
        GameObject pause = Obj("PauseScreen", canvas, false);
        Btn("Resume", pause, gui.HidePauseMenu, "RESUME");
        Btn("Restart", pause, gui.RestartMission, "RESTART");
        Btn("PauseMenu", pause, gui.OpenMenu, "MENU");
        GameObject win = Obj("WinScreen", canvas, false);
        Label("WinTitle", win, "MISSION COMPLETE");
        Btn("Next", win, gui.NextMission, "NEXT");
        Btn("WinMenu", win, gui.OpenMenu, "MENU");
        GameObject lose = Obj("LoseScreen", canvas, false);
        Btn("LoseRestart", lose, gui.RestartMission, "RESTART");
        GameObject mission = Obj("MissionScreen", canvas, false);
        gui.missionText = Label("MissionText", mission, "");
        gui.fullMissionText = Label("FullMissionText", mission, "");
        Btn("MissionNext", mission, gui.NextStepMissionText, "NEXT");
        // Maps each Screen value to its root object. Both names in the mode switcher's string are
        // here.
        gui.screens = new List<GUIScreen>
        {
            new GUIScreen { screen = GUIManager.Screen.RCCControl, GUIobject = drive },
            new GUIScreen { screen = GUIManager.Screen.CarControl, GUIobject = work },
            new GUIScreen { screen = GUIManager.Screen.Pause, GUIobject = pause },
            new GUIScreen { screen = GUIManager.Screen.Win, GUIobject = win },
            new GUIScreen { screen = GUIManager.Screen.Lose, GUIobject = lose },
            new GUIScreen { screen = GUIManager.Screen.Mission, GUIobject = mission }
        };

        gui.Map = Obj("Map", canvas);
        Btn("MapClose", gui.Map, gui.HideMap, "CLOSE");
        gui.MapCamera = mapCamera;
        gui.MapPlayerPosition = Obj("MapPlayer");
        gui.MapCurrentMissionPoint = Obj("MapMission");
        gui.NavigationArrow = arrow;
        // This must equal the blade's bladeName on the skidder.
        gui.bladesNames.Add("Saw");
        gui.camera = camera;
        // The win sound object starts inactive.
        gui.winSound = Obj("WinSound", active: false);

        SawTutorialController tutorial = Obj("SawTutorial").AddComponent<SawTutorialController>();
        tutorial.arrowSwitchMode = Img("ArrowSwitchMode", canvas).gameObject;
        tutorial.arrowCamera = Img("ArrowCamera", canvas).gameObject;
        tutorial.arrowJoiStick = Img("ArrowJoystick", canvas).gameObject;
        tutorial.arrowSaw = Img("ArrowSaw", canvas).gameObject;
        // The release clamps arrow starts hidden, unlike the other three arrows.
        tutorial.arrowReleseClamps = Img("ArrowReleaseClamps", canvas, false).gameObject;
    }

    /// <summary>
    /// A joystick is an image with four direction images as children. Its axis names are the keys
    /// that Drag writes to the input manager.
    /// </summary>
    static SimpleJoystick Joystick(string name, GameObject screen, string horizontal, string vertical, out Image left, out Image right, out Image up, out Image down)
    {
        GameObject stick = Img(name, screen).gameObject;
        left = Img(name + "Left", stick);
        right = Img(name + "Right", stick);
        up = Img(name + "Up", stick);
        down = Img(name + "Down", stick);
        SimpleJoystick joystick = stick.AddComponent<SimpleJoystick>();
        joystick.HorizontalAxisName = horizontal;
        joystick.VerticalAxisName = vertical;
        return joystick;
    }
}
