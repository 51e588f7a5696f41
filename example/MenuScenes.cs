// The menu and loading scenes, built with the project's classes and the values their inspectors
// would hold.
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the menu and loading scenes and holds the single log prefab that both the menu and the
/// game zones use. Menu builds each panel on one canvas, keeps the start menu visible and the rest
/// hidden, and hands the panel roots to MenuController. The upgrades button is created first and
/// wired only after the upgrade panel exists. Loading just links a slider to the Loading component.
/// </summary>
static class MenuScenes
{
    /// <summary>
    /// This is created on the first LogPrefab call and kept for all later calls.
    /// </summary>
    static GameObject logPrefab;

    // The log prefab: kept outside every scene.
    public static GameObject LogPrefab()
    {
        // Later calls, including those from the game scene's zones, return this same object.
        if (logPrefab == null)
        {
            logPrefab = new GameObject("Log") { tag = "Tree" };
            // Logs made from this prefab are set to fall when they start.
            logPrefab.AddComponent<LogLogic>().isNeedFallOnStart = true;
            Engine.MakePrefab(logPrefab);
        }
        return logPrefab;
    }

    public static void Menu()
    {
        GameObject mainCamera = Obj("MainCamera", tag: "MainCamera", z: -10);
        mainCamera.AddComponent<Camera>();
        // The screenshot helper rides on the menu camera.
        mainCamera.AddComponent<Screenshoter>();
        GameLogicState state = Obj("GameLogicState").AddComponent<GameLogicState>();
        // Locations and images are index-aligned, so location i shows image i. maxLevel is 2.
        state.locations = new[] { "Pine Forest", "Birch Valley", "Northern Taiga" };
        state.image = new[] { new Sprite("PineForest", 512, 256), new Sprite("BirchValley", 512, 256), new Sprite("NorthernTaiga", 512, 256) };
        state.logPrefub = LogPrefab();
        state.maxLevel = 2;
        URLButton urls = Obj("URLButton").AddComponent<URLButton>();
        MenuController menu = Obj("MenuController").AddComponent<MenuController>();
        GameObject canvas = Obj("Canvas");

        GameObject start = Obj("StartMenu", canvas);
        // The start button is stored on the controller and also scaled by ScreenRatioScaler at 25.
        menu.StartMenuButton = Btn("Start", start, menu.OnStartMenuButtonClick, "START");
        menu.StartMenuButton.gameObject.AddComponent<ScreenRatioScaler>().percentages = 25;
        Btn("Locations", start, menu.ShowSelectLocationMenu, "LOCATIONS");
        Btn("Steering", start, menu.ShowChooseSteeringMenu, "STEERING");
        Btn("Garage", start, menu.ShowGarageMenu, "GARAGE");
        Button upgradesButton = Btn("Upgrades", start, null, "UPGRADES");
        Btn("MoreGames", start, urls.FreeGamesBtn, "MORE GAMES");
        Btn("RateUs", start, urls.RateUs, "RATE US");

        GameObject locations = Obj("LocationMenu", canvas, false);
        SelectLocationMenu locationMenu = locations.AddComponent<SelectLocationMenu>();
        // There are three elements, one per location, each built on its own button.
        locationMenu.elements = new SelectLocationUIElement[3];
        for (int i = 0; i < 3; i++)
        {
            Button button = Btn("Location" + i, locations, null);
            SelectLocationUIElement element = button.gameObject.AddComponent<SelectLocationUIElement>();
            element.selectButton = button;
            element.nameText = Label("Location" + i + "Name", button.gameObject, "");
            element.locationImage = Img("Location" + i + "Image", button.gameObject);
            element.lockImageGO = Img("Location" + i + "Lock", button.gameObject).gameObject;
            locationMenu.elements[i] = element;
        }
        Btn("LocationBack", locations, menu.ShowStartMenu, "BACK");

        GameObject steering = Obj("SteeringMenu", canvas, false);
        // The steering choices pass 0 for buttons and 1 for the wheel.
        Btn("SteeringButtons", steering, () => menu.OnSteeringButtonClick(0), "BUTTONS");
        Btn("SteeringWheel", steering, () => menu.OnSteeringButtonClick(1), "WHEEL");
        Btn("SteeringBack", steering, menu.ShowStartMenu, "BACK");

        GameObject garage = Obj("GarageMenu", canvas, false);
        Label("GarageTitle", garage, "GARAGE");
        Btn("GarageBack", garage, menu.ShowStartMenu, "BACK");

        GameObject upgrades = Obj("UpgradesMenu", canvas, false);
        UpgradePanel panel = upgrades.AddComponent<UpgradePanel>();
        // There are ten stages. Each "StageN" image holds a hidden "StageNOn" child, with N from 1
        // to 10.
        panel.offStages = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            panel.offStages[i] = Img("Stage" + (i + 1), upgrades).gameObject;
            Img("Stage" + (i + 1) + "On", panel.offStages[i], false);
        }
        // The texts start at the first stage, "Stage 1/10", with a cost of 1000.
        panel.stageText = Label("StageText", upgrades, "Stage 1/10");
        panel.costText = Label("CostText", upgrades, "1000");
        Btn("Upgrade", upgrades, panel.AddStage, "UPGRADE");
        Btn("UpgradesBack", upgrades, menu.ShowStartMenu, "BACK");
        upgradesButton.onClick.AddListener(menu.ShowUpgradesMenu);
        // Listeners run in the order added, so the menu switch comes before panel.Init.
        upgradesButton.onClick.AddListener(panel.Init);

