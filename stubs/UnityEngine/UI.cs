// Stand-in for Unity's UI components (UnityEngine.UI): data holders, nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour { }

    public class Button : Behaviour { }
}
