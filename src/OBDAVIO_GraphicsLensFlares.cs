/*
 * Toggles a stored LensFlares preference through Check and mirrors it on this Image every frame,
 * showing onSprite when the value is 1 and the scene's starting sprite otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GraphicsLensFlares : MonoBehaviour
{

    private Image image;
    public Sprite onSprite;
    private Sprite offSprite;

    void Awake()
    {
        image = GetComponent<Image>();
        offSprite = image.sprite;
    }

    public void Check()
    {
        // A missing key counts as 1, so the first Check call stores 0.
        if (PlayerPrefs.GetInt("LensFlares", 1) == 0)
        {
            PlayerPrefs.SetInt("LensFlares", 1);
        }
        else
        {
            PlayerPrefs.SetInt("LensFlares", 0);
        }
    }

    void Update()
    {

        if (PlayerPrefs.GetInt("LensFlares", 1) == 1)
        {
            if (image.sprite != onSprite)
            {
                image.sprite = onSprite;
            }
        }
        else
        {
            if (image.sprite != offSprite)
            {
                image.sprite = offSprite;
            }
        }
        
    }

}
