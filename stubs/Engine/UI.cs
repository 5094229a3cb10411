// Stand-in for Unity's UI (UnityEngine.UI): Text, Image, Button with onClick, InputField, Slider,
// CanvasScaler and GraphicRaycaster, holding the values the scripts set. Nothing is drawn; the host
// presses a button with button.onClick.Invoke().
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>A text field: setting text shows it in textComponent, as the field does on screen.</summary>
    public class InputField : Selectable
    {
        string _text = "";
        public Text textComponent;
        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; if (textComponent != null) textComponent.text = _text; }
        }
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1f;
        float _value;
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class CanvasScaler : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
}
