/*
 * Links one EmojiType to the GameObject that SetEmoji activates when a step's Emoji matches it and
 * deactivates otherwise.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class EmojiElement
    {
        [SerializeField]
        private EmojiType emojiType;
        [SerializeField]
        private GameObject characterEmotions;

        public EmojiType EmojiIndex { get => emojiType; set => emojiType = value; }
        public GameObject CharacterEmotions { get => characterEmotions; set => characterEmotions = value; }
    }
}
