/*
 * Gives DialogStep an empty constructor and one that sets seven step settings at once, storing
 * each argument unchanged in its matching property.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MelsaVo
{
    public partial class DialogStep
    {
        public DialogStep() { }

        /// <summary>
        /// Arguments are assigned exactly as given, with no range or null checks on the times or
        /// the text key.
        /// </summary>
        public DialogStep(DialogStepAnimations animation, string textKey, int lockClickTime, int autoClickTime, bool availableSkipButton, bool disableAutoClick, EmojiType emojiType)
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
