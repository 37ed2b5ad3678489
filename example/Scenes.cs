// The engine host's part: the vehicle prefabs and the scenes, in build order, each creating only the objects and
// wiring only the inspector fields the game's scripts read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameType = OBDAVIO_GameplayHandler.GameType;

public static class Scenes
{
    // The objects of the loaded scene by name, for button arguments.
    public static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();

    /// <summary>
    /// Prefabs are registered first, then the scenes in build order: Home is index 0, FreeRoam 1,
    /// Highway 2 and Arena 3, the indices that LoadScene(int) and GetActiveScene().buildIndex use.
    /// </summary>
    public static void Register()
    {
        Vehicle("Sedan");
        // Vehicle returns the prefab, so the police car gets its siren lights and the helicopter
        // its ChopperController on top of the common parts.
        Siren(Vehicle("PoliceCar"));
        Vehicle("CityBus");
        Vehicle("Helicopter").AddComponent<ChopperController>();
        Engine.AddScene("Home", Home);
        Engine.AddScene("FreeRoam", () => Gameplay(GameType.freeRoamMode));
        Engine.AddScene("Highway", () => Gameplay(GameType.highwayMode));
        Engine.AddScene("Arena", () => Gameplay(GameType.arenaMode));
    }

    static GameObject Vehicle(string name)
    {
        var car = Obj(name);
        var body = car.AddComponent<Rigidbody>();
        body.mass = 1500f;
        body.centerOfMass = new Vector3(0f, 0.9f, 0f);
        // The collider is centred on the centre of mass (0, 0.9, 0), so the 1.2 m tall box spans
        // 0.3 to 1.5 m above the car's origin.
        Box(car, new Vector3(1.6f, 1.2f, 4.2f)).center = body.centerOfMass;
        var wheel = Obj("Wheel", car, 0.6f, 0.35f, 1.3f).AddComponent<WheelCollider>();
        wheel.radius = 0.35f;
        wheel.suspensionDistance = 0.2f;
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<OBDAVIO_PlayerHandler>();
        Obj("Shadow", car, 0f, 3f, 0f).AddComponent<OBDAVIO_ProjectorRotation>();
        // Registering the prefab under its name makes Resources.Load(name) return this object
        // before any JSON file is looked for.
        Engine.AddResource(name, car);
        return car;
    }

