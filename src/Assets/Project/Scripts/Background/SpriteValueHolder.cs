using System;
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Pairs one background sprite with inclusive level ranges, x being the lowest key and y the
    /// highest. GetSprite returns Background when the key falls in any range and null otherwise.
    /// With ranges (1,5) and (10,12), key 5 matches and key 7 does not. An empty array never
    /// matches.
    /// </summary>
    [Serializable]
    public class SpriteValueHolder
    {
        #region Variables

        /// <summary>
        /// Returns or sets a sprite
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Sprite background;

        /// <summary>
        /// Returns or sets a sprites values levels
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Vector2[] spriteValuesLevels;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets a sprite
        /// </summary>
        public Sprite Background
        {
            get
            {
                return background;
            }
            set
            {
                background = value;
            }
        }

        /// <summary>
        /// Returns or sets a sprites values levels
        /// </summary>
        public Vector2[] SpriteValuesLevels
        {
            // A range whose x is greater than its y matches no key.
            get
            {
                return spriteValuesLevels;
            }
            set
            {
                spriteValuesLevels = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns the value of a key if it is contained
        /// </summary>
        /// <param name="key">Set a key</param>
        public Sprite GetSprite(int key)
        {
            // Run loop
            for (int i = 0; i < SpriteValuesLevels.Length; i++)
            {
                // Checks the key is in range
                if (key >= SpriteValuesLevels[i].x && key <= SpriteValuesLevels[i].y)
                {
                    // Returns a Background sprite
                    return Background;
                }
            }

            // Return null
            return null;
        }

        #endregion Methods
    }

}
