/*
 * Builds a ComicsController under the canvas with one ComicsSettings entry for each row of Comics.
 * Each entry holds a prefab made through Engine.BuildAsset, and that prefab carries the comic's
 * frame images, its text and the Next Frame and Close Comics buttons wired to the Comics
 * component.
 */
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>A scene's ComicsController with the comics prefabs: each comic's frames, its text and its buttons.</summary>
    public static class ComicsView
    {
        /// <summary>Comic id, the world and level that show it, whether it waits for the level's completion, its frame count.</summary>
        public static readonly (int id, int level, bool afterComplete, int frames)[] Comics = { (1, 1, false, 2), (2, 2, false, 2), (3, 5, false, 2), (4, 10, false, 2), (5, 20, false, 2), (6, 39, true, 2) };

        /// <summary>
        /// autoEnable is copied into every entry, and World is set to 1 for each of them.
        /// </summary>
        public static ComicsController Build(GameObject canvas, bool autoEnable)
        {
            ComicsController controller = Ui("Comics", canvas).Add<ComicsController>();
            controller.Parent = canvas;
            foreach (var (id, level, afterComplete, frames) in Comics)
            {
                ComicsSettings settings = Data<ComicsSettings>();
                settings.Id = id;
                settings.World = 1;
                settings.Level = level;
                settings.AutoEnable = autoEnable;
                settings.AfterCompleteLevel = afterComplete;
                // The deconstructed foreach variables are new on each pass, so each lambda builds
                // its own comic's prefab.
                settings.MainObject = Engine.BuildAsset(() => Prefab(id, frames));
                controller.ComicsSettings.Add(settings);
            }
            return controller;
        }

        private static GameObject Prefab(int id, int frameCount)
        {
            GameObject root = Ui("Comics " + id);
            Comics comics = root.Add<Comics>();
            // Set writes the component's fields by name and returns the component, so the calls
            // can be chained.
            comics.Set("name", "Comics " + id).Set("index", id).Set("mainWindow", root);
            for (int i = 1; i <= frameCount; i++)
            {
                // Frames are named from "Frame 1" and added in order, so list index i - 1 holds
                // frame i.
                comics.Frames.Add(Image("Frame " + i, root, false).gameObject);
            }
            comics.ComicsText = (TMPro.TextMeshProUGUI)Text("Comics Text", root);
            Button("Next Frame", root, new UnityAction(comics.NextFrame));
            Button("Close Comics", root, new UnityAction(comics.Close));
            return root;
        }
    }
}
