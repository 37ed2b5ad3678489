using UnityEngine;
using UnityEngine.UI;

// Error panel in the main menu
public class OBDAVIO_Error : MonoBehaviour
{

    private static OBDAVIO_Error _Instance;
    public GameObject errorPanel;
    public Text errorText;

    public enum ErrorType
    {
        NotEnoughCoins
    }

    // Singleton
    public static OBDAVIO_Error Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_Error>();
            }

            return _Instance;
        }
    }

    // Show the message on the panel
    public void ShowError(string message, ErrorType type)
    {
        errorText.text = message;
        errorPanel.SetActive(true);
    }
}
