using UnityEngine;

// Coins of highway mode, always ahead of the player
public class OBDAVIO_CoinsPooling : MonoBehaviour
{

    private static OBDAVIO_CoinsPooling _Instance;
    public Transform playerVehicle;
    public GameObject[] coins;
    public float[] lanes;      //Lane x positions.
    public float distanceAhead = 100f, distanceBehind = 10f, spacing = 25f;
    private float nextPosition;

    // Singleton
    public static OBDAVIO_CoinsPooling Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_CoinsPooling>();
            }

            return _Instance;
        }
    }

    void Update()
    {
        if (!playerVehicle)
            return;

        // a collected coin or one left behind comes back ahead of the player in a random lane
        foreach (GameObject coin in coins)
        {
            if (!coin.activeSelf || coin.transform.position.z < playerVehicle.position.z - distanceBehind)
            {
                nextPosition = Mathf.Max(nextPosition + spacing, playerVehicle.position.z + distanceAhead);
                coin.transform.position = new Vector3(lanes[Random.Range(0, lanes.Length)], coin.transform.position.y, nextPosition);
                coin.SetActive(true);
            }
        }
    }
}
