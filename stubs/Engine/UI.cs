// Stand-in for UnityEngine.UI: the values and events of the UI components; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Font : Object { }

    public enum TextAnchor { MiddleCenter, MiddleRight }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }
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
        string content = "";
        /// <summary>As in Unity, null is kept as "".</summary>
        public string text { get => content; set => content = value ?? ""; }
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
        /// <summary>
        /// Unity's Selectable.image is the targetGraphic cast to Image; this stub instead returns
        /// whatever Image sits on the same object.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// A plain property: setting it raises no onValueChanged or onEndEdit, which Unity's
        /// InputField has and this stub lacks.
        /// </summary>
        public string text { get; set; } = "";
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float min, max = 1, current;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        /// <summary>Kept within minValue..maxValue; a change calls onValueChanged.</summary>
        public float value { get => current; set => Set(value); }
        public float minValue { get => min; set { if (min != value) { min = value; Set(current); } } }
        public float maxValue { get => max; set { if (max != value) { max = value; Set(current); } } }

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (clamped == current) return;
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        /// <summary>A change calls onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ScrollRect : Behaviour { }

    public class Outline : Behaviour { }
}
