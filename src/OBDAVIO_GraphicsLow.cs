using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GraphicsLow : MonoBehaviour
{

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

        // Quality level 0 lights this icon; the Medium and High icons use levels 1 and 2.
        if (QualitySettings.GetQualityLevel() == 0)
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
