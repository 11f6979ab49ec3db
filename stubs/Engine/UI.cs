// Stand-in for UnityEngine.UI: the values and events of the UI components; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Font : Object { }

    public enum TextAnchor { MiddleCenter, MiddleRight }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
