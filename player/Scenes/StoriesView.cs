using UnityEngine;

namespace MelsaVo.Player
{
    /// <summary>The stories (comics) window of the Title scene.</summary>
    public static class StoriesView
    {
        public static void Build(GameObject window)
        {
        }
    }
}
