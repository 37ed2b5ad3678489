using UnityEngine;

// General handling for highway game mode. 
public class OBDAVIO_HighwayHandler : MonoBehaviour
{

    /// <summary>
    /// Cached by the lazy getter below; stays null if no highway handler exists in the scene.
    /// </summary>
    private static OBDAVIO_HighwayHandler _Instance;
    public LayerMask trafficCarsLayer;

    // Singleton
    public static OBDAVIO_HighwayHandler Instance
    {
        get
        {
            // If no instance is in the scene, this returns null on every call.
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_HighwayHandler>();
            }

            return _Instance;
        }
    }

    AudioSource nearMissAudio;

    public AudioClip[] nearMissClips;
}
