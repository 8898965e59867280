using UnityEngine;

namespace MelsaVo.Player
{
    /// <summary>The wallpapers window of the Title scene.</summary>
    public static class WallpapersView
    {
        public static void Build(GameObject window)
        {
        }
    }
}
