// Stand-in for Unity's UI components (not Unity's code): they hold what the game shows.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
    public class RawImage : Behaviour { }
    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        float current;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
}
