// Plain stand-in for the Unity engine's UI, not Unity itself: the values the game's widgets hold.
namespace UnityEngine.UI
{
    public class Image : Behaviour { public Sprite sprite; }
    public class Text : Behaviour { public string text = ""; }
    public class Slider : Behaviour { public float value; }
}
