using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GraphicsHigh : MonoBehaviour
{

    /// <summary>
    /// Shows onSprite while the quality level is 2, and otherwise the sprite the Image started
    /// with.
    /// </summary>
    private Image sprite;
    public Sprite onSprite;
    private Sprite offSprite;

    void Awake()
    {
        sprite = GetComponent<Image>();
        offSprite = sprite.sprite;
    }

    void Update()
    {

        // The sprite is only assigned when it differs, which avoids reassigning the Image every
        // frame.
        if (QualitySettings.GetQualityLevel() == 2)
        {
            if (sprite.sprite != onSprite)
            {
                sprite.sprite = onSprite;
            }
        }
        else
        {
            if (sprite.sprite != offSprite)
            {
                sprite.sprite = offSprite;
            }
        }
        
    }

}
