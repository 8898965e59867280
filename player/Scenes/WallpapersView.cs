/*
 * Fills the Title scene's wallpapers window with a WallpaperController. It loads five background
 * sprites from Resources and pairs each with the level at the same index in LevelToAvailable. It
 * also adds a lock overlay, the set-wallpaper button, and the previous and next buttons.
 */
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The wallpapers window of the Title scene: the backgrounds, each open from its level, and the button that sets one as the desktop's.</summary>
    public static class WallpapersView
    {
        public static readonly int[] LevelToAvailable = { 1, 5, 10, 20, 40 };

        public static void Build(GameObject window)
        {
            WallpaperController wallpapers = window.Add<WallpaperController>();
            wallpapers.Set("wallpapersWindow", window).Set("extraBackgroundImage", Image("Extra Background", window)).Set("backgroundImage", Image("Wallpaper", window));
            // Sprite i is loaded from "Backgrounds/Background " + (i + 1). So Background 1 pairs
            // with level 1 and Background 5 with level 40, and both lists always grow to the same
            // length.
            for (int i = 0; i < LevelToAvailable.Length; i++)
            {
                wallpapers.Backgrounds.Add(Resources.Load<Sprite>("Backgrounds/Background " + (i + 1)));
                wallpapers.LevelToAvailable.Add(LevelToAvailable[i]);
            }
            GameObject locked = Ui("Lock", window, false);
            Text("Message", locked, "Locked");
            wallpapers.Set("lockBackgroundObject", locked);
            wallpapers.Set("setWallpaperButton", Button("Set Wallpaper", window, new UnityAction(wallpapers.SetWallpaper)).gameObject);
            wallpapers.Set("previousButton", StateButton("Previous Wallpaper", window, new UnityAction(wallpapers.PreviosBack)));
            wallpapers.Set("nextButton", StateButton("Next Wallpaper", window, new UnityAction(wallpapers.NextBack)));
        }
    }
}
