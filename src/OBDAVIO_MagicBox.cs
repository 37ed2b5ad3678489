using UnityEngine;

// This class give the player 5000 points when the player gets shoot it.
public class OBDAVIO_MagicBox : MonoBehaviour
{
    /// <summary>
    /// The 5000 default can be changed per object in the Inspector.
    /// </summary>
    public float score = 5000f;
}
