/*
 * Settings for one dialog step, read by DialogsController.ShowStep and SetEmoji. An empty TextKey
 * leaves the previous text on screen. LockClickTime and AutoClickTime are whole seconds before
 * clicks are allowed and before the step advances by itself; the auto-advance is skipped when
 * DisableAutoClick is set. A non-None Animation is played by its enum name, and its tenth
 * character selects the character whose emotion object matching Emoji is shown.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public partial class DialogStep
    {
        [SerializeField]
        [Space][Space]
        private string name;

        [SerializeField]
        [Space]
        private string textKey;

        [SerializeField]
        [Space]
        private Sprite backgroundSprite;
        [SerializeField]
        [Space]
        private Color stepColor;

        [SerializeField]
        [Space]
        private DialogStepAnimations animation;

        [SerializeField]
        [Space]
        private bool disableAutoClick;
        /// <summary>
        /// Used only when disableAutoClick is false.
        /// </summary>
        [SerializeField]
        private int autoClickTime;

        [SerializeField]
        [Space]
        private int lockClickTime;

        [SerializeField]
        [Space]
        private bool availableSkipButton;

        [SerializeField]
        [Space]
        private EmojiType emoji;

        public string Name { get => name; set => name = value; }
        public string TextKey { get => textKey; set => textKey = value; }
        public Sprite StepBackgroundSprite { get => backgroundSprite; set => backgroundSprite = value; }
        public Color StepColor { get => stepColor; set => stepColor = value; }
        public DialogStepAnimations Animation { get => animation; set => animation = value; }
        public bool DisableAutoClick { get => disableAutoClick; set => disableAutoClick = value; }
        public int AutoClickTime { get => autoClickTime; set => autoClickTime = value; }
        public int LockClickTime { get => lockClickTime; set => lockClickTime = value; }
        public bool AvailableSkipButton { get => availableSkipButton; set => availableSkipButton = value; }
        public EmojiType Emoji { get => emoji; set => emoji = value; }
    } 
}
