// The build list, with each scene's objects made in code as the engine would load them from its
// scene file: 0 Consent, 1 Menu, 2 Loading, 3 Gameplay. Sprites and clips are blank placeholders.
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// The order of adding sets the build indices 0-3 that Program.Start, the play command and the
    /// Loading scene load by number.
    /// </summary>
    internal static void Register()
    {
        Engine.scenes.Add(("Consent", Consent));
        Engine.scenes.Add(("Menu", Menu));
        // The loading screen asks for the level's scene at once.
        Engine.scenes.Add(("Loading", () => SceneManager.LoadScene(3)));
        Engine.scenes.Add(("Gameplay", Gameplay));
    }

    /// <summary>
    /// Objects are made while Engine is loading, so Refresh does nothing here, and their scripts
    /// get Awake and OnEnable only after the whole scene is built. SetActive(true) changes nothing
    /// on a new object, because objects start active.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Each call makes a new child object named for the component, rather than adding the component
    /// to parent itself.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Sprites get the name plus 0 to count-1; for example, Sprites("BetterLuck", 3) gives
    /// BetterLuck0, BetterLuck1 and BetterLuck2.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    static void Consent()
    {
        Make("PluginsInitialization").AddComponent<PluginsInitialization>();
        Make("UserConsent").AddComponent<UserConsent>().Policy = StudioPrivacyPolicy.Prism;
    }

    static void Menu()
    {
        RandomIconsHandling icons = Make("CrossPromotion").AddComponent<RandomIconsHandling>();
        icons.button_parent = Make("Icons", icons.gameObject);
        icons.button_parent.AddComponent<Icons>();
        // Three icon buttons go under Icons, each one object with an Image, an Animation and a
        // Button, against six IconInfo entries.
        for (int i = 0; i < 3; i++)
        {
            Image icon = Add<Image>("Icon" + i, icons.button_parent);
            icon.gameObject.AddComponent<Animation>();
            icon.gameObject.AddComponent<Button>();
        }
        icons.icon_info = Enumerable.Range(0, 6).Select(i => new IconInfo { icon = new Sprite { name = "GameIcon" + i }, link = "https://apps.example/game" + i }).ToArray();
        Add<RewardedVideo>("RewardedVideo", null).index = 1;
    }

    static void Gameplay()
    {
        GameObject root = Make("GameManager");
        root.tag = "GameManager";
        GameManager gm = root.AddComponent<GameManager>();
        CheckPointContainer container = Add<CheckPointContainer>("CheckPoints", root);
        // The checkpoints CheckPoint1-4 sit at (0,0,100), (20,0,200), (40,0,300) and (60,0,400),
        // turned 0, 15, 30 and 45 degrees about Y. With their parents at the origin, these are
        // also their world values.
        for (int i = 0; i < 4; i++)
        {
            GameObject point = Make("CheckPoint" + (i + 1), container.gameObject);
            point.transform.localPosition = new Vector3(20 * i, 0, 100 * (i + 1));
            point.transform.localRotation = Quaternion.Euler(new Vector3(0, 15 * i, 0));
            point.AddComponent<CheckPoints>();
            point.AddComponent<BoxCollider>().isTrigger = true;
            DrawGizmos gizmo = point.AddComponent<DrawGizmos>();
            gizmo.Shape = GizmoShape.Cube;
            gizmo.isChild = gizmo.isCollider = gizmo.isTriggerActive = true;
        }

        GameObject canvas = Make("Canvas");
        // The order of names fixes the indices read below, PlayPanel at 0 to ObjectivePanel at 10,
        // and every panel starts inactive under Canvas.
        gm.UiPanels = new[] { "PlayPanel", "PausePanel", "CompletePanel", "FailPanel", "TimeUpPanel", "Level9Panel", "SpecialLevelPanel",
            "TimeUpRevivePanel", "CrashRevivePanel", "Panel9", "ObjectivePanel" }.Select(n => Make(n, canvas, false)).ToArray();
        GameObject play = gm.UiPanels[0], pause = gm.UiPanels[1], complete = gm.UiPanels[2], fail = gm.UiPanels[3], timeUp = gm.UiPanels[4];
        play.AddComponent<Banner>();
        pause.AddComponent<Banner>().isBanner = true;
        complete.AddComponent<ShowAds>();
        fail.AddComponent<ShowAds>();

        // The order matches VehicleType, so index 0 is Car, 1 Bike and 2 Bicycle in every
        // per-vehicle array below and in the player's name.
        string[] vehicles = { "Car", "Bike", "Bicycle" };
        gm.vehicleTypePanel = vehicles.Select(v => Make(v + "Controls", play)).ToArray();
        GameObject[][] steerings = vehicles.Select((v, i) => new[] { "Wheel", "Buttons", "Tilt" }.Select(m => Make(v + m, gm.vehicleTypePanel[i])).ToArray()).ToArray();
        gm.carSteerings = steerings[0];
        gm.bikeSteerings = steerings[1];
        gm.bicyclesSteerings = steerings[2];
        // Each vehicle panel gets Wheel, Buttons and Tilt children, and only the Wheel child gets
        // a SteeringWheel. allSteerings[vehicleType] is therefore the one the wheel command turns.
        gm.allSteerings = steerings.Select(s => s[0].AddComponent<SteeringWheel>()).ToArray();
        Button[] resets = vehicles.Select((v, i) => Add<Button>("Reset" + v, gm.vehicleTypePanel[i])).ToArray();
        container.btnResetCar = resets[0];
        container.btnResetBike = resets[1];
        container.btnCycle = resets[2];
        // Three mode buttons go on PausePanel, each one object that holds an Image and a Button.
        gm.btnSteerings = new[] { "WheelMode", "ButtonsMode", "TiltMode" }.Select(n => Add<Image>(n, pause).gameObject.AddComponent<Button>()).ToArray();
        gm.steeringPressed = Sprites("SteeringPressed", 3);
        gm.steeringNormal = Sprites("SteeringNormal", 3);

        gm.txtTimer = Add<Text>("Timer", play);
        gm.txtCash = Add<Text>("Cash", play);
        gm.txtCheckPoint = Add<Text>("CheckPointCount", play);
        gm.objectiveText = Add<Text>("Objective", gm.UiPanels[10]);
        // Tally gives five texts in the order Time, Total, CheckPoints, CheckPointCash, Bonus, and
        // the three tuple assignments rely on that order.
        Text[] c = Tally("Complete", complete), f = Tally("Fail", fail), t = Tally("TimeUp", timeUp);
        (gm.lvlCompTimer, gm.totalReward, gm.lvlcheckPoints, gm.lvlcheckPointsCash, gm.lvlBonusCash) = (c[0], c[1], c[2], c[3], c[4]);
        (gm.lvlFailTimer, gm.totalRewardFail, gm.lvlcheckPointsFail, gm.lvlcheckPointsCashFail, gm.lvlBonusCashFail) = (f[0], f[1], f[2], f[3], f[4]);
        (gm.lvlFailTimert, gm.totalRewardFailt, gm.lvlcheckPointsFailt, gm.lvlcheckPointsCashFailt, gm.lvlBonusCashFailt) = (t[0], t[1], t[2], t[3], t[4]);

        gm.music_source = Add<AudioSource>("Music", null);
        gm.sound_source = Add<AudioSource>("Sound", null);
        gm.music_slider = Add<Slider>("MusicSlider", pause);
        gm.sound_slider = Add<Slider>("SoundSlider", pause);
        gm.music_slider.value = gm.sound_slider.value = 1;
        gm.gameComplete_audio = new AudioClip { name = "GameComplete" };
        gm.gameFail_audio = new AudioClip { name = "GameFail" };
        gm.cashCalculation_aduio = new AudioClip { name = "CashCalculation" };
        gm.stamp_audio = new AudioClip { name = "Stamp" };
        gm.getCheckPoint = new AudioClip { name = "CheckPoint" };

        gm.congo = Add<Image>("Congratulation", complete);
        gm.congratulation = Sprites("Congratulation", 3);
        gm.blntTimeUp = Add<Image>("BetterLuckTimeUp", timeUp);
        gm.blntLevelFail = Add<Image>("BetterLuckFail", fail);
        gm.blnt = Sprites("BetterLuck", 3);
        GameObject crownHolder = Make("CrownHolder", complete);
        crownHolder.AddComponent<Animator>();
        // The holder and Crown2 sit at the same local position, (400,300,0), on CompletePanel.
        crownHolder.transform.localPosition = new Vector3(400, 300, 0);
        gm.crown = Add<Image>("Crown", crownHolder);
        gm.crown2 = Make("Crown2", complete);
        gm.crown2.transform.localPosition = new Vector3(400, 300, 0);

        // There is one value per level 0-9, growing by 10: level n gets 90 + 10n, so level 3 gets
        // 120.
        gm.totalLevelTimer = new float[] { 90, 100, 110, 120, 130, 140, 150, 160, 170, 180 };
        gm.carObjectives = Objectives("Drive the car");
        gm.bikeObjectives = Objectives("Ride the motorbike");
        gm.bicycleObjectives = Objectives("Ride the bicycle");
        // It is built inactive, so commands that look it up by name cannot reach it until
        // something activates it.
        gm.levelOverCollider = Make("LevelOverCollider", null, false);
        gm.levelOverCollider.AddComponent<BoxCollider>().isTrigger = true;

        GameObject levels = Make("Levels");
        levels.AddComponent<LevelManager>();
        // Level0-9 each hold one hazard at local (5, 0, 150 + 10i), with LevelFail and a trigger
        // collider; for example, Hazard4 sits at z 190.
        for (int i = 0; i < 10; i++)
        {
            GameObject hazard = Make("Hazard" + i, Make("Level" + i, levels));
            hazard.transform.localPosition = new Vector3(5, 0, 150 + 10 * i);
            hazard.AddComponent<LevelFail>();
            hazard.AddComponent<BoxCollider>().isTrigger = true;
        }

        Make("BicycleInputManager").AddComponent<controlHub>().tag = "BicycleInputManager";
        // A vehicleType outside 0-2 makes this index throw while the scene is being built.
        GameObject player = Make(vehicles[ModeSelection.vehicleType]);
        if (ModeSelection.vehicleType == (int)VehicleType.Car)
        {
            player.AddComponent<VehicleAudio>();
            RearLookAt mirror = Add<RearLookAt>("RearMirror", player);
            mirror.transform.localPosition = new Vector3(0, 1.2f, 0.5f);
            // The rear view target is a child of the player, 10 units behind and 1 up; the mirror
            // sits 1.2 up and 0.5 ahead.
            mirror.target = Make("RearView", player).transform;
            mirror.target.localPosition = new Vector3(0, 1, -10);
            mirror.position = new Vector3(0, 0.2f, 0);
            // The controller is handed to GameManager during the build, before GameManager's
            // Awake, which runs only once Load has built the whole scene.
            gm.getCarsController(player.AddComponent<VehicleController>());
        }
        else if (ModeSelection.vehicleType == (int)VehicleType.Bike)
        {
            GameObject body = Make("BikeBody", player);
            Make("Frame", body);
            Make("Rider", body);
            Make("EngineSound", body).AddComponent<AudioSource>();
            gm.getBikeControl(player.AddComponent<BikeControl>());
        }
        else
        {
            // The bicycle gets no controller component, only a Rigidbody kept in b_rig and an
            // AudioSource.
            gm.b_rig = player.AddComponent<Rigidbody>();
            player.AddComponent<AudioSource>();
        }
        // This tag and non-trigger collider are what the enter command passes to a trigger's
        // OnTriggerEnter.
        player.tag = "Player";
        player.AddComponent<BoxCollider>();

        Add<HelicopterRooter>("Rotor", Make("Helicopter")).speed = 720;
        Make("DemoCube").transform.localScale = new Vector3(12, 6, 1);
        Make("DemoSphere").transform.localScale = new Vector3(3, 3, 3);
        GameObject path = Make("Path");
        // Three path points sit at (0,0,0), (10,0,50) and (20,0,100), drawn as spheres and marked
        // as path points.
        for (int i = 0; i < 3; i++)
        {
            DrawGizmos point = Add<DrawGizmos>("PathPoint" + i, path);
            point.transform.localPosition = new Vector3(10 * i, 0, 50 * i);
            point.Shape = GizmoShape.Sphere;
            point.isPath = true;
        }
    }

    /// <summary>
    /// Each text is its own child object named prefix plus field, such as CompleteTime.
    /// </summary>
    static Text[] Tally(string prefix, GameObject panel) =>
        new[] { "Time", "Total", "CheckPoints", "CheckPointCash", "Bonus" }.Select(n => Add<Text>(prefix + n, panel)).ToArray();

    /// <summary>
    /// Ten objectives, where index l names level l+1; for example, index 0 ends "of level 1".
    /// </summary>
    static string[] Objectives(string what) => Enumerable.Range(0, 10).Select(l => what + " through every checkpoint of level " + (l + 1)).ToArray();
}
