using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>A minigames window (of the Title and of the Map): the choice of a minigame.</summary>
    public static class MinigamesView
    {
        public static void Build(GameObject window)
        {
            LoaderController loader = window.Add<LoaderController>();
            for (int i = 1; i <= MinigameScene.MinigameCount; i++)
            {
                // Each button's MinigameButton sets Game.CurrentBackSelect to its number, then the Minigame scene loads.
                Button button = Button("Minigame " + i, window);
                MinigameButton minigame = button.gameObject.Add<MinigameButton>();
                minigame.Number = i;
                button.onClick.On(new UnityAction(minigame.Select));
                button.onClick.On(new UnityAction<string>(loader.LoadScene), MelsaVo.Scenes.Minigame);
            }
        }
    }
}