    static void Home()
    {
        // Clearing first limits button arguments to this scene's objects; a name made twice in one
        // scene resolves to the later object.
        Named.Clear();
        // The floor is a 1 m thick, 200 by 200 m box centred at y -0.5, so its top lies at y 0.
        Box(Obj("Floor", null, 0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
        var spawn = Obj("SpawnPoint");
        var menu = Obj("MainMenu").AddComponent<OBDAVIO_MenuHandlerMainMenu>();
        menu.coinsText = Label("Coins", menu.gameObject);
        menu.selectVehicleMenu = Label("SelectVehicleMenu", menu.gameObject, "Select your vehicle").gameObject;
        // Label's last argument sets the starting state: the get-coins, loading, can't-select and
        // buy panels start hidden, while the select menu and select button start shown.
        menu.getCoinsMenu = Label("GetCoinsMenu", menu.gameObject, "Get free tokens", false).gameObject;
        menu.loadingMenu = Label("LoadingMenu", menu.gameObject, "Loading...", false).gameObject;
        menu.selectButton = Label("SelectButton", menu.gameObject, "Select").gameObject;
        menu.cantSelectThisVehicle = Label("CantSelectThisVehicle", menu.gameObject, "Not selectable in this mode", false).gameObject;
        menu.buyThisVehicle = Label("BuyThisVehicle", menu.gameObject, "Buy", false).gameObject;
        // The price is a child of the buy panel, so it shows only when that panel does.
        menu.priceText = Label("Price", menu.buyThisVehicle);
        // Sound hands back both sprites through the out fields and returns a button that already
        // shows the on sprite.
        menu.soundSprite = Sound(menu.gameObject, out menu.soundsONSprite, out menu.soundsOFFSprite);
        menu.spawnTransform = spawn.transform;
        menu.Garage_cam = Obj("GarageCamera");
        menu.ads_show = Obj("AdsManager").AddComponent<Ads_Manager>();

        var levels = Obj("LevelHandler").AddComponent<OBDAVIO_LevelHandler>();
        // The mode objects stand at x 20, 25 and 30 (20 + 5·i), each with a unit box and a Price
        // Label child reading 2000; the three labels share one name, so Named keeps the last.
        levels.modes = new[] { "Green_mode", "city_mode", "snow_mode" }.Select((mode, i) =>
        {
            var modeObject = Obj(mode, null, 20f + 5f * i, 0f, 0f);
            Box(modeObject, Vector3.one);
            Label("Price Label", modeObject, "2000");
            return modeObject;
        }).ToArray();

        // Each toggle starts on the Off sprite that Icon gives it and receives the matching On
        // sprite, for example GraphicsLowOff and GraphicsLowOn.
        Icon("GraphicsLow").AddComponent<OBDAVIO_GraphicsLow>().onSprite = Art("GraphicsLowOn");
        Icon("GraphicsMedium").AddComponent<OBDAVIO_GraphicsMedium>().onSprite = Art("GraphicsMediumOn");
        Icon("GraphicsHigh").AddComponent<OBDAVIO_GraphicsHigh>().onSprite = Art("GraphicsHighOn");
        Icon("LensFlares").AddComponent<OBDAVIO_GraphicsLensFlares>().onSprite = Art("LensFlaresOn");

        var lights = Obj("ShowroomLights").AddComponent<OBDAVIO_LightsShowroom>();
        lights.illuminMaterial = new Material { name = "Illumin" };
        lights.lightsMain = Obj("LightsMain", null, 0f, 6f, 0f);
        lights.lightsMain.AddComponent<MeshRenderer>();
        Obj("ShowroomLight1", lights.lightsMain).AddComponent<Light>();
        Obj("ShowroomLight2", lights.lightsMain).AddComponent<Light>();

        Obj("OrbitCamera").AddComponent<OBDAVIO_OrbitCamera>().target = spawn.transform;
        var error = Obj("Error").AddComponent<OBDAVIO_Error>();
        // The panel starts hidden with its text inside it, so the text appears only together with
        // the panel.
        error.errorPanel = Obj("ErrorPanel", error.gameObject, active: false);
        error.errorText = Label("ErrorText", error.errorPanel);
    }

    static void Gameplay(GameType gameType)
    {
        Named.Clear();
        // This is the same floor as Home but 100000 m long, reaching 50 km each way along z, far
        // enough for highway driving.
        Box(Obj("Floor", null, 0f, -0.5f, 0f), new Vector3(200f, 1f, 100000f));
        var handler = Obj("GameplayHandler").AddComponent<OBDAVIO_GameplayHandler>();
        handler._gameType = gameType;
        handler._dayType = gameType == GameType.arenaMode ? OBDAVIO_GameplayHandler.DayType.night : OBDAVIO_GameplayHandler.DayType.day;
        handler.spawnPoint = Obj("SpawnPoint").transform;
        // Only the green environment starts active; the mirror and the snow and city environments
        // start hidden.
        handler.mirror = Obj("Mirror", active: false);
        handler.Green_env = new[] { Obj("GreenEnvironment") };
        handler.Snow_env = new[] { Obj("SnowEnvironment", active: false) };
        handler.City_env = new[] { Obj("CityEnvironment", active: false) };
        handler.GreenSky = new Material { name = "GreenSky" };
        handler.SnowSky = new Material { name = "SnowSky" };
        handler.directional_light = Obj("DirectionalLight").AddComponent<Light>();
        handler.directional_light.shadows = LightShadows.Soft;
        handler.Rate_US_Dialogue = Label("RateUsDialogue", null, "Do you like the game? Rate us!", false).gameObject;
        handler.ads_manager = Obj("AdsManager").AddComponent<Ads_Manager>();
        // The stub camera stays where it is until the player car is passed to it through
        // SetPlayerCar.
        Obj("Camera").AddComponent<RCC_Camera>();

        var hud = Obj("GameplayMenu").AddComponent<OBDAVIO_MenuHandlerGameplay>();
        hud.gameplayCanvas = Obj("GameplayCanvas", hud.gameObject);
        hud.totalEnergyBar = Obj("EnergyBar", hud.gameplayCanvas).AddComponent<Slider>();
        hud.nosBar = Obj("NoSBar", hud.gameplayCanvas).AddComponent<Slider>();
        hud.totalPointsLabel = Label("Points", hud.gameplayCanvas);
        hud.enemiesLeftLabel = Label("EnemiesLeft", hud.gameplayCanvas);
        hud.overSpeedBarAnimator = Obj("OverSpeedBar", hud.gameplayCanvas).AddComponent<Animator>();
        hud.overSpeedBarText = Label("OverSpeedCoins", hud.overSpeedBarAnimator.gameObject);
        hud.gameoverCanvas = Obj("GameOverCanvas", hud.gameObject, active: false);
        var panel = Obj("GameOverPanel", hud.gameoverCanvas).AddComponent<OBDAVIO_GameOverPanel>();
        panel.titleText = Label("GameOverTitle", panel.gameObject);
        panel.coinsText = Label("GameOverCoins", panel.gameObject);
        hud.optionsMenu = Label("OptionsMenu", hud.gameObject, "Options", false).gameObject;
        hud.soundSprite = Sound(hud.gameObject, out hud.soundsONSprite, out hud.soundsOFFSprite);
        hud.ads_manager = handler.ads_manager;
        // The Viewport object is already in Named when Label runs, because C# evaluates the target
        // object of an assignment before its right side; the points text starts hidden.
        Obj("Viewport").AddComponent<OBDAVIO_Viewport>().pointsText = Label("EarnedPoints", Named["Viewport"], "", false);
        Obj("WatchVideoToContinue").AddComponent<OBDAVIO_UAdsWatchVideoToContinue>();

        if (gameType == GameType.freeRoamMode)
        {
            Obj("platform02", null, 10f, 0f, 0f);
            hud.tiltInfo = Label("TiltInfo", hud.gameObject, "Tilt to fly", false).gameObject;
            // Each pickup is named and tagged alike and sits 1.5 m up, at z 20, 30, 40, 50 and 60,
            // with the magic box further on at z 150.
            foreach (var (tag, z) in new[] { ("TwentyFiveCoins", 20f), ("FiftyCoins", 30f), ("HundredCoins", 40f), ("FiveHundredCoins", 50f), ("Battery", 60f), ("MagicBox", 150f) })
                Pickup(tag, 0f, z);
            // Named gives back the magic box pickup just made, which then gets its script.
            Named["MagicBox"].AddComponent<OBDAVIO_MagicBox>();
            Pickup("DeadZone", 0f, -30f, new Vector3(20f, 2f, 10f));
        }
        if (gameType == GameType.highwayMode)
        {
            Obj("HighwayHandler").AddComponent<OBDAVIO_HighwayHandler>();
            var road = Obj("RoadPooling").AddComponent<OBDAVIO_RoadPooling>();
            // Four segments at z 0, 100, 200 and 300 are spaced like the pooler's default
            // roadLength of 100 m, so a rearmost segment moves to one length past the frontmost.
            road.roads = Enumerable.Range(0, 4).Select(i => Obj("Road" + i, null, 0f, 0f, 100f * i).transform).ToArray();
            var traffic = Obj("TrafficPooling").AddComponent<OBDAVIO_TrafficPooling>();
            traffic.lanes = new[] { -2f, 2f };
            // The cars alternate lanes by i % 2 and stand 25 m apart from z 30: TrafficCar0 is at
            // (-2, 30), TrafficCar1 at (2, 55), and so on up to TrafficCar5 at (2, 155).
            traffic.trafficCars = Enumerable.Range(0, 6).Select(i => TrafficCar("TrafficCar" + i, traffic.lanes[i % 2], 30f + 25f * i)).ToArray();
            Siren(traffic.trafficCars[0].gameObject);
            var coins = Obj("CoinsPooling").AddComponent<OBDAVIO_CoinsPooling>();
            coins.lanes = new[] { -2f, 0f, 2f };
            // The four coins sit at z 40, 65, 90 and 115; all are named TwentyFiveCoins, so Named
            // keeps the last.
            coins.coins = Enumerable.Range(0, 4).Select(i => Pickup("TwentyFiveCoins", 0f, 40f + 25f * i)).ToArray();
        }
        if (gameType == GameType.arenaMode)
            Obj("ArenaHandler").AddComponent<OBDAVIO_ArenaHandler>().aiCars = Enumerable.Range(1, 3).Select(i => Obj("AICar" + i, null, 10f * i, 0f, 30f)).ToArray();
    }

    static Rigidbody TrafficCar(string name, float x, float z)
    {
        var car = Obj(name, null, x, 0f, z);
        car.layer = LayerMask.NameToLayer("TrafficCar");
        // With its centre raised to 1.4, the 1.2 m box spans 0.8 to 2.0 m above the origin, and
        // the car weighs 1200 against the prefabs' 1500.
        Box(car, new Vector3(1.6f, 1.2f, 4.2f)).center = new Vector3(0f, 1.4f, 0f);
        var body = car.AddComponent<Rigidbody>();
        body.mass = 1200f;
        return body;
    }

    static void Siren(GameObject car)
    {
        // Each light group holds one Light on a child; these child names repeat on every car with
        // a siren, so Named holds the last one made.
        var siren = car.AddComponent<OBDAVIO_LightsSiren>();
        siren.sirenOn = true;
        siren.lightGroup1 = new[] { Obj("RedLight", car).AddComponent<Light>() };
        siren.lightGroup2 = new[] { Obj("BlueLight", car).AddComponent<Light>() };
        siren.headLights = new[] { Obj("HeadLight", car).AddComponent<Light>() };
    }

    static GameObject Pickup(string tag, float x, float z, Vector3? size = null)
    {
        var pickup = Obj(tag, null, x, 1.5f, z);
        pickup.tag = tag;
        Box(pickup, size ?? Vector3.one).isTrigger = true;
        return pickup;
    }

    /// <summary>
    /// Every object made here goes into Named under its name and replaces any earlier object of
    /// that name; x, y and z are local, so they are relative to the parent when there is one.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent.transform);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        // Active is set after parenting, and an active child under an inactive parent still stays
        // hidden.
        gameObject.SetActive(active);
        return Named[name] = gameObject;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Obj(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static BoxCollider Box(GameObject gameObject, Vector3 size)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject Icon(string name)
    {
        var icon = Obj(name).AddComponent<Image>();
        icon.sprite = Art(name + "Off");
        return icon.gameObject;
    }

    static Image Sound(GameObject parent, out Sprite on, out Sprite off)
    {
        on = Art("SoundOn");
        off = Art("SoundOff");
        var image = Obj("SoundButton", parent).AddComponent<Image>();
        image.sprite = on;
        return image;
    }
}
