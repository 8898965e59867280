/*
 * Reports clicks on a minigame label to MinigameController by its zero-based Index, unless Game
 * says a window is open.
 */
using UnityEngine;
 
namespace MelsaVo
{
    public class ClickableLabel : MonoBehaviour
    {
        [Header("Info. Start indexing at 0")]
        [Space]
        [SerializeField] private int index;
        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }

        /// <summary>
        /// Needs a collider on this object for Unity to raise the click.
        /// </summary>
        void OnMouseDown()
        {
            if (Game.Instance.AnyWindowActive)
            {
                return;
            }
            MinigameController.Instance.CheckLabel(Index);
        }
    }
}
