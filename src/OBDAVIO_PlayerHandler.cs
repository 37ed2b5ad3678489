/*
 * Tracks the player vehicle's score and battery during a run, and ends the run on a crash, an
 * empty battery, a dead zone or a win pickup. Once OBDAVIO_GameplayHandler reports the game
 * started, Update reads speed from the Rigidbody and, by game type, drains energy, builds
 * overspeed coins and, in highway mode, raycasts sideways for near misses and expires the combo.
 * Trigger pickups and collisions add to totalCoins or call GameOver. OnDisable adds totalCoins to
 * the saved "PlayerCoins" value, and OnEnable drops the vehicle onto the ground below its first
 * wheel.
 */
using UnityEngine;

public class OBDAVIO_PlayerHandler : MonoBehaviour {

    private Rigidbody rigid;
    public float speed;
    public int totalCoins;
    public int overSpeedCoins;
    /// <summary>
    /// Running total of coins earned while over the speed threshold; overSpeedCoins is its ceiling,
    /// shown while the burst lasts.
    /// </summary>
    private float overSpeedCoinsFloat;
    /// <summary>
    /// Names of the traffic cars last touched by the left and right rays; null means no car is
    /// being passed on that side.
    /// </summary>
    private string currentTrafficCarNameLeft, currentTrafficCarNameRight;
    internal int nearMisses;
    internal int combo;
    internal int maxCombo;
    /// <summary>
    /// Seconds since the last near miss; the highway branch resets combo once this reaches 2.
    /// </summary>
    private float comboTime;

    public float totalEnergy = 100f;      //Total energy.
    /// <summary>
    /// Energy drained per second at 60 km/h or more; lower speeds drain proportionally less.
    /// </summary>
    public float energyConsumption = 2f;

    private void Awake() {

        rigid = GetComponent<Rigidbody>();

    }

    private void OnEnable() {

        CheckGroundGap();

    }

    void Update() {

        if (!OBDAVIO_GameplayHandler.Instance)
            return;

        //If the race is not started, return.
        if (!OBDAVIO_GameplayHandler.Instance.gameStarted)
            return;

        // Rigidbody velocity is in m/s, and 3.6 converts it to km/h; for example, 20 m/s gives 72
        // km/h.
        speed = rigid.velocity.magnitude * 3.6f;//km/h

        switch (OBDAVIO_GameplayHandler.Instance._gameType)
        {
            case OBDAVIO_GameplayHandler.GameType.freeRoamMode:

                EnergyConsumption();

                if (speed >= OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed)
                {
                    // Accrues 10 coins per second above the threshold, and the ceiling makes any
                    // burst worth at least 1; for example, 0.05 s gives 1 and 1.5 s gives 15.
                    overSpeedCoinsFloat += Time.deltaTime * 10;
                    overSpeedCoins = Mathf.CeilToInt(overSpeedCoinsFloat);
                }
                else if (overSpeedCoins != 0)
                {
                    // Banks the burst once speed falls below the threshold, and resets both
                    // counters so the next burst starts from zero.
                    totalCoins += Mathf.CeilToInt(overSpeedCoins);
                    OBDAVIO_Viewport.Instance.ShowPoints(Mathf.CeilToInt(overSpeedCoins));
                    overSpeedCoins = 0;
                    overSpeedCoinsFloat = 0f;
                }

                break;

            case OBDAVIO_GameplayHandler.GameType.highwayMode:

                EnergyConsumption();
                CheckNearMiss();

                if (speed >= OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed)
                {
                    overSpeedCoinsFloat += Time.deltaTime * 10;
                    overSpeedCoins = Mathf.CeilToInt(overSpeedCoinsFloat);
                }
                else if (overSpeedCoins != 0)
                {
                    totalCoins += Mathf.CeilToInt(overSpeedCoins);
                    OBDAVIO_Viewport.Instance.ShowPoints(Mathf.CeilToInt(overSpeedCoins));
                    overSpeedCoins = 0;
                    overSpeedCoinsFloat = 0f;
                }

                // Combo expiry clock; each near miss in CheckNearMiss sets it back to 0.
                comboTime += Time.deltaTime;

                if (comboTime >= 2f)
                {

                    combo = 0;

                }

                break;

            // Arena mode has no energy drain, overspeed coins or near-miss scoring.
            case OBDAVIO_GameplayHandler.GameType.arenaMode:
                break;

        }

    }

