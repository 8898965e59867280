// Stand-in for Unity's UI (UnityEngine.UI): the graphics and controls the game's windows hold.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite;
        public float fillAmount { get => fillAmountValue; set => fillAmountValue = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        private bool isOnValue;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => isOnValue;
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        private float valueField;

        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => valueField;
            set
            {
                // The stub always clamps to 0–1, while Unity's Slider clamps to its minValue and
                // maxValue, which are 0 and 1 only by default, and can also round to whole
                // numbers.
                float clamped = Mathf.Clamp01(value);
                if (valueField == clamped) return;
                valueField = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
        /// <summary>
        /// A plain field in this stub: setting it neither clamps to 0–1 nor raises an event, unlike
        /// Unity's Scrollbar.value, which does both.
        /// </summary>
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        private RectTransform View => transform as RectTransform;

        /// <summary>0 at the left (bottom) end of the content, 1 at the right (top) end, from the content's position in the view.</summary>
        public float horizontalNormalizedPosition
        {
            get => Normalized(0);
            set => SetNormalized(0, value);
        }

        public float verticalNormalizedPosition
        {
            get => Normalized(1);
            set => SetNormalized(1, value);
        }

        private float Hidden(int axis)
        {
            if (content == null || View == null) return 0f;
            return axis == 0 ? content.sizeDelta.x - View.sizeDelta.x : content.sizeDelta.y - View.sizeDelta.y;
        }

        private float Normalized(int axis)
        {
            float hidden = Hidden(axis);
            if (hidden <= 0f) return 0f;
            float offset = axis == 0 ? -content.localPosition.x : -content.localPosition.y;
            return Mathf.Clamp01(offset / hidden + 0.5f);
        }

        private void SetNormalized(int axis, float value)
        {
            float hidden = Hidden(axis);
            if (content == null) return;
            float offset = hidden <= 0f ? 0f : -(Mathf.Clamp01(value) - 0.5f) * hidden;
            Vector3 p = content.localPosition;
            content.localPosition = axis == 0 ? new Vector3(offset, p.y, p.z) : new Vector3(p.x, offset, p.z);
        }
    }
}
