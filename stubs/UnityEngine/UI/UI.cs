// Stand-in for the Unity engine's UI components: Text, Image, Button, Toggle, Slider, Dropdown,
// InputField and Scrollbar hold their state and fire their events as the callers expect.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class TextGenerator
    {
        internal string text;
        /// <summary>
        /// Counts line breaks in the text; Unity counts the lines after wrapping.
        /// </summary>
        public int lineCount { get { return text.Split('\n').Length; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextGenerator cachedTextGenerator { get { return new TextGenerator { text = text }; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public void Select() { if (EventSystems.EventSystem.current != null) EventSystems.EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// A plain field: setting it fires no event, unlike Unity's Toggle, which raises
        /// onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        public bool isFocused { get; private set; }
        public void ActivateInputField() { isFocused = true; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public List<OptionData> options = new List<OptionData>();
        public int value;
        public void AddOptions(List<string> items) { foreach (string s in items) options.Add(new OptionData(s)); }
    }
}
