// Stand-in for TextMesh Pro (TMPro): the text components and the input field the game's windows hold.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        private string textValue = "";

        public TMP_Text textComponent;
        public int characterLimit;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text
        {
            get => textValue;
            set
            {
                string limited = value ?? "";
                if (characterLimit > 0 && limited.Length > characterLimit) limited = limited.Substring(0, characterLimit);
                if (textValue == limited) return;
                textValue = limited;
                if (textComponent != null) textComponent.text = limited;
                onValueChanged.Invoke(limited);
            }
        }

        public bool onFocusSelectAll = true;
        private bool allSelected;

        public bool isFocused { get; private set; }

        public void ActivateInputField()
        {
            isFocused = true;
            allSelected = onFocusSelectAll;
        }

        public void DeactivateInputField() => isFocused = false;

        /// <summary>The user's typing: replaces the selection made when the field got the focus, else appends.</summary>
        public void Type(string characters)
        {
            text = allSelected ? characters : text + characters;
            allSelected = false;
        }

        /// <summary>The user's backspace: clears the selection, else the last character.</summary>
        public void Backspace()
        {
            text = allSelected || text.Length == 0 ? "" : text.Substring(0, text.Length - 1);
            allSelected = false;
        }
    }
}
