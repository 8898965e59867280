/*
 * Holds a minigame's number and, on Select, stores it in Game.Instance.CurrentBackSelect.
 */
using UnityEngine;

namespace MelsaVo
{
    public class MinigameButton : MonoBehaviour
    {
        [SerializeField]
        private int number;

        public int Number { get => number; set => number = value; }

        public void Select()
        {
            Game.Instance.CurrentBackSelect = Number;
        }
    }
}
