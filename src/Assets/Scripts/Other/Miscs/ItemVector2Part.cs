/*
 * Wraps a list of Vector2 points in a serializable class, so such lists can be stored and edited
 * as elements of other serialized collections.
 */
using System.Collections.Generic;
using UnityEngine;
 
namespace MelsaVo
{
    [System.Serializable]
    public class ItemVector2Part
    {
        [SerializeField] private List<Vector2> vector2s = new List<Vector2>();

        public List<Vector2> Vector2s
        {
            get
            {
                return vector2s;
            }

            set
            {
                vector2s = value;
            }
        }
    }
}
