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
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        private string textValue = "";

        public int characterLimit;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get => textValue;
            set
            {
                string limited = value ?? "";
                if (characterLimit > 0 && limited.Length > characterLimit) limited = limited.Substring(0, characterLimit);
                if (textValue == limited) return;
                textValue = limited;
                onValueChanged.Invoke(limited);
            }
        }

        private bool allSelected;

        public bool isFocused { get; private set; }

        public void ActivateInputField()
        {
            // Focus and selection take effect at once here, whereas TMP_InputField activates the
            // field on its next update.
            isFocused = true;
            allSelected = true;
        }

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
