/*
 * Serializable bundle of an Image and four sprites for a button's normal, hover, pressed and
 * disabled looks. Each Set method only swaps the Image's sprite, so the caller decides which state
 * applies and when.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    [System.Serializable]
    public class DataButtonState
    {
        [SerializeField]
        private Image image = null;

        [HeaderAttribute("Sprites")]
        [Space]
        [SerializeField]
        private Sprite normal = null;
        [SerializeField]
        private Sprite hover = null;
        [SerializeField]
        private Sprite pressed = null;
        [SerializeField]
        private Sprite disable = null;

        public Image Image { get => image; set => image = value; }
        public Sprite Normal { get => normal; set => normal = value; }
        public Sprite Hover { get => hover; set => hover = value; }
        public Sprite Pressed { get => pressed; set => pressed = value; }
        public Sprite Disable { get => disable; set => disable = value; }

        /// <summary>
        /// Each setter assigns the stored sprite as it is, so a sprite left unassigned in the
        /// inspector clears the image's sprite.
        /// </summary>
        public void SetNormalState()
        {
            Image.sprite = Normal;
        }

        public void SetHoverState()
        {
            Image.sprite = Hover;
        }

        public void SetPressedState()
        {
            Image.sprite = Pressed;
        }

        public void SetDisableState()
        {
            Image.sprite = Disable;
        }
    }
}
