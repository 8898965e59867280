/*
 * Moves its own transform in local or world space according to IsLocal. It has one setter for a
 * full position and one for each axis, and each takes a single argument.
 */
using UnityEngine;

namespace MelsaVo
{
	public class Impact : MonoBehaviour
	{
        [Space]
        [SerializeField]
        private bool isLoccal = false;

        /// <summary>
        /// Decides the space for every setter: true writes localPosition, false writes the world
        /// position.
        /// </summary>
        public bool IsLocal { get => isLoccal; set => isLoccal = value; }

        public void SetPosition(Vector3 position)
        {
            if (IsLocal)
            {
                transform.localPosition = position;
            }
            else
            {
                transform.position = position;
            }
        }

        /// <summary>
        /// Each per-axis setter rebuilds the vector from the other two components read in the same
        /// space. With IsLocal true, setting x to 5 leaves local y and z untouched.
        /// </summary>
        public void SetPositionX(float value)
        {
            if (IsLocal)
            {
                transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                transform.position = new Vector3(value, transform.position.y, transform.position.z);
            }
        }

        public void SetPositionY(float value)
        {
            if (IsLocal)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, value, transform.position.z);
            }
        }

        public void SetPositionZ(float value)
        {
            if (IsLocal)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, value);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, value);
            }
        }
    }
}
