/*
 * Builds the Title scene under one canvas. The canvas holds a logo controller with one image entry
 * per language, a TitleController whose main menu buttons call into it, and four windows. The
 * extras window opens the stories, wallpapers and minigames windows. Each window has a close
 * button that calls the same Enable method with false. Each window is handed to the controller
 * before its view builder fills in its content.
 */
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The Title scene: the main menu with its extras, stories, wallpapers and minigames windows.</summary>
    public static class TitleScene
    {
        public static void Build()
        {
            MainCamera();
            GameObject canvas = Ui("Title Canvas");
            canvas.Add<Canvas>();
            LogoController logo = Ui("Logo", canvas).Add<LogoController>();
            logo.Set("currentImage", logo.gameObject.Add<UnityEngine.UI.Image>());
            // Each language key gets a logo entry whose sprite is made from an empty 0 by 0
            // texture named after that language.
            foreach (string language in new[] { "en", "ru", "de", "fr" })
            {
                LogoObject entry = Data<LogoObject>().Set("key", language);
                entry.Image = Sprite.Create(new Texture2D(0, 0) { name = "Logo " + language }, new Rect(), Vector2.zero);
                logo.Logos.Add(entry);
            }

            TitleController title = canvas.Add<TitleController>();
            GameObject menu = Ui("Menu", canvas);
            Button("Play", menu, new UnityAction(title.RequestPlay));
            Button("Awards", menu, new UnityAction(title.LoadAwards));
            Button("Extras", menu, new UnityAction<bool>(title.EnableExtrasWindow), true);
            Button("Options", menu, new UnityAction<bool>(title.EnableOptionsWindow), true);
            Button("Profiles", menu, new UnityAction<bool>(title.EnableProfilesWindow), true);
            Button("Exit", menu, new UnityAction(title.RequestExit));

            GameObject extras = Ui("Extras Window", canvas, false);
            // Each window is given to the TitleController under a field name, with a Window
            // component named for it.
            title.Set("extraWindow", extras.Add<Window>().Set("name", "Extras"));
            Button("Stories", extras, new UnityAction<bool>(title.EnableStorysWindow), true);
            Button("Wallpapers", extras, new UnityAction<bool>(title.EnableWallpaperWindow), true);
            Button("Minigames", extras, new UnityAction<bool>(title.EnableMinigamesWindow), true);
            Button("Close Extras", extras, new UnityAction<bool>(title.EnableExtrasWindow), false);

            GameObject stories = Ui("Stories Window", canvas, false);
            title.Set("storysWindow", stories.Add<Window>().Set("name", "Stories"));
            Button("Close Stories", stories, new UnityAction<bool>(title.EnableStorysWindow), false);
            StoriesView.Build(stories);

            GameObject wallpapers = Ui("Wallpapers Window", canvas, false);
            title.Set("wallpaperWindow", wallpapers.Add<Window>().Set("name", "Wallpapers"));
            Button("Close Wallpapers", wallpapers, new UnityAction<bool>(title.EnableWallpaperWindow), false);
            WallpapersView.Build(wallpapers);

            // Unlike the other three windows, the minigames window goes to the controller as a
            // plain GameObject, with no Window component.
            GameObject minigames = Ui("Minigames Window", canvas, false);
            title.Set("minigamesWindowObject", minigames);
            Button("Close Minigames", minigames, new UnityAction<bool>(title.EnableMinigamesWindow), false);
            MinigamesView.Build(minigames);
        }
    }
}
