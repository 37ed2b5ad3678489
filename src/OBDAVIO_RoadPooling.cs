using UnityEngine;

// Endless road for highway mode
public class OBDAVIO_RoadPooling : MonoBehaviour
{

    private static OBDAVIO_RoadPooling _Instance;
    public Transform reference;
    public Transform[] roads;
    public float roadLength = 100f;

    // Singleton
    public static OBDAVIO_RoadPooling Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_RoadPooling>();
            }

            return _Instance;
        }
    }

    void Update()
    {
        if (!reference)
            return;

        // rearmost and frontmost road segments
        Transform rearmost = roads[0], frontmost = roads[0];
        foreach (Transform road in roads)
        {
            if (road.position.z < rearmost.position.z)
                rearmost = road;
            if (road.position.z > frontmost.position.z)
                frontmost = road;
        }

        // once the reference has passed the rearmost segment, it goes ahead of the others
        if (reference.position.z > rearmost.position.z + roadLength)
            rearmost.position = new Vector3(rearmost.position.x, rearmost.position.y, frontmost.position.z + roadLength);
    }
}
