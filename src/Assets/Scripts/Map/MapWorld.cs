/*
 * Groups a world's level slots and refreshes each slot's open state and stars when the world
 * wakes; Map can trigger the same refresh again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class MapWorld : MonoBehaviour
    {
        public Map map;
        public int id;
        public List<MapLevelGroup> levelGroups;

        private void Awake()
        {
            CheckOpenState();
        }

        public void CheckOpenState()
        {
            for (int i = 0; i < levelGroups.Count; i++)
            {
                levelGroups[i].InitializeNumberStars();
            }
        }
    }
}
