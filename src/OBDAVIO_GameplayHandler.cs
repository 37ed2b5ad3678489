using UnityEngine;
using System.Collections;

// Handling the gameplay 
public class OBDAVIO_GameplayHandler : MonoBehaviour {

    /// <summary>
    /// Cached by the Instance getter; stays null until the first lookup finds a handler in the
    /// scene.
    /// </summary>
    private static OBDAVIO_GameplayHandler _Instance;
    internal OBDAVIO_PlayerHandler playerHandler;
    public GameType _gameType = GameType.freeRoamMode;
    public DayType _dayType = DayType.day;
    public Transform spawnPoint;

    // Gameplay event declaration
    public delegate void onPlayerSpawned(OBDAVIO_PlayerHandler player);
    public static event onPlayerSpawned OnPlayerSpawned;

    public delegate void onPlayerDied();
    public static event onPlayerDied OnPlayerDied;

    // Singleton
    public static OBDAVIO_GameplayHandler Instance
    {
        get
        {
            // Lazy lookup: if no handler exists in the scene this returns null and callers must
            // cope.
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_GameplayHandler>();
            }

            return _Instance;
        }
    }

    internal GameObject[] playerCars;
    internal RCC_Camera vehicleCamera;

    public enum DayType
    {
        day,
        night
    }

    public enum GameType
    {
        freeRoamMode,
        highwayMode,
        arenaMode
    }

    internal bool gameStarted;

    public GameObject mirror;

    private GameOverState gameOverState;

    public GameObject[] Green_env;
    public GameObject[] Snow_env;
    public GameObject[] City_env;

    public Material SnowSky;
    public Material GreenSky;

    public Light directional_light;
    /// <summary>
    /// Runs before Start, so the environment and skybox are set before the player car is spawned.
    /// </summary>
    void Awake()
    {
        // Setting the game time scale
        Time.timeScale = OBDAVIO_Properties.Instance.timeScale;

        // Referencing to the camera
        vehicleCamera = FindObjectOfType<RCC_Camera>();

        // Default mode
        switch (PlayerPrefs.GetString("SceneIndex"))
        {
            // The mode string comes from PlayerPrefs; any other value, including a missing key,
            // matches no case and leaves every environment group as placed in the scene.
            case "Green_mode":
                {

                    foreach (var item in Snow_env)
                    {
                        item.SetActive(false);
                    }
                    foreach (var item in City_env)
                    {
                        item.SetActive(false);
                    }
                    foreach (var item in Green_env)
                    {
                        item.SetActive(true);
                    }
                    
                    RenderSettings.skybox = GreenSky;
                    break;
                }
            // City mode keeps the scene's current skybox, ambient colour and shadows.
            case "city_mode":
                {
                    foreach (var item in Snow_env)
                    {
                        item.SetActive(false);
                    }
                    foreach (var item in City_env)
                    {
                        item.SetActive(true);
                    }
                    foreach (var item in Green_env)
                    {
                        item.SetActive(false);
                    }
                    break;

                }
            case "snow_mode":
                {
                    foreach (var item in Snow_env)
                    {
                        item.SetActive(true);
                    }
                    foreach (var item in City_env)
                    {
                        item.SetActive(false);
                    }
                    foreach (var item in Green_env)
                    {
                        item.SetActive(false);
                    }

                    // Snow mode also tints the ambient light and turns off shadows on the
                    // directional light, which the other two modes leave untouched.
                    RenderSettings.ambientSkyColor = new Color(0.6528f, 0.765f, 0.845f);
                    RenderSettings.skybox = SnowSky;
                    directional_light.shadows = LightShadows.None;
                    break;
                }
        }
      
    }

    // Start
    void Start()
    {
        // A missing "SelectedVehicleIndex" key reads as 0, so the first vehicle in the list is
        // spawned.
        SpawnPlayer(PlayerPrefs.GetInt("SelectedVehicleIndex"));
        if (ads_manager)
        {
           
            ads_manager.Hide_Banner();
        }
    }

    /// <summary>
    /// Spawn the player vehicle
    /// </summary>
    /// <param name="carIndex"></param>
    void SpawnPlayer(int carIndex)
    {
        // -- Spawn the player

        // master car
        GameObject playerVehicle = Instantiate(OBDAVIO_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);
        // enable player controller
        playerVehicle.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);

        // enable only is day is night
        if (this._dayType == DayType.night)
            playerVehicle.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver);

        // send the OnPlayerSpawned event
        OnPlayerSpawned(playerVehicle.GetComponent<OBDAVIO_PlayerHandler>());
        // Must be set before GameOver runs, since DelayedGameOver and ContinueToGame read
        // playerHandler.
        playerHandler = playerVehicle.GetComponent<OBDAVIO_PlayerHandler>();

        // based on the game type
        switch (_gameType)
        {
            // free roam mode
            case GameType.freeRoamMode:

                // set the camera target
                vehicleCamera.SetPlayerCar(playerVehicle.gameObject);

                // handling how many times player played free roam mode
                var freeRoamPlayCount = PlayerPrefs.GetInt("FreeRoamPlays");
                // Read, increment and write back; for example a stored 4 becomes 5.
                freeRoamPlayCount += 1;
                PlayerPrefs.SetInt("FreeRoamPlays", freeRoamPlayCount);

                // set game started true
                gameStarted = true;
                // Each mode counts its own plays, and the shared TotalPlays counter is raised
                // after the switch.
                break;

            // highway mode
            case GameType.highwayMode:

                // set the road obj references
                OBDAVIO_RoadPooling.Instance.reference = playerVehicle.transform;
                // set the traffic refarenece
                OBDAVIO_TrafficPooling.Instance.playerVehicle = playerVehicle.transform;
                // set the coins reference
                OBDAVIO_CoinsPooling.Instance.playerVehicle = playerVehicle.transform;

                // add few force to player car to be able to drive it easily at the begining
                playerVehicle.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 100f, ForceMode.Impulse);

                // changing the car steer angles at high speed for highway and wayfy traffic
                playerVehicle.GetComponent<RCC_CarControllerV3>().highspeedsteerAngle = 15f;

                // set the camera target
                vehicleCamera.SetPlayerCar(playerVehicle.gameObject);
                // set the vehicle camera for highway and traffic moving game
                vehicleCamera.distance = 6.5f;
                // Distance and height are set after SetPlayerCar, so these highway values are the
                // ones that remain.
                vehicleCamera.height = 7.5f;

                // handling how many times player played highway mode
                var highwayPlayCount = PlayerPrefs.GetInt("TotalHighwayPlays");
                highwayPlayCount += 1;
                PlayerPrefs.SetInt("TotalHighwayPlays", highwayPlayCount);
                
                // intro is ended and game is started
                gameStarted = true;
                break;

            // arena mode
            case GameType.arenaMode:

                // Arena mode assumes an arena handler exists in the scene; FindObjectOfType
                // returns null when there is none.
                OBDAVIO_ArenaHandler arenaHandler = FindObjectOfType<OBDAVIO_ArenaHandler>();
                arenaHandler.playerVehicle = playerVehicle.gameObject;

                // handling how many times player played arena mode
                var arenaPlayCount = PlayerPrefs.GetInt("TotalArenaPlays");
                arenaPlayCount += 1;
                PlayerPrefs.SetInt("TotalArenaPlays", arenaPlayCount);

                // gamehas started
                gameStarted = true;
                break;
        }

        // handling how many times player played this game
        var totalPlayCount = PlayerPrefs.GetInt("TotalPlays");
        // Raised once per spawn whatever the game type.
        totalPlayCount += 1;
        PlayerPrefs.SetInt("TotalPlays", totalPlayCount);
    }

    // Update
    void Update()
    {
        // Counts up from 60, so the first game over can offer the ad without waiting;
        // ContinueToGame resets it to 0.
        cooldownTimeForVideoAd += Time.deltaTime;
    }

    // Handling game over issues
    public void GameOver(GameOverState state)
    {
        // game has ended
        gameStarted = false;

        // delayed game over coroutine
        StartCoroutine("DelayedGameOver", state);
    }

    // Delayed game over implementation
    private float cooldownTimeForVideoAd = 60f; // Cooldown time in seconds
    /// <summary>
    /// Timeline: 6 s with the rewarded ad or 2 s without, then 3 s more before OnPlayerDied and the
    /// panel. That is 9 s or 5 s in total, measured in scaled time.
    /// </summary>
    private IEnumerator DelayedGameOver(GameOverState state)
    {
        // wait 6 seconds to show unity ad, otherwise it directly shows game over


        if (OBDAVIO_Properties.Instance.useUnityAdsForContinueTheGame && cooldownTimeForVideoAd >= OBDAVIO_Properties.Instance.coolDownTimeForSecondAd && FindObjectOfType<OBDAVIO_UAdsWatchVideoToContinue>() && UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            // The ad path is taken only when the feature flag is on, the cooldown has passed, a
            // continue component exists and the "rewardedVideo" placement is ready.
            FindObjectOfType<OBDAVIO_UAdsWatchVideoToContinue>().ShowContent();
            yield return new WaitForSeconds(6);
        }
        else
            yield return new WaitForSeconds(2);

        // turns on mirror
        mirror.SetActive(true);

        // waiting for 5 seconds to show up the game over panel... Also need to wait for optimisation after the player is dead or attacked to show up the game over panel.
        yield return new WaitForSeconds(3);

        // send the OnPlayerDied event
        OnPlayerDied();

        // based on the game over state
        switch (state)
        {
            // out of battery
            case GameOverState.OutOfBattery:
                // playerHandler is only set by SpawnPlayer; this branch also shuts the engine off.
                OBDAVIO_GameOverPanel.Instance.Show("Out Of Battery", playerHandler.totalCoins);
                playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
                break;

            // attacked
            case GameOverState.GameOver:
                OBDAVIO_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);
                break;

            // you win
            case GameOverState.Win:
                OBDAVIO_GameOverPanel.Instance.Show("You Win", playerHandler.totalCoins);
                break;
        }

        // pause the game
        Time.timeScale = 0;
        // Time.timeScale is 0 from here, so any later WaitForSeconds would never finish until the
        // scale is restored.
        AudioListener.pause = true;

        // Once "rate_us" is 1 the prompt never shows again.
        if (PlayerPrefs.GetInt("rate_us") != 1)
        {
            // The counter cycles 1, 2, 3 and then resets to 0 on the next game over. The dialogue
            // shows on counts 1 and 3, so twice in every four game overs.
            if (PlayerPrefs.GetInt("rate_us_check") < 3)
            {
                PlayerPrefs.SetInt("rate_us_check", PlayerPrefs.GetInt("rate_us_check") + 1);

                switch (PlayerPrefs.GetInt("rate_us_check"))
                {
                    case 1:
                    case 3:
                        {
                            Rate_US_Dialogue.SetActive(true);
                            break;
                        }
                }

                Debug.Log("rate---" + PlayerPrefs.GetInt("rate_us_check"));
            }

            else
            {
                PlayerPrefs.SetInt("rate_us_check", 0);
                Debug.Log("rate-0--" + PlayerPrefs.GetInt("rate_us_check"));

            }
        }


        // The end-of-level ad call runs on every game over, after the rating logic.
        if (ads_manager)
        {

            ads_manager.Level_End_Ads();
        }


    }

    // Hide game over panel and start again
    public void ContinueToGame()
    {
        // The name-based stop matches the name-based StartCoroutine used in GameOver.
        StopCoroutine("DelayedGameOver");
        FindObjectOfType<OBDAVIO_PlayerHandler>().totalEnergy = 100;
        FindObjectOfType<OBDAVIO_PlayerHandler>().SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
        playerHandler.gameObject.SendMessage("EnableEngine", SendMessageOptions.DontRequireReceiver);
        // Zeroing the timer means another ad continue is offered only after
        // coolDownTimeForSecondAd seconds.
        cooldownTimeForVideoAd = 0;
        gameStarted = true;
    }


    public enum GameOverState
    {
        OutOfBattery,
        GameOver,
        Win
    }

    public GameObject Rate_US_Dialogue;
    public Ads_Manager ads_manager;
}
