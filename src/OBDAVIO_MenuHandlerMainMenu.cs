using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Main menu controller: spawns every player vehicle once as a showroom model, shows the current
/// one, and handles buying, mode choice, sound and graphics settings.
/// </summary>
public class OBDAVIO_MenuHandlerMainMenu : MonoBehaviour {

    private static OBDAVIO_MenuHandlerMainMenu _Instance;

    /// <summary>
    /// Lazily looks up the first instance in the scene, so this returns null when no menu object is
    /// loaded.
    /// </summary>
    public static OBDAVIO_MenuHandlerMainMenu Instance { get { if (_Instance == null) _Instance = FindObjectOfType<OBDAVIO_MenuHandlerMainMenu>(); return _Instance; } }

    //The game type.
    public enum GameType { freeRoamMode, highwayMode, arenaMode }
    private GameType _gameType;

    [Header("UI Texts")]
    public Text coinsText;
    public Text priceText;

    [Header("UI Menus")]
    public GameObject selectVehicleMenu;
    public GameObject getCoinsMenu; 
    public GameObject loadingMenu;

    [Header("UI Buttons")]
    public GameObject selectButton;
    public GameObject cantSelectThisVehicle;
    public GameObject buyThisVehicle;

    [Header("UI Bools")]
    public bool optionsMenuOn;

    public bool graphicsMenuOn;
    public bool showroomMenuOn;
    public bool soundsOn;

    [Header("UI Sprites")]
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    public GameObject showroomCamera;
    public Transform spawnTransform; //This transform for spawning selection cars.
    public GameObject Garage_cam;

    internal int vehicleIndex;
    /// <summary>
    /// Read from PlayerPrefs on every access, so coins spent or added elsewhere show up right away;
    /// it is 0 when the key is missing.
    /// </summary>
    public int playerCoins { get { return PlayerPrefs.GetInt("PlayerCoins"); } }
    private bool rotate_;

    public GameObject[] cars;
    public Ads_Manager ads_show;

    private List<GameObject> spawnedPlayerVehicles = new List<GameObject>();       //This array for storing spawned selection cars.

    void Start() {

        Time.timeScale = 1;

        if (ads_show)
        {
            ads_show.Pre_load_Admob_Inter();
            ads_show.Hide_Banner();
        }

        // Every vehicle is instantiated up front and only toggled active later, so list index i
        // always matches OBDAVIO_PlayerVehicles vehicles[i].
        for (int i = 0; i < OBDAVIO_PlayerVehicles.Instance.vehicles.Length; i++)
        {
            GameObject spawnedVehicle = Instantiate(OBDAVIO_PlayerVehicles.Instance.vehicles[i].vehicle.gameObject, spawnTransform.position, spawnTransform.rotation);       //Instantiating all of the vehicles in the menu.
            // Showroom copies must not drive; DontRequireReceiver keeps vehicles without the
            // handler from logging an error.
            spawnedVehicle.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            spawnedVehicle.SetActive(false);
            spawnedPlayerVehicles.Add(spawnedVehicle);      //Adding the spawned vehicle to an array.

        }

        if (!PlayerPrefs.HasKey("PlayerCoins"))        //Checking is there any save about the coin.
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }

        if (!PlayerPrefs.HasKey("PlayerVolume"))      //Checking is there any save about the volume preferences.
        {
            // A stored 0 means sound on and 1 means sound off, the opposite of what the name
            // suggests.
            PlayerPrefs.SetInt("PlayerVolume", 0);
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 1;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
            else
            {
                AudioListener.volume = 0;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }



        // Must run before SpawnCar so the arena and highway selectability checks see the right
        // game type; mode 1 is highway.
        SelectMode(1);    //Selecting default mode.


        //Spawn selection car.
        SpawnCar();

    }

    IEnumerator Start_Delay()
    {
        yield return new WaitForSeconds(0.1f);

    }

    void Update() {
        //Displaying all ui elements.
        DisplayingUI();

        //Rotate selection car.
        if (spawnedPlayerVehicles[vehicleIndex].gameObject != null)
        {
            if (spawnedPlayerVehicles[vehicleIndex].gameObject.activeInHierarchy)
            {
                if (rotate_)
                {
                    spawnedPlayerVehicles[vehicleIndex].gameObject.transform.Rotate(0f, 1f, 0f);
                }
            }
        }
    }

