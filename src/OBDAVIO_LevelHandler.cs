/*
 * Locks or unlocks mode buttons from stored OwnedModeIndex keys: Awake marks indices 0 and 1 as
 * owned, Start runs Check, and Purchase stores a new key and then reruns Check.
 */
using UnityEngine;

public class OBDAVIO_LevelHandler : MonoBehaviour
{


    public GameObject[] modes;

    public GameObject[] levels;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("OwnedModeIndex0"))
        {
            PlayerPrefs.SetInt("OwnedModeIndex0", 1);
        }
        if (!PlayerPrefs.HasKey("OwnedModeIndex1"))
        {
            PlayerPrefs.SetInt("OwnedModeIndex1", 1);
        }
      
    }

    void Start()
    {
        Check();
    
    }

    void Update()
    {
    
    }

    void Check()
    {
        for (int i = 0; i < modes.Length; i++)
        {
            // Only whether the key exists matters, not its value. An owned mode gets its collider
            // enabled and its "Price Label" child hidden, and any other mode the reverse, so each
            // entry needs both.
            if (PlayerPrefs.HasKey("OwnedModeIndex" + i))
            {
                modes[i].GetComponent<BoxCollider>().enabled = true;
                GameObject priceLabel = modes[i].transform.FindChild("Price Label").gameObject;
                priceLabel.SetActive(false);
            }
            else
            {
                modes[i].GetComponent<BoxCollider>().enabled = false;
                GameObject priceLabel = modes[i].transform.FindChild("Price Label").gameObject;
                priceLabel.SetActive(true);
            }
        }
    }

    public void Purchase(int index)
    {
        PlayerPrefs.SetInt("OwnedModeIndex" + index, 1);
        modes[index].SetActive(false);
        modes[index].SetActive(true);
        Check();
    }
}
