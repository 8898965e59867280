/*
 * Serializable record tying a currency name and CurrencyTypes value to its Sprite; the Space
 * attributes only add spacing between the fields in the Unity inspector.
 */
using UnityEngine;
using MelsaVo;

namespace MelsaVo
{
    [System.Serializable]
    public class CurrencyData
    {
        [SerializeField]
        [Space]
        private string name;

        [SerializeField]
        [Space]
        private CurrencyTypes type;

        [SerializeField]
        [Space]
        private Sprite sprite;

        public string Name { get => name; set => name = value; }
        public CurrencyTypes Type { get => type; set => type = value; }
        public Sprite Sprite { get => sprite; set => sprite = value; }
    }
}
