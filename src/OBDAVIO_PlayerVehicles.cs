using UnityEngine;

/// <summary>
/// Asset loaded from Resources under the name "OBDAVIO_PlayerVehicles"; it is the list of buyable
/// vehicles the menu indexes by position.
/// </summary>
public class OBDAVIO_PlayerVehicles : ScriptableObject {

    #region singleton

    public static OBDAVIO_PlayerVehicles instance;

    public static OBDAVIO_PlayerVehicles Instance
    {
        get
        {
            if (instance == null)
                instance = Resources.Load("OBDAVIO_PlayerVehicles") as OBDAVIO_PlayerVehicles;

            return instance;
        }
    }

    #endregion

    public Vehicles[] vehicles;      //All of the available vehicles.

    [System.Serializable]
    public class Vehicles
    {

        public GameObject vehicle;      //Car GameObject.

        [Space()]
        public float price;      //Car price to unlock.

        public bool unlocked;      //Unlocking car at the start.

        [Space()]
        public bool selectableForHighway = true;      //Can use highway mode selection for this vehicle?
        public bool selectableForArena = true;      //Can use arena mode selection for this vehicle?

    }

}
