using UnityEngine;

namespace MelsaVo.Player
{
    /// <summary>The scenes of the build settings, by name, and the prefabs the code loads from Resources.</summary>
    public static class SceneRegistry
    {
        public static void Register()
        {
            Engine.RegisterScene(MelsaVo.Scenes.Loader, LoaderScene.Build);
            Engine.RegisterScene(MelsaVo.Scenes.Title, TitleScene.Build);
            Engine.RegisterScene(MelsaVo.Scenes.Minigame, MinigameScene.Build);
            PauseWindow.Register();
            Engine.RegisterScene(MelsaVo.Scenes.Map, MapScene.Build);
            Engine.RegisterScene(MelsaVo.Scenes.Gameplay, GameplayScene.Build);
            GameplayPrefabs.Register();
            Engine.RegisterScene(MelsaVo.Scenes.Trophies, TrophiesScene.Build);
        }
    }
}