    //This function gets a gameobject as a parameter and enables it.
    public void EnableMenu(GameObject activeMenu)
    {
        //Disabling all menus.
        getCoinsMenu.SetActive(false);
        loadingMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);

        //Enabling selected menu.
        activeMenu.SetActive(true);

    }

    public void OptionsMenu()
    {

        if (!optionsMenuOn)
        {
            optionsMenuOn = true;
            graphicsMenuOn = false;
        }
        else
        {
            optionsMenuOn = false;
        }

    }

    public void GraphicsMenu()
    {

        if (!graphicsMenuOn)
        {
            graphicsMenuOn = true;
            optionsMenuOn = false;
        }
        else
        {
            graphicsMenuOn = false;
        }

    }

    public void EnableSound()
    {

        // Flips the stored flag (0 is on, 1 is off) and applies the new listener volume and icon
        // together.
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

    public void EnableBackground()
    {
    }

    public void DisableBackground()
    {
    }

    public void ShowroomMenu()
    {

        if (!showroomMenuOn)
        {
            showroomMenuOn = true;
            SpawnCar();
        }
        else
        {
            showroomMenuOn = false;
        }
    }

    public void SelectCar()
    {
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicleIndex);

    }

    public void SelectScene(string selectedEnvironment)
    {

        PlayerPrefs.SetString("SceneIndex", selectedEnvironment);

    }

    public void SelectMode(int selectedModeIndex)
    {
        // The index is saved even when it is outside 0 to 2; in that case _gameType keeps its
        // previous value.
        PlayerPrefs.SetInt("ModeIndex", selectedModeIndex);

        switch (selectedModeIndex)
        {
            case 0:
                _gameType = GameType.freeRoamMode;
                break;
            case 1:
                _gameType = GameType.highwayMode;
                break;
            case 2:
                _gameType = GameType.arenaMode;
                break;
        }

    }

    public void StartScene()
    {
        Debug.Log(PlayerPrefs.GetString("SceneIndex") + "----SceneIndex----");

    }


    //This function calls all of the other necessary functions for displaying menu ui elements correctly.
    public void DisplayingUI()
    {
        // Only assigns when the text differs, which avoids rebuilding the UI text every frame.
        if (coinsText.text != playerCoins.ToString())
            coinsText.text = playerCoins.ToString();
    }

    public void LowGraphics()
    {
        QualitySettings.SetQualityLevel(0);
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(1);
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(2);
    }

    /// <summary>
    /// A successful reward adds a fixed 1500 coins; a failed one does nothing.
    /// </summary>
    public void EarnVirtualItem(bool successful)
    {
        if (successful)
        {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        }
        else
        {

        }
    }

    /// <summary>
    /// Shows only the vehicle at vehicleIndex, fixes it in place for display, then sets which of
    /// the select, can't-select and buy buttons is visible.
    /// </summary>
    public void SpawnCar()
    {

        // Rotation is paused until delay() has frozen the chassis, so a model is never turned
        // while physics still moves it.
        rotate_ = false;
        for (int i = 0; i < spawnedPlayerVehicles.Count; i++)
        {
            spawnedPlayerVehicles[i].SetActive(false);
        }

        spawnedPlayerVehicles[vehicleIndex].SetActive(true);
        spawnedPlayerVehicles[vehicleIndex].gameObject.transform.localEulerAngles = new Vector3(spawnedPlayerVehicles[vehicleIndex].transform.localEulerAngles.x, spawnTransform.transform.localEulerAngles.y, spawnedPlayerVehicles[vehicleIndex].transform.localEulerAngles.z);


        // Any object whose name contains "Bus" gets a smaller scale, a higher spawn height and a
        // farther camera, to fit the larger model.
        if (!spawnedPlayerVehicles[vehicleIndex].gameObject.name.Contains("Bus"))
        {
            spawnedPlayerVehicles[vehicleIndex].GetComponent<Rigidbody>().isKinematic = true;
            spawnedPlayerVehicles[vehicleIndex].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            spawnedPlayerVehicles[vehicleIndex].transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
            spawnedPlayerVehicles[vehicleIndex].transform.position = new Vector3(spawnedPlayerVehicles[vehicleIndex].transform.position.x,1.85f, spawnedPlayerVehicles[vehicleIndex].transform.position.z);
            Garage_cam.transform.position = new Vector3(4.69f, 5.13f, -7.64f);
        }
        else
        {
            Garage_cam.transform.position = new Vector3(5.49f, 5.94f, -10.28f);
            spawnedPlayerVehicles[vehicleIndex].GetComponent<Rigidbody>().isKinematic = true;
            spawnedPlayerVehicles[vehicleIndex].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            spawnedPlayerVehicles[vehicleIndex].transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            spawnedPlayerVehicles[vehicleIndex].transform.position = new Vector3(spawnedPlayerVehicles[vehicleIndex].transform.position.x, 2.23f, spawnedPlayerVehicles[vehicleIndex].transform.position.z);
        }

        buyThisVehicle.SetActive(false);
        selectButton.SetActive(true);
        cantSelectThisVehicle.SetActive(false);

        //If the vehicle is owned by the player or unlocked before, You can select the vehicle.
        if (PlayerPrefs.HasKey("OwnedCarIndex" + vehicleIndex.ToString()) || OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].unlocked)
        {
            //If the game type is Arena game, this vehicle can't be used and you will see Not Selectable for Arena text on the screen.
            if (_gameType == GameType.arenaMode && !OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForArena)     //Checking is the vehicle is selectable in arena mode or not.
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }

            //Same for highway mode.
            if (_gameType == GameType.highwayMode && !OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForHighway)      //Checking is the vehicle is selectable in highway game mode or not.
            {
                cantSelectThisVehicle.SetActive(true);
                selectButton.SetActive(false);
            }

            buyThisVehicle.SetActive(false);

        }
        else      //If the player is not owning this vehicle and this vehicle is unlockable, you will see the Buy button and price.
        {
            buyThisVehicle.SetActive(true);
            selectButton.SetActive(false);
            cantSelectThisVehicle.SetActive(false);
            priceText.text = OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price.ToString();
        }

        // Starts a new coroutine on every spawn, so quick repeated switching leaves several of
        // them pending.
        StartCoroutine(delay());

    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.1f);
        // Waits 0.1 s, likely for the vehicle to create its "ChassisJoint(Clone)" child; if that
        // child is missing, FindChild returns null and this throws.
        spawnedPlayerVehicles[vehicleIndex].gameObject.transform.FindChild("ChassisJoint(Clone)").gameObject.GetComponent<Rigidbody>().isKinematic = true;
        rotate_ = true;
    }

    public void positiveCarIndex()
    {

        //If you do this because you increasing the number of the cars for spawning, you should increase the spawn cars too, otherwise you will never see the cars.
        if (vehicleIndex < spawnedPlayerVehicles.Count - 1)
        {

            vehicleIndex += 1;

        }
        else
        {

            vehicleIndex = 0;

        }

        SpawnCar();
    }

    public void negativeCarIndex()
    {

        //If you do this because you increasing the number of the cars for spawning, you should increase the spawn cars too, otherwise you will never see the cars.
        if (vehicleIndex > 0)
        {

            vehicleIndex -= 1;

        }
        else
        {

            vehicleIndex = spawnedPlayerVehicles.Count - 1;

        }


        SpawnCar();
    }

    public void BuyVehicle()
    {

        if (playerCoins >= OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price)
        {

            PlayerPrefs.SetInt("OwnedCarIndex" + vehicleIndex.ToString(), 1);
            // Price is a float truncated to int here, so a price of 99.9 takes 99 coins, though
            // the check above needs at least 99.9.
            PlayerPrefs.SetInt("PlayerCoins", playerCoins - (int)OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price);
            SpawnCar();
        }
        else
        {
            OBDAVIO_Error.Instance.ShowError("You have to earn " + (OBDAVIO_PlayerVehicles.Instance.vehicles[vehicleIndex].price - playerCoins).ToString() + " tokens too. Or you can get free tokens by watching a video from here!", OBDAVIO_Error.ErrorType.NotEnoughCoins);      //Calling the Error Script with custom message.
        }
    }

    public void Exit()
    {
    }

    public void Load_Level(string SceneName)
    {
        SceneManager.LoadScene(SceneName);
    }

    public void Ads_Show_Call_Load_Level(string SceneName)
    {
        // The loading screen is shown even without an ads manager, and then no level is loaded.
        loadingMenu.SetActive(true);
        if (ads_show)
        {
            ads_show.Show_Ad_Load_Level(SceneName);
        }
    }

}
