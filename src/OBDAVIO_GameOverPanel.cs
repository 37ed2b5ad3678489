using UnityEngine;
using UnityEngine.UI;

// Game over panel in the game over canvas
public class OBDAVIO_GameOverPanel : MonoBehaviour
{

    private static OBDAVIO_GameOverPanel _Instance;
    public Text titleText;
    public Text coinsText;

    // Singleton
    public static OBDAVIO_GameOverPanel Instance
    {
        get
        {
            // Found once the game over canvas is active
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_GameOverPanel>();
            }

            return _Instance;
        }
    }

    // Title is "Game Over", "You Win" or "Out Of Battery"
    public void Show(string title, int coins)
    {
        titleText.text = title;
        coinsText.text = coins.ToString();
    }
}
