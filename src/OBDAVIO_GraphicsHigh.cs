/*
 * Shows onSprite on this Image while the active quality level index is 2, and the sprite it
 * started with otherwise, checking every frame so changes made elsewhere appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GraphicsHigh : MonoBehaviour
{

    private Image image;
    public Sprite onSprite;
    private Sprite offSprite;

    void Awake()
    {
        image = GetComponent<Image>();
        // The sprite set in the scene becomes the off state.
        offSprite = image.sprite;
    }

    void Update()
    {

        if (QualitySettings.GetQualityLevel() == 2)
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
