using UnityEngine;

// General handling for arena game mode
public class OBDAVIO_ArenaHandler : MonoBehaviour
{

    private static OBDAVIO_ArenaHandler _Instance;
    public GameObject playerVehicle;
    public GameObject[] aiCars;
    public int diedAICars;

    // Singleton
    public static OBDAVIO_ArenaHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_ArenaHandler>();
            }

            return _Instance;
        }
    }

    void Update()
    {
        // destroyed or inactive AI cars have died
        diedAICars = 0;
        foreach (GameObject aiCar in aiCars)
        {
            if (!aiCar || !aiCar.activeSelf)
                diedAICars++;
        }
    }
}
