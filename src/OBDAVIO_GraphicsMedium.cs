/*
 * Shows onSprite on this Image while the active quality level index is 1, and the sprite it
 * started with otherwise, re-checking every frame so changes made elsewhere appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GraphicsMedium : MonoBehaviour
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


        if (QualitySettings.GetQualityLevel() == 1)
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