    private void EnergyConsumption()
    {
        
        // Mathf.Lerp clamps speed/60 to 0..1, so the drain grows with speed up to 60 km/h. With
        // energyConsumption 2: standing still drains nothing, 30 km/h drains 1 per second, and 60
        // km/h or more drains 2 per second.
        totalEnergy -= Time.deltaTime * energyConsumption * Mathf.Lerp(0f, 1f, speed / 60f);

        // Clamping also trims the +33 from a battery pickup back to 100 on the next frame.
        totalEnergy = Mathf.Clamp(totalEnergy, 0f, 100f);

        // Out of battery ends the game; GameOver clears gameStarted, so this runs once.
        if (totalEnergy <= 0f)
            OBDAVIO_GameplayHandler.Instance.GameOver(OBDAVIO_GameplayHandler.GameOverState.OutOfBattery);
    }

    /// <summary>
    /// Pickups are ignored before the game starts. Each pickup deactivates the touched object so it
    /// cannot be collected again.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {

        if(OBDAVIO_GameplayHandler.Instance)
        {
            //If the race is not started, return.
            if(!OBDAVIO_GameplayHandler.Instance.gameStarted)
                 return;
        }

        if (col.CompareTag("TwentyFiveCoins"))
        {
            totalCoins += 25;
            OBDAVIO_Viewport.Instance.ShowPoints(25);
            col.gameObject.SetActive(false);
            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.earnedCoin.ToString(), 0f, 0f, .3f, OBDAVIO_Properties.Instance.earnedCoin, false, true, true);
        }

        if (col.CompareTag("FiftyCoins"))
        {
            totalCoins += 50;
            OBDAVIO_Viewport.Instance.ShowPoints(50);
            col.gameObject.SetActive(false);
            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.earnedCoin.ToString(), 0f, 0f, .3f, OBDAVIO_Properties.Instance.earnedCoin, false, true, true);
        }

        if (col.CompareTag("HundredCoins"))
        {
            totalCoins += 100;
            OBDAVIO_Viewport.Instance.ShowPoints(100);
            col.gameObject.SetActive(false);
            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.earnedCoin.ToString(), 0f, 0f, .3f, OBDAVIO_Properties.Instance.earnedCoin, false, true, true);
        }

        if (col.CompareTag("FiveHundredCoins"))
        {
            totalCoins += 500;
            OBDAVIO_Viewport.Instance.ShowPoints(500);
            col.gameObject.SetActive(false);
            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.earnedCoin.ToString(), 0f, 0f, .3f, OBDAVIO_Properties.Instance.earnedCoin, false, true, true);
        }

        if (col.CompareTag("Battery"))
        {
            // Can briefly push energy above 100 until EnergyConsumption clamps it.
            totalEnergy += 33f;
            col.gameObject.SetActive(false);
            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.energyBuzz.ToString(), 0f, 0f, 1f, OBDAVIO_Properties.Instance.energyBuzz, false, true, true);
        }

        if (col.CompareTag("DeadZone"))
        {
            gameObject.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            OBDAVIO_GameplayHandler.Instance.GameOver(OBDAVIO_GameplayHandler.GameOverState.GameOver);
        }

        if (col.CompareTag("MagicBox"))
        {
            // The magic box pays 5000 coins, then stops the controller and ends the run as a win.
            totalCoins += 5000;
            OBDAVIO_Viewport.Instance.ShowPoints(5000);
            col.gameObject.SetActive(false);
            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.earnedCoin.ToString(), 0f, 0f, .3f, OBDAVIO_Properties.Instance.earnedCoin, false, true, true);

            gameObject.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            OBDAVIO_GameplayHandler.Instance.GameOver(OBDAVIO_GameplayHandler.GameOverState.Win);
        }

    }

    /// <summary>
    /// Each side casts a 1.25 m ray from the world-space center of mass. While the ray hits a
    /// non-trigger collider on the traffic layer, that car's name is stored. A hit on any other
    /// non-trigger collider leaves the stored name as it is. On the first frame with no such hit, a
    /// stored name counts as a near miss only if speed is above the threshold; the name is cleared
    /// either way.
    /// </summary>
    private void CheckNearMiss()
    {
        Debug.DrawRay(transform.TransformPoint(rigid.centerOfMass), -transform.right * 1.25f, Color.white);
        Debug.DrawRay(transform.TransformPoint(rigid.centerOfMass), transform.right * 1.25f, Color.white);

        RaycastHit hit;

        //Left
        if (Physics.Raycast(transform.TransformPoint(rigid.centerOfMass), -transform.right, out hit, 1.25f) && !hit.collider.isTrigger)
        {

            if (hit.transform.gameObject.layer == LayerMask.NameToLayer(OBDAVIO_Properties.Instance.trafficCarsLayer))
            {

                currentTrafficCarNameLeft = hit.transform.name;

            }

        }
        else if (currentTrafficCarNameLeft != null && speed > OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed)
        {

            nearMisses++;
            combo++;
            comboTime = 0f;

            // maxCombo keeps the highest combo reached during the run.
            if (maxCombo <= combo) {
                maxCombo = combo;
            }

            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.nearMissAudioClip.name, 0f, 0f, .25f, OBDAVIO_Properties.Instance.nearMissAudioClip, false, true, true);
            // Reward is 100 × clamp(combo/1.5, 1, 20): combo 1 gives 100, combo 3 gives 200, and
            // combo 30 or more gives the 2000 cap. Both lines use the same combo value, so the
            // points shown match the coins added.
            OBDAVIO_Viewport.Instance.ShowPoints((int)(100f * Mathf.Clamp(combo / 1.5f, 1f, 20f)));
            totalCoins += (int)(100f * Mathf.Clamp(combo / 1.5f, 1f, 20f));

            currentTrafficCarNameLeft = null;

        }
        else
        {

            currentTrafficCarNameLeft = null;

        }

        //Right
        if (Physics.Raycast(transform.TransformPoint(rigid.centerOfMass), transform.right, out hit, 1.25f) && !hit.collider.isTrigger)
        {

            if (hit.transform.gameObject.layer == LayerMask.NameToLayer(OBDAVIO_Properties.Instance.trafficCarsLayer))
            {

                currentTrafficCarNameRight = hit.transform.name;

            }

        }
        else if (currentTrafficCarNameRight != null && speed > OBDAVIO_Properties.Instance.minimumSpeedForOverSpeed)
        {

            nearMisses++;
            combo++;
            comboTime = 0f;

            if (maxCombo <= combo)
            {
                maxCombo = combo;
            }

            RCC_CreateAudioSource.NewAudioSource(gameObject, OBDAVIO_Properties.Instance.nearMissAudioClip.name, 0f, 0f, .25f, OBDAVIO_Properties.Instance.nearMissAudioClip, false, true, true);
            OBDAVIO_Viewport.Instance.ShowPoints((int)(100f * Mathf.Clamp(combo / 1.5f, 1f, 20f)));
            totalCoins += (int)(100f * Mathf.Clamp(combo / 1.5f, 1f, 20f));

            currentTrafficCarNameRight = null;

        }
        else
        {

            currentTrafficCarNameRight = null;

        }

    }

    /// <summary>
    /// Saves this run's coins into the stored total, then zeroes totalCoins so a later disable does
    /// not add them again.
    /// </summary>
    void OnDisable()
    {

        int playerTotalCoins = PlayerPrefs.GetInt("PlayerCoins");
        PlayerPrefs.SetInt("PlayerCoins", playerTotalCoins + totalCoins);
        totalCoins = 0;

    }

    private void OnCollisionEnter(Collision col)
    {

        // relativeVelocity is in m/s, so impacts slower than 10 m/s (36 km/h) are ignored.
        if (col.relativeVelocity.magnitude < 10f)      //Ignore if opponent speed is not 10 or higher on crash.
            return;

        //If the race is not started, return.
        if (OBDAVIO_GameplayHandler.Instance != null && !OBDAVIO_GameplayHandler.Instance.gameStarted)
            return;

        //If this is a highway game and player hits to a traffic car, you will fail.
        if(OBDAVIO_GameplayHandler.Instance != null && OBDAVIO_GameplayHandler.Instance._gameType == OBDAVIO_GameplayHandler.GameType.highwayMode && col.gameObject.layer == LayerMask.NameToLayer("TrafficCar"))
        {
            // Banks any pending overspeed coins before the crash ends the highway run. The layer
            // check here uses the literal name "TrafficCar".
            totalCoins += Mathf.CeilToInt(overSpeedCoins);
            overSpeedCoins = 0;
            overSpeedCoinsFloat = 0f;
            gameObject.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
            OBDAVIO_GameplayHandler.Instance.GameOver(OBDAVIO_GameplayHandler.GameOverState.GameOver);
        }

    }

    /// <summary>
    /// Measures the vertical gap between the root and the first WheelCollider found, then casts 10
    /// m down from that wheel. The root is placed at hit height + gap + wheel radius + half the
    /// suspension distance; for example, ground at 0, gap 0.3, radius 0.35 and suspension 0.2 give
    /// y = 0.75. Nothing moves if the ray hits nothing.
    /// </summary>
    private void CheckGroundGap()
    {
        WheelCollider wheel = GetComponentInChildren<WheelCollider>();      //Getting wheel collider of first wheel.

        //Distance between root and first wheel.
        float gap = Vector3.Distance(new Vector3(0f, transform.position.y, 0f), new Vector3(0f, wheel.transform.position.y, 0f));

        RaycastHit hit;

        //Shooting a raycast and placing the vehicle height.
        if (Physics.Raycast(wheel.transform.position, -Vector3.up, out hit, 10f))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y + gap + wheel.radius + wheel.suspensionDistance / 2, transform.position.z);
        }
    }
}
