/*
 * Serializable string-to-sprite pair, so lists of keyed sprites can be filled in the inspector.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class KeySpriteValue
    {
        [Space]
        [SerializeField]
        private string key;
        [Space]
        [SerializeField]
        private Sprite value = null;

        public string Key { get => key; set => key = value; }
        public Sprite Value { get => value; set => this.value = value; }
    }
}
