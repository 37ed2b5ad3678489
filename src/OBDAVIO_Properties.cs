/*
 * A settings asset loaded from Resources on first access to Instance and cached in a static field.
 * It holds soundtracks, sound effects, the traffic layer name, ad switches and tuning values;
 * OBDAVIO_PlayerHandler reads the speed threshold, the traffic layer and the pickup and near-miss
 * clips from it.
 */
using UnityEngine;

[System.Serializable]
public class OBDAVIO_Properties : ScriptableObject {

    #region singleton

    public static OBDAVIO_Properties instance;

    public static OBDAVIO_Properties Instance
    {
        get
        {
            // The as-cast yields null if the asset is missing or of another type, and later
            // accesses then retry the load.
            if (instance == null)
                instance = Resources.Load("OBDAVIO_Properties") as OBDAVIO_Properties;

            return instance;
        }
    }

    #endregion

    public bool _1MMoneyForTesting;

    [Header("Soundtracks")]
    public AudioClip[] mainMenuClips;      //Soundtracks in main menu.
    public AudioClip[] gameplayClipsFreeRoam;      //Soundtracks in free roam mode.
    public AudioClip[] gameplayClipsHighway;      //Soundtracks in highway mode.

    [Header("Sound FX")]
    public AudioClip buttonClickAudioClip;
    public AudioClip nearMissAudioClip;
    public AudioClip labelSlideAudioClip;
    public AudioClip earnedCoin;
    public AudioClip energyBuzz;
    public AudioClip lowBattery;

    /// <summary>
    /// trafficCarsLayer is passed to LayerMask.NameToLayer for near-miss detection; an unknown name
    /// gives -1, which matches no layer.
    /// </summary>
    [Header("Other")]
    public string trafficCarsLayer;

    [Header("Unity Ads (Be sure your Unity Ads is enabled in your services. Window --> Services.)")]
    public bool useUnityAdsForContinueTheGame;
    public bool useUnityAdsForFreeCoins;

    /// <summary>
    /// Speed in km/h, compared with OBDAVIO_PlayerHandler.speed for overspeed coins and near misses.
    /// </summary>
    public float minimumSpeedForOverSpeed = 60f;
    /// <summary>
    /// timeScale and the ad and coin values below are not read by the handler shown here.
    /// </summary>
    public float timeScale = 1.2f;
    public int freeCoinsAmount = 1000;
    public float coolDownTimeForSecondAd = 60f;

}
