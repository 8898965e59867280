/*
 * Forwards the mouse-down, mouse-enter, mouse-exit and 2D trigger-stay callbacks that Unity raises
 * on this object's collider to the assigned GameplayCard, which handles them.
 */
using UnityEngine;

namespace MelsaVo
{
    public class GameplayCardColliderEvents : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before any callback fires; each forwarder calls into it without a null
        /// check.
        /// </summary>
        [SerializeField] private GameplayCard card;

        #region Properties

        public GameplayCard Card { get => card; set => card = value; }
        
        #endregion

        #region UnityMethods

        private void OnMouseDown()
        {
            card.OnMouseDown();
        }

        private void OnMouseEnter()
        {
            card.OnMouseEnter();
        }

        private void OnMouseExit()
        {
            card.OnMouseExit();
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            card.OnTriggerStay2D(collision);
        }

        #endregion
    }
}
