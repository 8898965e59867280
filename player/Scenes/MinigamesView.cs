using UnityEngine;

namespace MelsaVo.Player
{
    /// <summary>The minigames window of the Title scene: the choice of a minigame.</summary>
    public static class MinigamesView
    {
        public static void Build(GameObject window)
        {
        }
    }
}
