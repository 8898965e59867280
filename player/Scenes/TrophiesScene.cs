/*
 * Builds the Trophies scene: a back button that returns to the last scene, and eleven trophy views
 * in a row, each an info view made by LoaderScene.
 */
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The Trophies scene: every trophy, locked or achieved, with its texts, and the way back.</summary>
    public static class TrophiesScene
    {
        public static void Build()
        {
            MainCamera();
            GameObject canvas = Ui("Trophies Canvas");
            canvas.Add<Canvas>();
            TrophiesController controller = canvas.Add<TrophiesController>();
            Button("Back", canvas, new UnityAction(controller.LoadLastScene));
            // i runs from 1 to 11 to match TrophiesTypes, which starts at 1. Trophy i sits at x =
            // -500 + 100i, which spans -400 to 600.
            for (int i = 1; i <= 11; i++)
            {
                GameObject place = Ui("Trophy " + i, canvas).At(-500 + 100 * i, 0);
                LoaderScene.TrophyView(place, ThrophyState.Info).Type = (TrophiesTypes)i;
            }
        }
    }
}
