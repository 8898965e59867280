using System;
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The minigames window of the Title scene: the choice of a minigame.</summary>
    public static class MinigamesView
    {
        public static void Build(GameObject window)
        {
            LoaderController loader = window.Add<LoaderController>();
            // A persistent listener may call a property's setter: each button sets Game.CurrentBackSelect, then loads the Minigame scene.
            Delegate select = Delegate.CreateDelegate(typeof(UnityAction<int>), Game.Instance, typeof(Game).GetProperty(nameof(Game.CurrentBackSelect)).GetSetMethod());
            for (int i = 1; i <= MinigameScene.MinigameCount; i++)
            {
                Button("Minigame " + i, window, select, i).onClick.On(new UnityAction<string>(loader.LoadScene), MelsaVo.Scenes.Minigame);
            }
        }
    }
}
