using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Handling the gameplay menu
/// </summary>
public class OBDAVIO_MenuHandlerGameplay : MonoBehaviour
{

    /// <summary>
    /// Cached by the lazy getter; stays null when no menu handler is in the scene.
    /// </summary>
    private static OBDAVIO_MenuHandlerGameplay _Instance;
    internal OBDAVIO_PlayerHandler playerHandler;
    public Slider totalEnergyBar;
    public Text totalPointsLabel;
    public Slider nosBar;
    public Text enemiesLeftLabel;
    public Animator overSpeedBarAnimator;
    public Text overSpeedBarText;

    public GameObject gameplayCanvas, gameoverCanvas;
    public GameObject optionsMenu;

    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    private RCC_CarControllerV3 playerCar;

    public bool optionsMenuOn;

    public bool soundsOn;

    // Singleton
    public static OBDAVIO_MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_MenuHandlerGameplay>();
            }

            return _Instance;
        }
    }

    // Start
    void Start()
    {
        // Player options
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            // Default
            AudioListener.volume = 1f;
            // The stored value is inverted: PlayerVolume 0 means sound on, and 1 means muted.
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 1f;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
            else
            {
                AudioListener.volume = 0f;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }

        // Clears any pause left over from the game over or pause menu when the scene reloads.
        AudioListener.pause = false;

        // OnEnable runs before Start and also starts this loop, so Start launches a second copy
        // running alongside the first.
        StartCoroutine("LateDisplay");
    }

    // Gameplay handler events
    void OnEnable()
    {
        // The handlers must be subscribed before the gameplay handler's Start spawns the player,
        // or OnPlayerSpawned fires with no listener.
        OBDAVIO_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
        OBDAVIO_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;

        // Stops any earlier loop so that re-enabling the object does not stack display coroutines.
        StopAllCoroutines();
        StartCoroutine("LateDisplay");
    }

    // When player spawned main car
    void GameplayHandler_OnPlayerSpawned(OBDAVIO_PlayerHandler player)
    {
        // set the player handler
        playerHandler = player;

        // if player car is RCC
        if (player.GetComponent<RCC_CarControllerV3>())
            playerCar = player.GetComponent<RCC_CarControllerV3>();

        // if player car is heli
        if (player.GetComponent<ChopperController>())
        {
            if (tiltInfo) tiltInfo.SetActive(true);

            // GameObject.Find only returns active objects, so this runs at most once per spawn.
            if (GameObject.Find("platform02"))
            {
                GameObject.Find("platform02").SetActive(false);
            }
        }
    }

    // Player died event
    void GameplayHandler_OnPlayerDied()
    {
        // disable gameplay canvas and enable game over canvas
        gameplayCanvas.SetActive(false);
        // Invoked from DelayedGameOver after the delay, while timeScale is still normal.
        gameoverCanvas.SetActive(true);
    }

    // Late display for better quality
    IEnumerator LateDisplay()
    {
        while (true)
        {
            // Refreshes about 25 times per scaled second, so the display freezes while timeScale
            // is 0.
            yield return new WaitForSeconds(.04f);

            // if player handler is not null
            if (playerHandler)
            {
                // energy bar => playerhandler's totalenergy
                totalEnergyBar.value = playerHandler.totalEnergy / 100;

                // nos bar => player car's nos value
                if (playerCar)
                    nosBar.value = playerCar.NoS / 100;
                else
                    nosBar.value = 0;

                // total points => playerHandler's totalcoins
                totalPointsLabel.text = playerHandler.totalCoins.ToString();

                // enemies left => arena handler, how many enemies left
                if (OBDAVIO_ArenaHandler.Instance)
                    enemiesLeftLabel.text = OBDAVIO_ArenaHandler.Instance.diedAICars.ToString() + "/" + OBDAVIO_ArenaHandler.Instance.aiCars.Length.ToString();


                // if player speed is greater than minimumspeedforoverspeed
                if (playerHandler.speed >= OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed)
                {
                    // over speed points => playerhandler's totalcoins
                    overSpeedBarAnimator.SetBool("BarEnabled", true);
                    // The bar stays hidden below the minimum over-speed threshold.
                    overSpeedBarText.text = playerHandler.overSpeedCoins.ToString();
                }
                else
                {
                    overSpeedBarAnimator.SetBool("BarEnabled", false);
                }
            }
        }
    }

    // Enable / Disable menu
    public void EnableMenu(GameObject activeMenu)
    {
        if (activeMenu == null)
        {
            // Passing null closes the options menu without opening anything else.
            optionsMenu.SetActive(false);
            return;
        }

        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public GameObject tiltInfo;

    // Enable / Disable Options menu
    public void OptionsMenu()
    {
        // if options menu is not active
        if (!optionsMenuOn)
        {
            // show options menu
            EnableMenu(optionsMenu);

            // pause the game
            Time.timeScale = 0;

            // optins menu on
            optionsMenuOn = true;

            // pause audio
            AudioListener.pause = true;
        }
        else
        {
            // enable null so it will disable all menus
            EnableMenu(null);

            // game tiemscale
            Time.timeScale = OBDAVIO_Properties.Instance.timeScale;

            // disable the menu
            optionsMenu.SetActive(false);

            // option menu off
            optionsMenuOn = false;

            // resume audio
            AudioListener.pause = false;
        }

    }

    public Ads_Manager ads_manager;

    // Enable / Disable Pause menu
    public void PauseMenu()
    {
        // Pausing here does not set optionsMenuOn, so OptionsMenu and this method keep their own
        // state.
        Time.timeScale = 0;
        AudioListener.pause = true;


        if (ads_manager)
        {
            ads_manager.Level_End_Ads();
        }

    }


    public void Resume()
    {
        // Resumes at the configured time scale rather than 1.
        Time.timeScale = OBDAVIO_Properties.Instance.timeScale;
        AudioListener.pause = false;
    }


    // Enable sound
    public void EnableSound()
    {
        // Flips the inverted flag: 0, meaning on, becomes 1 and mutes; anything else becomes 0 and
        // unmutes.
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }

    // Reset the car
    public void ResetCar()
    {
        // Looks up the car with FindObjectOfType on each line, so the first handler found in the
        // scene is the one moved.
        FindObjectOfType<OBDAVIO_PlayerHandler>().transform.position = OBDAVIO_GameplayHandler.Instance.spawnPoint.transform.position;
        FindObjectOfType<OBDAVIO_PlayerHandler>().transform.rotation = OBDAVIO_GameplayHandler.Instance.spawnPoint.transform.rotation;
        // Clearing both velocities stops the reset car from keeping its old momentum.
        FindObjectOfType<OBDAVIO_PlayerHandler>().GetComponent<Rigidbody>().velocity = Vector3.zero;
        FindObjectOfType<OBDAVIO_PlayerHandler>().GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Restart the level
    /// </summary>
    public void RestartScene()
    {
        // Reloading the scene leaves Time.timeScale as it was; the gameplay handler's Awake sets
        // it again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Get out from level
    /// </summary>
    public void MainMenu()
    {
        SceneManager.LoadScene("Home");
    }

    /// <summary>
    /// Unsubscribing matters because the events are static and would otherwise keep this destroyed
    /// object subscribed across scene loads.
    /// </summary>
    void OnDisable()
    {
        OBDAVIO_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
        OBDAVIO_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
    }

    public void Like_It()
    {
        PlayerPrefs.SetInt("rate_us", 1);
        // Saved straight away so the rating choice persists even if the app is closed right after.
        PlayerPrefs.Save();

        if (ads_manager)
        {
            ads_manager.Rate_US_Like();
        }
    }
}
