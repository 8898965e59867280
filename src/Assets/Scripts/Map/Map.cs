using UnityEngine;
using System.Collections.Generic;
 
namespace MelsaVo
{
    public class Map : MonoBehaviour
    {
        public List<MapWorld> world;

        private void Awake()
        {
            // Starts at index 1, because every MapWorld also refreshes itself in its own Awake.
            for (int i = 1; i < world.Count; i++)
            {
                world[i].CheckOpenState();
            }
        }
    }
}
