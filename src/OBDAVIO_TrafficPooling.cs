using UnityEngine;

// Traffic cars of highway mode, always around the player
public class OBDAVIO_TrafficPooling : MonoBehaviour
{

    private static OBDAVIO_TrafficPooling _Instance;
    public Transform playerVehicle;
    public Rigidbody[] trafficCars;
    public float[] lanes;      //Lane x positions.
    public float minSpeed = 8f, maxSpeed = 15f;      //Traffic speed in m/s.
    public float distanceAhead = 150f, distanceBehind = 30f;

    // Singleton
    public static OBDAVIO_TrafficPooling Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_TrafficPooling>();
            }

            return _Instance;
        }
    }

    // Every traffic car drives forward at its own speed
    void Start()
    {
        foreach (Rigidbody trafficCar in trafficCars)
            trafficCar.velocity = trafficCar.transform.forward * Random.Range(minSpeed, maxSpeed);
    }

    void Update()
    {
        if (!playerVehicle)
            return;

        // a car that falls behind the player goes to a lane ahead of it
        foreach (Rigidbody trafficCar in trafficCars)
        {
            if (trafficCar.transform.position.z < playerVehicle.position.z - distanceBehind)
            {
                trafficCar.transform.position = new Vector3(lanes[Random.Range(0, lanes.Length)], trafficCar.transform.position.y, playerVehicle.position.z + distanceAhead + Random.Range(0f, 50f));
                trafficCar.velocity = trafficCar.transform.forward * Random.Range(minSpeed, maxSpeed);
            }
        }
    }
}
