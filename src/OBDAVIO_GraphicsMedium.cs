using UnityEngine;
using UnityEngine.UI;

public class OBDAVIO_GraphicsMedium : MonoBehaviour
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


        // Quality level 1 lights this icon; together with Low and High, exactly one of the three
        // is on for levels 0 to 2.
        if (QualitySettings.GetQualityLevel() == 1)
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
