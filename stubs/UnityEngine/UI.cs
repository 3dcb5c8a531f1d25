// Stand-ins for Unity's UI components: images, texts, buttons, sliders and layouts as data, nothing drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f) };
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unity clamps value to the slider's range and raises onValueChanged, while this stub
        /// stores any float.
        /// </summary>
        public float value { get; set; }
    }

    public class Scrollbar : Behaviour
    {
        public float size = 0.2f;
    }

    public class GridLayoutGroup : Behaviour
    {
    }
}
