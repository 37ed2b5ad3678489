using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// Shows the points the player just earned for a moment
public class OBDAVIO_Viewport : MonoBehaviour
{

    private static OBDAVIO_Viewport _Instance;
    public Text pointsText;
    public float showTime = 1.5f;

    // Singleton
    public static OBDAVIO_Viewport Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Find first item, if any
                _Instance = FindObjectOfType<OBDAVIO_Viewport>();
            }

            return _Instance;
        }
    }

    // Show the earned points, e.g. "+25"
    public void ShowPoints(int points)
    {
        pointsText.text = "+" + points.ToString();
        pointsText.gameObject.SetActive(true);

        // the newest points stay for the whole moment
        StopCoroutine("HidePoints");
        StartCoroutine("HidePoints");
    }

    // Hide the points after the moment
    IEnumerator HidePoints()
    {
        yield return new WaitForSeconds(showTime);
        pointsText.gameObject.SetActive(false);
    }
}
