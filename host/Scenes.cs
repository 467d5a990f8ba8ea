// Builds the game's two scenes in code, as the editor's scene files would hold them: every object
// that the scripts look up by name or read from the inspector, and a control for each handler.
// Objects are made in execution order. Sprites and sounds are blank named placeholders.
using System;
using RacingGameKit;
using RacingGameKit.Racers;
using RacingGameKit.RGKCar;
using RacingGameKit.RGKCar.CarControllers;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders that Host.Start registers in Loop.Scenes. Each runs while Loop's building flag is
/// set, so Awake for everything it makes waits until the builder returns and then runs in the order
/// of Loop's component list.
/// </summary>
static class Scenes
{
    /// <summary>
    /// MainMenu reads this on each build, so it must be set before Loop.Boot.
    /// </summary>
    public static bool Amazon;

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent; a null
    /// parent makes a root object.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A fresh object with the given name, carrying one new component of type T.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Go(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The listener drops its argument and calls click, a handler already bound to its instance.
    /// </summary>
    static Button Btn(string name, GameObject parent, Action click)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(_ => click());
        return button;
    }

    /// <summary>
    /// Wires a tk2dButton to send the click, press and release message names to target.
    /// </summary>
    static tk2dButton Tk(string name, GameObject parent, GameObject target, string click, string press = "", string release = "")
    {
        var button = Add<tk2dButton>(name, parent);
        button.targetObject = target;
        button.messageName = click;
        button.pressedMessageName = press;
        button.releasedMessageName = release;
        return button;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// isOn is set before the listener is attached, so changed is hooked only for later changes.
    /// </summary>
    static Toggle Switch(string name, GameObject parent, bool on, Action changed)
    {
        var toggle = Add<Toggle>(name, parent);
        toggle.isOn = on;
        toggle.onValueChanged.AddListener(_ => changed());
        return toggle;
    }

    /// <summary>
    /// Each music source is a child of the manager's object and joins manager.music. Only when clip
    /// names are given does it get a RandomAudioClips, holding one named placeholder clip per name.
    /// </summary>
    static void Music(string name, MusicManager manager, params string[] clips)
    {
        var source = Add<AudioSource>(name, manager.gameObject);
        manager.music.Add(source);
        if (clips.Length == 0) return;
        var random = source.gameObject.AddComponent<RandomAudioClips>();
        foreach (var clip in clips) random.RandomClips.Add(new AudioClip { name = clip });
    }

    public static void MainMenu()
    {
        var canvas = Go("Canvas");
        var menu = canvas.AddComponent<CanvasMenu>();
        canvas.AddComponent<Animator>();
        // The menu gets the build flag as a field, besides the AmazonSettings component below.
        menu.amazon = Amazon;
        menu.season1 = Art("season1");
        menu.season2 = Art("season2");
        var sdk = Go("GSSdk");
        sdk.AddComponent<GSSdk>();
        // AmazonSettings exists only in the Amazon build. Otherwise the variable is null, and the
        // wiring under the check below is skipped because a null Unity object tests false.
        var amazon = Amazon ? sdk.AddComponent<AmazonSettings>() : null;

        Add<Camera>("MainCamera");
        Go("Imagebg", canvas);
        Go("_citySelection", canvas);
        Go("_levelSelection", canvas);
        Go("_carSelection", canvas);
        var store = Add<PoliceStoreInApp>("PoliceStore", canvas);
        menu.panelStore = Go("PanelStore", canvas);

        var top = Go("TopBar", canvas);
        Add<Text>("txtScore", top);
        // Handlers are method groups bound to this build's CanvasMenu and store, so each rebuild
        // of the scene wires the new instances.
        Btn("btnHome", top, menu.btnHome);
        var storeOnTopBar = Btn("btnStoreOnTopBar", top, store.OpenStore);

        var home = menu.panelHome = Go("PanelHome", canvas);
        Btn("btnPlay", home, menu.btnPlay);
        Btn("btnCarSelection", home, menu.BtnCarSelection);
        Btn("btnRateUs", home, menu.btnRateUs);
        Btn("btnMoreFun", home, menu.btnMoreFun);
        Btn("btnExit", home, menu.btnExit);
        var btnStore = Btn("btnStore", home, store.OpenStore);
        Add<BlinkText>("txtTapToPlay", home).gameObject.AddComponent<Text>().text = "Tap to play";
        var autoType = Add<Text>("txtAutoType", home);
        autoType.text = "Chase the robbers down before they get away!";
        autoType.gameObject.AddComponent<AutoType>();
        Add<HideLogo>("Logo", canvas);
        if (amazon)
        {
            amazon.btnStore = btnStore.gameObject;
            amazon.btnStoreOnTopBar = storeOnTopBar.gameObject;
        }

        var season = menu.panelSeason = Go("PanelSeason", canvas);
        Btn("btnBackCitySelection", season, menu.btnBackCitySelection);
        Btn("btnBackLevelSelection", season, menu.btnBackLevelSelection);
        var toggle = Switch("ToggleSeasonSelection", season, true, menu.ToggleSeasonSelection);
        Add<Image>("Background", toggle.gameObject);
        // Level l's button calls levels[l - 1], so both seasons share the same eight handlers:
        // Season2Level3 calls Level3 just as Season1Level3 does.
        Action[] levels = { menu.Level1, menu.Level2, menu.Level3, menu.Level4, menu.Level5, menu.Level6, menu.Level7, menu.Level8 };
        for (int s = 1; s <= 2; s++)
        {
            // Season1 starts active and Season2 inactive. The season1 field tells each
            // LevelLockingUI which season it is.
            var locking = Add<LevelLockingUI>("Season" + s, season, s == 1);
            locking.season1 = s == 1;
            locking.unlockImage = Art("unlock");
            locking.LockImage = Art("lock");
            menu.seasons.Add(locking.gameObject);
            for (int l = 1; l <= 8; l++)
            {
                // Sixteen buttons, Season1Level1 to Season2Level8, each with a lock image child,
                // are added to LevelButtonsList in level order.
                var button = Btn("Season" + s + "Level" + l, locking.gameObject, levels[l - 1]);
                Add<Image>("lock", button.gameObject);
                locking.LevelButtonsList.Add(button);
            }
        }

        var car = menu.panelCar = Go("PanelCar", canvas);
        Btn("btnBackCarSelection", car, menu.btnBackCarSelection);
        Btn("btnPreviousCar", car, menu.PreviousCar);
        Btn("btnNextCar", car, menu.NextCar);
        Btn("btnUnlockCar", car, menu.UnlockCar);
        Btn("btnRaceStart", car, menu.RaceStart);
        Add<Text>("txtCarPrice", car);
        Go("PanelNoMoney", car);
        var showcase = Go("Showcase");
        // Car1 to Car5 go under the root Showcase and Power1 to Power5 under PanelCar, so list
        // index i - 1 is car i; only Power1 starts active.
        for (int i = 1; i <= 5; i++)
        {
            menu.myCars.Add(Add<CarView>("Car" + i, showcase).transform);
            menu.myPower.Add(Go("Power" + i, car, i == 1));
        }

        // The settings panel is a root object, not a child of Canvas.
        var settings = Go("PanelSettings");
        var settingsUI = settings.AddComponent<PanelSettingsUI>();
        settings.AddComponent<Animator>();
        var group = settings.AddComponent<ToggleGroup>();
        Btn("btnSettingsOpen", settings, settingsUI.SettingsOpen);
        Btn("btnSettingsClose", settings, settingsUI.SettingsClose);
        settingsUI.toggleTouchButtons = Switch("toggleTouchButtons", settings, true, settingsUI.ToggleTouchButtons);
        settingsUI.toggleSteering = Switch("toggleSteering", settings, false, settingsUI.ToggleSteering);
        // Both control toggles share one ToggleGroup; touch buttons start on and steering starts
        // off.
        settingsUI.toggleTouchButtons.group = settingsUI.toggleSteering.group = group;
        settingsUI.sliderMusic = Add<Slider>("sliderMusic", settings);
        settingsUI.sliderMusic.onValueChanged.AddListener(_ => settingsUI.SliderMusicChanged());

        var audios = Add<MusicManager>("_AllAudios");
        Music("MenuMusic", audios, "menu1", "menu2", "menu3");

        var mainMenu = Go("1_MainMenu");
        mainMenu.AddComponent<MainMenuUI>();
        Tk("_play_btn", mainMenu, mainMenu, "Play");
        Tk("_reset_btn", mainMenu, mainMenu, "ResetDefaults");
        // The tk2d menu screens. Each button sends its message to its own parent screen, and the
        // level and car screens start at x 10.
        var levelSelection = Go("2_LevelSelection", x: 10);
        levelSelection.AddComponent<LevelSelectionUI>();
        Tk("_level_next_btn", levelSelection, levelSelection, "Next");
        Tk("_level_back_btn", levelSelection, levelSelection, "Back");
        var carSelection = Go("3_CarSelection", x: 10);
        carSelection.AddComponent<CarSelectionUI>();
        Tk("_car_next_btn", carSelection, carSelection, "Next");
        Tk("_car_back_btn", carSelection, carSelection, "Back");
        Go("_Upgrades", x: 10);
        Go("_store_btn", y: 1.808074f);
        Add<tk2dTextMesh>("_score");
    }

    /// <summary>
    /// Builds the race scene: managers, HUD, touch controls, dialogs, cameras, the five player car
    /// prefabs, the thief car prefab and the two routes.
    /// </summary>
    public static void GamePlay()
    {
        var manager = Go("GameManager");
        var game = manager.AddComponent<GameManager>();
        var controls = manager.AddComponent<PlayerControlManager>();
        var levels = Add<LevelManager>("_LevelManager");
        // Eight inactive children, Level1 to Level8, are added in order, so list index l - 1 is
        // level l.
        for (int l = 1; l <= 8; l++) levels.Levels.Add(Go("Level" + l, levels.gameObject, false));

        var canvas = Go("CanvasGame");
        var story = canvas.AddComponent<StoryManager>();
        var panelStory = Go("PanelStory", canvas);
        Add<Text>("txtLevel", panelStory);
        Add<Text>("txtStory", panelStory);
        Btn("btnCloseStory", panelStory, story.btnCloseStory);
        Add<Slider>("sliderHealth", canvas).maxValue = 100;
        Add<Slider>("sliderFuel", canvas).maxValue = 100;
        Btn("btnOK", Go("PanelCityBUnlocked", canvas), game.OkPanelCityBUnlocked);

        controls.touchButtonControls = Go("TouchControls");
        // Touch driving buttons have no target and no click message; only their press and release
        // names are set, paired as Down and Up.
        Tk("throttle", controls.touchButtonControls, null, "", "ThrottleDown", "ThrottleUp");
        Tk("left", controls.touchButtonControls, null, "", "LeftDown", "LeftUp");
        Tk("right", controls.touchButtonControls, null, "", "RightDown", "RightUp");
        Tk("reverse", controls.touchButtonControls, null, "", "ReverseDown", "ReverseUp");
        // The steering wheel object starts inactive, so only the touch buttons are live at first.
        controls.steeringWheelControls = Add<SteeringWheel>("SteeringControls", null, false).gameObject;
        Tk("_pause_btn", manager, manager, "Pause");
        Tk("_camera_btn", manager, manager, "ChangeCamera");

        // The first word of each row names the panel and the rest are message names. For example,
        // _dial_paused gets btnContinue and btnMainMenu, each sending its own name to the
        // GameManager object.
        string[][] dialogs = { new[] { "_dial_paused", "Continue", "MainMenu" }, new[] { "_dial_win", "NextLevel" }, new[] { "_dial_gameOver", "Retry" } };
        foreach (var dialog in dialogs)
        {
            // Every dialog panel is placed at x -15.
            var panel = Go(dialog[0], x: -15);
            for (int i = 1; i < dialog.Length; i++) Tk("btn" + dialog[i], panel, manager, dialog[i]);
        }
        Add<tk2dTextMesh>("_score");
        Add<tk2dTextMesh>("_speed");
        Add<Camera>("_GameCamera");
        var chaseCamera = Add<Camera>("_camera_chase_car");
        chaseCamera.enabled = false;
        chaseCamera.gameObject.AddComponent<SmoothFollow>();

        var race = Add<Race_Manager>("_RaceManager");
        var cars = race.gameObject.AddComponent<PlayerCarManager>();
        race.Waypoints = Route("_Waypoints", "WP");
        // Five player cars are built, and each is taken out of the scene by Loop.Asset at once, so
        // it serves as a prefab. Since Wake waits for the builder, their scripts never wake as
        // scene objects. The stub Race_Manager instantiates the one at
        // Preferences.Instance.PlayerCar, and Model_PoliceCar1 to 5 tell them apart.
        for (int i = 1; i <= 5; i++)
        {
            var player = Car("Player", "Player");
            player.AddComponent<RGKCar_C2_Human_MobileButtons>();
            player.AddComponent<AudioSource>();
            player.AddComponent<SirenSound>();
            Go("Model_PoliceCar" + i, player);
            var siren = Add<SirenEffect>("Siren", player).gameObject;
            Add<Light>("_redLight", siren);
            Add<Light>("_blueLight", siren);
            cars.PlayerCars.Add(Loop.Asset(player));
        }
        // The thief is tagged AI and starts 60 units along z; it becomes AIRacerPrefab the same
        // way.
        var thief = Car("Chase_Car_AI", "AI", 60);
        thief.AddComponent<RGK_Racer_Pro_AI>();
        var fire = Add<ParticleSystem>("Fire", thief).gameObject;
        Add<ParticleSystem>("Smoke", fire);
        race.AIRacerPrefab = Loop.Asset(thief);

        // A second route, DP1 to DP6, is left in the scene and held by name only.
        Route("_DistanceContainer", "DP");
        Add<Collider>("_RespawnTrigger").gameObject.AddComponent<RespawnAICar>();
        Add<DirectionalArrow>("_Arrow");
        // GameMusic is given no clip names, so it gets no RandomAudioClips.
        Music("GameMusic", Add<MusicManager>("_AllAudios"));
    }

    /// <summary>A car with the racing kit's parts.</summary>
    static GameObject Car(string name, string tag, float z = 0)
    {
        // Player and AI cars share this setup and differ only in tag, start z and the parts added
        // afterwards.
        var car = Go(name, z: z);
        car.tag = tag;
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<RGKCar_Setup>();
        car.AddComponent<RGKCar_Engine>();
        car.AddComponent<Racer_Register>();
        return car;
    }

    /// <summary>A container of route points every 20 units along z, each facing along the route.</summary>
    static GameObject Route(string name, string point)
    {
        var route = Go(name);
        // Six points numbered from 1, 20 units apart: for example, WP1 at z 0 and WP6 at z 100.
        for (int i = 0; i < 6; i++) Go(point + (i + 1), route, z: i * 20);
        return route;
    }
}
