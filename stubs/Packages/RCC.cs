// Plain stand-in for the car-physics package the game drives its vehicles with (RCC_ classes), written from what
// the game calls: no wheels, engine sound or steering; it holds the switches the game's messages flip.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float highspeedsteerAngle = 40f;
    public float NoS = 100f;      // Nitro, 0 to 100.
    public bool canControl = true, engineRunning = true, lightsOn;

    // The real controller makes its chassis joint at run time.
    void Awake()
    {
        var chassis = new GameObject("ChassisJoint(Clone)");
        chassis.AddComponent<Rigidbody>();
        chassis.transform.SetParent(transform);
    }

    void EnableController() { canControl = true; }
    void DisableController() { canControl = false; }
    void EnableEngine() { engineRunning = true; }
    void DisableEngine() { engineRunning = false; }
    void EnableLights() { lightsOn = true; }
}

public class RCC_Camera : MonoBehaviour
{
    public float distance = 6f, height = 2f;
    private GameObject playerCar;

    public void SetPlayerCar(GameObject player) { playerCar = player; }

    // Stands distance behind and height above the car.
    void LateUpdate()
    {
        if (playerCar)
            transform.position = playerCar.transform.position - playerCar.transform.forward * distance + Vector3.up * height;
    }
}

public static class RCC_CreateAudioSource
{
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip clip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        var audioObject = new GameObject(audioName);
        audioObject.transform.SetParent(go.transform);
        var source = audioObject.AddComponent<AudioSource>();
        source.minDistance = minDistance;
        source.maxDistance = maxDistance;
        source.volume = volume;
        source.clip = clip;
        source.loop = loop;
        if (playNow) source.Play();
        return source;
    }
}
