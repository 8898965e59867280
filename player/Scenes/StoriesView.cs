/*
 * Fills the Title scene's stories window with a comics viewer from ComicsView, then adds one
 * button per entry of ComicsView.Comics that opens that comic by its id.
 */
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The stories (comics) window of the Title scene.</summary>
    public static class StoriesView
    {
        public static void Build(GameObject window)
        {
            ComicsController comics = ComicsView.Build(window, false);
            foreach (var comic in ComicsView.Comics)
            {
                Button("Story " + comic.id, window, new UnityAction<int>(comics.EnableComicsWithId), comic.id);
            }
        }
    }
}
