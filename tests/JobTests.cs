/*
 * Drives the game end to end from the freshly booted Home scene, one test per job, with the script
 * commands of the base class: "click Type.Method arg" presses a handler's button, "wait s" lets
 * time run, and "drive kmh" holds the player at a speed. Each test then reads the outcome from
 * PlayerPrefs, from widgets and objects found by name, or from the handlers' public fields.
 * Vehicle indices follow the showroom order the tests reveal: 0 Sedan, 1 PoliceCar, 2 CityBus, 3
 * Helicopter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of ../shared/JOBS.md, through the scenes as example/ builds them.
public class JobTests : GameTest
{
    /// <summary>
    /// Prefixes for click commands; the handler method's name is appended, with an optional
    /// argument after a space.
    /// </summary>
    const string Main = "click OBDAVIO_MenuHandlerMainMenu.";
    const string Gameplay = "click OBDAVIO_MenuHandlerGameplay.";

    [Fact]
    public void Job01_Showroom_ShowsOnlyTheCurrentVehicleFrozenAndTurning()
    {
        // The short wait lets the showroom spawn its vehicle first; Assert.Single then proves no
        // second vehicle is left in the scene.
        Do("wait 0.2");
        var shown = Assert.Single(Object.FindObjectsOfType<OBDAVIO_PlayerHandler>());
        Assert.Equal("Sedan(Clone)", shown.name);
        Assert.True(shown.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(RigidbodyConstraints.FreezeAll, shown.GetComponent<Rigidbody>().constraints);
        Assert.Equal(1.85f, shown.transform.position.y, 3);
        Assert.True(shown.transform.FindChild("ChassisJoint(Clone)").GetComponent<Rigidbody>().isKinematic);
        float yaw = shown.transform.eulerAngles.y;
        Do("wait 0.5");
        // Turning is checked only as a yaw that has changed after half a second, compared to one
        // decimal.
        Assert.NotEqual(yaw, shown.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Job02_Browse_WrapsAtBothEndsAndPlacesTheBusApart()
    {
        // Going back from index 0 wraps to the last vehicle, and going forward from it wraps to
        // the first.
        Do(Main + "negativeCarIndex");
        Assert.Equal("Helicopter(Clone)", Player.name);
        Do(Main + "positiveCarIndex");
        Assert.Equal("Sedan(Clone)", Player.name);
        Do(Main + "positiveCarIndex", Main + "positiveCarIndex");
        Assert.Equal("CityBus(Clone)", Player.name);
        // The bus stands higher than the 1.85 of the other vehicles and is scaled by 1.1.
        Assert.Equal(2.23f, Player.transform.position.y, 3);
        Assert.Equal(1.1f, Player.transform.localScale.x, 3);
    }

    [Fact]
    public void Job03_BuyVehicle_TakesThePriceOnlyWithEnoughCoins()
    {
        // One step forward shows index 1, which is not owned; with 0 coins the purchase must fail.
        Do(Main + "positiveCarIndex", Main + "BuyVehicle");
        Assert.True(Shows("ErrorPanel"));
        Assert.Equal("You have to earn 1000 tokens too. Or you can get free tokens by watching a video from here!", Text("ErrorText"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerCoins"));
        // A failed purchase writes no ownership key at all, not even a 0.
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex1"));

        // After a successful purchase the buy button gives way to the select button.
        Do(Main + "EarnVirtualItem true", Main + "BuyVehicle");
        Assert.Equal(1, PlayerPrefs.GetInt("OwnedCarIndex1"));
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.True(Menu.selectButton.activeSelf);
        Assert.False(Menu.buyThisVehicle.activeSelf);
    }

    [Fact]
    public void Job04_SelectCarAndMode_SaveTheChoiceAndDecideSelectability()
    {
        // Ownership is written straight into PlayerPrefs so the bus and helicopter can be browsed
        // without buying them.
        PlayerPrefs.SetInt("OwnedCarIndex2", 1);
        PlayerPrefs.SetInt("OwnedCarIndex3", 1);
        Do(Main + "positiveCarIndex", Main + "positiveCarIndex");
        Assert.True(Menu.selectButton.activeSelf);      // the bus on the highway
        // SpawnCar after SelectMode is what re-evaluates whether the shown vehicle may be selected
        // in the new mode.
        Do(Main + "SelectMode 2", Main + "SpawnCar");
        Assert.Equal(2, PlayerPrefs.GetInt("ModeIndex"));
        Assert.True(Menu.cantSelectThisVehicle.activeSelf);      // not in the arena
        Assert.False(Menu.selectButton.activeSelf);
        Do(Main + "positiveCarIndex", Main + "SelectMode 1", Main + "SpawnCar");
        Assert.True(Menu.cantSelectThisVehicle.activeSelf);      // the helicopter not on the highway
        // Back in mode 0 the helicopter becomes selectable, and SelectCar stores its index 3.
        Do(Main + "SelectMode 0", Main + "SpawnCar", Main + "SelectCar");
        Assert.True(Menu.selectButton.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedVehicleIndex"));
        Assert.Equal(0, PlayerPrefs.GetInt("ModeIndex"));
    }

    [Fact]
    public void Job05_CoinsText_FollowsPlayerCoins()
    {
        // The two rewards together give 1500, both reflected in the label.
        Do(Main + "EarnVirtualItem true", Main + "EarnVirtualItem false");
        Assert.Equal("1500", Menu.coinsText.text);
        // Writing PlayerPrefs directly and waiting one short frame proves the label reads the
        // saved coins each frame rather than only after a click.
        PlayerPrefs.SetInt("PlayerCoins", 42);
        Do("wait 0.02");
        Assert.Equal("42", Menu.coinsText.text);
    }

    [Fact]
    public void Job06_Sound_FlipsTheInvertedFlagAndEachMenuRestoresIt()
    {
        // The stored flag is inverted: 1 means muted, so the next Boot must set the listener
        // volume to 0.
        Do(Main + "EnableSound");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerVolume"));
        // Rebooting Home checks that the main menu restores the saved setting; the level load then
        // checks the gameplay HUD does too.
        Game.Boot();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundOff", Menu.soundSprite.sprite.name);
        Play("FreeRoam");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundOff", Hud.soundSprite.sprite.name);
        Do(Gameplay + "EnableSound");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("SoundOn", Hud.soundSprite.sprite.name);
    }

    [Fact]
    public void Job07_Graphics_LightsExactlyOneQualityIconAndTogglesLensFlares()
    {
        string[] icons = { "GraphicsLow", "GraphicsMedium", "GraphicsHigh" };
        string[] buttons = { "LowGraphics", "MedGraphics", "HighGraphics" };
        // Button i must set quality level i and leave exactly one icon whose sprite name ends in
        // "On".
        for (int i = 0; i < 3; i++)
        {
            Do(Main + buttons[i]);
            Assert.Equal(i, QualitySettings.GetQualityLevel());
            Assert.Equal(new[] { icons[i] }, icons.Where(icon => Named(icon).GetComponent<UnityEngine.UI.Image>().sprite.name.EndsWith("On")));
        }
        // Lens flares start enabled, so the first Check turns them off and stores 0; the second
        // turns them back on.
        Do("click OBDAVIO_GraphicsLensFlares.Check");
        Assert.Equal(0, PlayerPrefs.GetInt("LensFlares"));
        Assert.Equal("LensFlaresOff", Named("LensFlares").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Do("click OBDAVIO_GraphicsLensFlares.Check");
        Assert.Equal("LensFlaresOn", Named("LensFlares").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void Job08_Menus_ToggleFlagsAndShowOneMenu()
    {
        // The options and graphics menus exclude each other; opening one clears the other's flag.
        Do(Main + "OptionsMenu");
        Assert.True(Menu.optionsMenuOn);
        Do(Main + "GraphicsMenu");
        Assert.True(Menu.graphicsMenuOn);
        Assert.False(Menu.optionsMenuOn);
        Do(Main + "OptionsMenu", Main + "ShowroomMenu");
        Assert.False(Menu.graphicsMenuOn);
        Assert.True(Menu.showroomMenuOn);
        // EnableMenu shows the named menu and hides the other menus, such as vehicle selection and
        // loading.
        Do(Main + "EnableMenu GetCoinsMenu");
        Assert.True(Shows("GetCoinsMenu"));
        Assert.False(Shows("SelectVehicleMenu"));
        Assert.False(Shows("LoadingMenu"));
    }

    [Fact]
    public void Job09_EnvironmentModes_TwoOwnedByDefaultAndPurchaseUnlocks()
    {
        var modes = Find<OBDAVIO_LevelHandler>().modes;
        // Modes 0 and 1 start usable, with a live collider and no price label; mode 2 starts
        // locked.
        Assert.Equal(new[] { true, true, false }, modes.Select(m => m.GetComponent<BoxCollider>().enabled));
        Assert.Equal(new[] { false, false, true }, modes.Select(m => m.transform.FindChild("Price Label").gameObject.activeSelf));
        Do("click OBDAVIO_LevelHandler.Purchase 2");
        Assert.True(modes[2].GetComponent<BoxCollider>().enabled);
        Assert.False(modes[2].transform.FindChild("Price Label").gameObject.activeSelf);
    }

    [Fact]
    public void Job10_ChosenEnvironment_ShowsInTheLevel()
    {
        Do(Main + "SelectScene snow_mode");
        // Called directly so the loading menu can be checked before the level has finished
        // loading.
        Menu.Ads_Show_Call_Load_Level("Highway");
        Assert.True(Shows("LoadingMenu"));
        Do("wait 0.02");
        Assert.Equal("Highway", SceneManager.GetActiveScene().name);
        // Only the chosen snow environment is active, with its own skybox and a directional light
        // without shadows.
        Assert.True(Shows("SnowEnvironment"));
        Assert.False(Shows("GreenEnvironment"));
        Assert.False(Shows("CityEnvironment"));
        Assert.Equal("SnowSky", RenderSettings.skybox.name);
        Assert.Equal(LightShadows.None, Handler.directional_light.shadows);
    }

    [Fact]
    public void Job11_Spawn_PlacesTheSelectedVehicleAndCountsThePlay()
    {
        // Index 1 is the police car, so the level must spawn that vehicle rather than the default.
        PlayerPrefs.SetInt("SelectedVehicleIndex", 1);
        Play("FreeRoam");
        Assert.Equal("PoliceCar(Clone)", Player.name);
        Assert.Equal(Handler.spawnPoint.position.z, Player.transform.position.z);
        Assert.True(Player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(Player.GetComponent<RCC_CarControllerV3>().lightsOn);
        // The chase camera sits 2 m above and 6 m behind the spawned vehicle.
        Assert.Equal(0f, Vector3.Distance(Player.transform.position + new Vector3(0f, 2f, -6f), Find<RCC_Camera>().transform.position), 3);
        Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));
        Do(Gameplay + "MainMenu");
        Play("Arena");
        // The arena is a night level, so the vehicle's lights come on at spawn.
        Assert.True(Player.GetComponent<RCC_CarControllerV3>().lightsOn);      // night
        Assert.Equal(1, PlayerPrefs.GetInt("TotalArenaPlays"));
        // TotalPlays counts plays across modes: one free roam plus one arena gives 2.
        Assert.Equal(2, PlayerPrefs.GetInt("TotalPlays"));
    }

    [Fact]
    public void Job12_FreeRoam_PicksUpCoinsAndBatteryAndPaysOverSpeedWhenSlowing()
    {
        Play("FreeRoam");
        // Two seconds at 100 km/h along the spawn line pass pick-ups worth 675 coins and the
        // battery, which hides once taken.
        Do("drive 100", "wait 2");
        Assert.Equal(100f, Player.speed, 1);
        Assert.Equal(675, Player.totalCoins);
        Assert.False(Shows("Battery"));
        int overSpeedCoins = Player.overSpeedCoins;
        Assert.True(overSpeedCoins > 0);
        // Over-speed coins build up while fast and are paid into the total only on slowing to a
        // stop, then reset to 0.
        Do("drive 0", "wait 0.1");
        Assert.Equal(675 + overSpeedCoins, Player.totalCoins);
        Assert.Equal(0, Player.overSpeedCoins);
    }

    [Fact]
    public void Job13_Highway_PoolsAheadRewardsNearMissesAndEndsOnACrash()
    {
        // With the continue video off, the crash below ends the game at once instead of offering a
        // continue.
        Play("Highway", adsForContinue: false);
        Do("drive 100", "wait 4");
        float z = Player.transform.position.z;
        Assert.True(Player.nearMisses > 0);
        // Roads and traffic are recycled: the first road piece has moved ahead beyond 300 m, and
        // no traffic car stays more than 30 m behind.
        Assert.True(Named("Road0").transform.position.z > 300f);
        Assert.All(Find<OBDAVIO_TrafficPooling>().trafficCars, car => Assert.True(car.transform.position.z > z - 30f));
        Assert.All(Find<OBDAVIO_CoinsPooling>().coins, coin => Assert.True(coin.activeSelf && coin.transform.position.z > z - 10f));
        // A still car placed 8 m ahead in the lane makes the player crash into it at 100 km/h.
        TrafficAhead();
        Do("wait 1");
        Assert.False(Handler.gameStarted);
        Assert.False(Player.GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    [Fact]
    public void Job14_Arena_HudShowsEnemiesDiedOfTotal()
    {
        Play("Arena");
        // The arena handler receives the spawned player vehicle as its own.
        Assert.Same(Player.gameObject, Find<OBDAVIO_ArenaHandler>().playerVehicle);
        Do("wait 0.1");
        Assert.Equal("0/3", Hud.enemiesLeftLabel.text);
        // A deactivated enemy counts as died, moving the label from 0/3 to 1/3.
        Named("AICar2").SetActive(false);
        Do("wait 0.1");
        Assert.Equal("1/3", Hud.enemiesLeftLabel.text);
    }

    [Fact]
    public void Job15_Hud_FollowsThePlayer()
    {
        Play("FreeRoam");
        Do("drive 100", "wait 1");
        // The energy bar shows energy as a fraction of 100, while the nitro bar stays full.
        Assert.Equal(Player.totalEnergy / 100f, Hud.totalEnergyBar.value, 2);
        Assert.Equal(1f, Hud.nosBar.value);
        // The over-speed text may trail the live count by one frame, hence the range of one coin.
        Assert.InRange(int.Parse(Hud.overSpeedBarText.text), Player.overSpeedCoins - 1, Player.overSpeedCoins);
        Do("drive 0", "wait 0.2");
        Assert.Equal(Player.totalCoins.ToString(), Hud.totalPointsLabel.text);
    }

    [Fact]
    public void Job16_GameOver_ShowsThePanelPausesAndSavesTheCoins()
    {
        Play("FreeRoam", adsForContinue: false);
        // Five seconds at 100 km/h reach the box that ends the game as a win.
        Do("drive 100", "wait 5");      // the magic box
        Assert.False(Handler.gameStarted);
        Assert.False(Shows("Mirror"));
        // The end shows in steps: the mirror after 1.5 s, the game over canvas 2.5 s later.
        Do("wait 1.5");
        Assert.True(Shows("Mirror"));
        Assert.False(Shows("GameOverCanvas"));
        Do("wait 2.5");
        Assert.Equal("You Win", Text("GameOverTitle"));
        Assert.Equal(Player.totalCoins.ToString(), Text("GameOverCoins"));
        Assert.False(Shows("GameplayCanvas"));
        // A time scale of 0 pauses the game behind the panel; the rate-us dialogue shows on this
        // first game over.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shows("RateUsDialogue"));
        int coins = Player.totalCoins;
        // Leaving for the main menu is what saves the run's coins to PlayerPrefs.
        Do(Gameplay + "MainMenu");
        Assert.Equal(coins, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void Job17_Continue_AfterTheRewardedVideoRefillsEnergyAndGivesControlsBack()
    {
        Play("FreeRoam");
        // With 40 energy, driving backwards into the dead zone ends the run, and with the flag set
        // the rewarded video continues it.
        Player.totalEnergy = 40f;
        Do("drive -50", "wait 3");      // through the dead zone
        Assert.True(Handler.gameStarted);
        Assert.True(Player.GetComponent<RCC_CarControllerV3>().canControl);
        // The continue refills energy towards 100; it drains slightly again while driving on.
        Assert.InRange(Player.totalEnergy, 90f, 100f);
        Do("wait 6");
        Assert.False(Shows("Mirror"));
        Assert.False(Shows("GameOverCanvas"));
    }

    [Fact]
    public void Job18_OutOfBattery_EndsTheGame()
    {
        Play("FreeRoam", adsForContinue: false);
        // At 30 km/h energy drains 1.2 per second of waiting, so 0.5 is gone within the wait and
        // is clamped at 0.
        Player.totalEnergy = 0.5f;
        Do("drive 30", "wait 1");
        Assert.Equal(0f, Player.totalEnergy);
        Assert.False(Handler.gameStarted);
        Do("wait 5");
        Assert.Equal("Out Of Battery", Text("GameOverTitle"));
        Assert.False(Player.GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    [Fact]
    public void Job19_GameplayMenu_PausesResumesResetsRestartsAndLeaves()
    {
        Play("FreeRoam");
        // Opening options pauses both game time and audio; closing them restores a time scale of
        // 1.2, not 1.
        Do(Gameplay + "OptionsMenu");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shows("OptionsMenu"));
        Assert.True(AudioListener.pause);
        Do(Gameplay + "OptionsMenu");
        Assert.Equal(1.2f, Time.timeScale);
        Assert.False(Shows("OptionsMenu"));
        Do(Gameplay + "PauseMenu");
        Assert.Equal(0f, Time.timeScale);
        // ResetCar puts the car back at the spawn point with no velocity.
        Do(Gameplay + "Resume", "drive 50", "wait 1", Gameplay + "ResetCar");
        Assert.Equal(Handler.spawnPoint.position, Player.transform.position);
        Assert.Equal(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);
        Do(Gameplay + "RestartScene");
        // RestartScene counts as a new free roam play, giving 2.
        Assert.Equal(2, PlayerPrefs.GetInt("FreeRoamPlays"));
        Do(Gameplay + "MainMenu");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job20_ShowroomLights_DriftToANewRandomColourEvery3Seconds()
    {
        var material = Find<OBDAVIO_LightsShowroom>().illuminMaterial;
        Do("wait 2.9");
        // Just before each 3 s switch the material is grey, with equal channels, as it fades
        // towards black; just after, it has a colour.
        Assert.True(material.color.r == material.color.g && material.color.g == material.color.b);      // towards black
        Do("wait 0.5");
        Assert.False(material.color.r == material.color.g && material.color.g == material.color.b);
        Assert.NotEqual(Color.white, Named("ShowroomLight1").GetComponent<Light>().color);
    }

    [Fact]
    public void Job21_Siren_CyclesTheFlashLights()
    {
        Play("Highway");
        var seen = new List<(float red, float blue)>();
        // 180 steps of about 1/60 s cover three seconds, enough for both lights to pass their peak
        // and their low.
        for (int i = 0; i < 180; i++)
        {
            Do("wait 0.0167");
            seen.Add((Named("RedLight").GetComponent<Light>().intensity, Named("BlueLight").GetComponent<Light>().intensity));
        }
        Assert.InRange(seen.Max(s => s.red), 2f, 3f);
        Assert.InRange(seen.Min(s => s.red), 0f, 0.5f);
        Assert.InRange(seen.Max(s => s.blue), 2f, 3f);
        Assert.InRange(seen.Min(s => s.blue), 0f, 0.5f);
    }

    [Fact]
    public void Job22_OrbitCamera_CirclesItsTarget()
    {
        var orbit = Find<OBDAVIO_OrbitCamera>();
        Do("wait 0.5");
        Vector3 before = orbit.transform.position;
        Do("wait 0.5");
        // The orbit camera keeps 10 m from its target while its position moves.
        Assert.Equal(10f, Vector3.Distance(orbit.transform.position, orbit.target.position), 3);
        Assert.NotEqual(before, orbit.transform.position);
    }

    [Fact]
    public void Job23_ProjectorRotation_PointsDownAndFollowsTheYaw()
    {
        Play("FreeRoam");
        // Turning the vehicle to a yaw of 90 checks that the shadow projector follows the yaw
        // while still pointing straight down.
        Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Do("wait 0.05");
        Transform shadow = Player.transform.FindChild("Shadow");
        Assert.Equal(-1f, shadow.forward.y, 3);
        Assert.Equal(90f, shadow.eulerAngles.y, 1);
    }
}
