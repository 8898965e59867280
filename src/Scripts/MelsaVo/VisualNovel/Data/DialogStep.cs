using UnityEngine.UI;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class DialogStep
    {
        [Space]
        [SerializeField] Sprite stepBackgroundSprite;

        [SerializeField] Color stepColor;

        [Space]
        [SerializeField] DialogAnimations animation;

        [Space]
        [SerializeField] EmojiType emoji;

        [Space]
        [SerializeField] string textKey;

        [Space]
        [SerializeField] int lockClickTime;

        [SerializeField] int autoClickTime;

        [Space]
        [SerializeField] bool availableSkipButton;

        [SerializeField] bool disableAutoClick;

        public Sprite StepBackgroundSprite { get => stepBackgroundSprite; set => stepBackgroundSprite = value; }
        public Color StepColor { get => stepColor; set => stepColor = value; }
        public DialogAnimations Animation { get => animation; set => animation = value; }
        public EmojiType Emoji { get => emoji;set => emoji = value; }
        public string TextKey { get => textKey; set => textKey = value; }
        public int LockClickTime { get => lockClickTime; set => lockClickTime = value; }
        public int AutoClickTime { get => autoClickTime; set => autoClickTime = value; }
        public bool AvailableSkipButton { get => availableSkipButton; set => availableSkipButton = value; }
        public bool DisableAutoClick { get => disableAutoClick; set => disableAutoClick = value; }

        public DialogStep(DialogAnimations animation, string textKey, int lockClickTime, int autoClickTime, bool availableSkipButton, bool disableAutoClick, EmojiType emojiType)
        {
            Animation = animation;
            TextKey = textKey;
            LockClickTime = lockClickTime;
            AutoClickTime = autoClickTime;
            AvailableSkipButton = availableSkipButton;
            DisableAutoClick = disableAutoClick;
            Emoji = emojiType;
        }
    }
}