        GameObject levels = Obj("LevelsMenu", canvas, false);
        levels.AddComponent<UnlockLevels>();
        // There are three level buttons, each with a label, a greyed image in a frame, and a lock
        // image.
        for (int i = 0; i < 3; i++)
        {
            Button button = Btn("Level" + i, levels, null);
            button.gameObject.AddComponent<LevelButton>();
            Label("Level" + i + "Label", button.gameObject, "TRACK " + (i + 1));
            GameObject frame = Obj("Level" + i + "Frame", button.gameObject);
            Img("Level" + i + "Image", frame).color = new Color(0.5f, 0.5f, 0.5f);
            Img("Level" + i + "Lock", button.gameObject);
        }
        Button levelsBack = Btn("LevelsBack", levels, menu.ShowStartMenu, "BACK");
        // A second listener hides the levels menu directly; that menu is kept apart from the menus
        // array below.
        levelsBack.onClick.AddListener(() => levels.SetActive(false));

        // There are eight menu roots, and the race lists are at indices 2, 6 and 7.
        menu.menus = new[] { start, locations, RaceList("RaceList0", canvas, menu), steering, garage, upgrades, RaceList("RaceList1", canvas, menu), RaceList("RaceList2", canvas, menu) };
        menu.StartMenu = start;
        menu.SelectSteeringMenu = steering;
        menu.levelsMenu = levels;
        // The loading screen starts hidden and gets a text label.
        menu.loadingScreenGO = Obj("LoadingScreen", canvas, false);
        Label("LoadingScreenText", menu.loadingScreenGO, "LOADING...");
    }

    // A location's race list: each race laid out as SelectRaceMenu reads it (text, image, lock).
    static GameObject RaceList(string name, GameObject canvas, MenuController menu)
    {
        // The race list starts hidden. Its map image gets its own 512 by 256 sprite named after
        // the list.
        GameObject list = Obj(name, canvas, false);
        SelectRaceMenu races = list.AddComponent<SelectRaceMenu>();
        races.mapImage = Img(name + "Map", list);
        races.mapImage.sprite = new Sprite(name + "Map", 512, 256);
        // GetImageSize is pointed at the same image it sits on.
        races.mapImage.gameObject.AddComponent<GetImageSize>().image = races.mapImage;
        races.selectRaceButtonsContainer = Obj(name + "Races", list).transform;
        for (int i = 0; i < 3; i++)
        {
            Button button = Btn(name + "Race" + i, races.selectRaceButtonsContainer.gameObject, null);
            // Names chain from the button, for example "RaceList0Race0Label".
            Label(button.name + "Label", button.gameObject, "RACE " + (i + 1));
            GameObject frame = Obj(button.name + "Frame", button.gameObject);
            Img(button.name + "Image", frame).color = new Color(0.5f, 0.5f, 0.5f);
            Img(button.name + "Lock", button.gameObject);
            button.gameObject.AddComponent<SelectRaceUIElement>();
        }
        Btn(name + "Back", list, menu.ShowStartMenu, "BACK");
        return list;
    }

    public static void Loading()
    {
        GameObject canvas = Obj("Canvas");
        Label("LoadingText", canvas, "LOADING...");
        // The slider lives on the canvas, and the Loading component on a separate object holds it.
        Obj("Loading").AddComponent<Loading>().loadingSlider = Obj("LoadingSlider", canvas).AddComponent<Slider>();
    }
}
