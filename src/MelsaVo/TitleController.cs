/*
 * Runs the title screen. It opens and closes its windows, passes options and profiles to their own
 * controllers, and loads the Trophies or Map scene or quits. On Awake it reads two one-shot flags
 * on Game.Instance, so a scene that sets them before returning here lands straight in the extras
 * window, or in extras with the minigame selection on top.
 */
using MelsaVo;
using UnityEngine;

namespace MelsaVo
{
    public class TitleController : MonoBehaviour
    {



        [Space]
        [Header("Windows")]
        [SerializeField]
        private Window extraWindow;

        [SerializeField]
        private Window storysWindow;
        [SerializeField]
        private Window wallpaperWindow;

        [SerializeField]
        private GameObject minigamesWindowObject;

        public Window ExtraWindow { get => extraWindow; set => extraWindow = value; }
        public Window StorysWindow { get => storysWindow; set => storysWindow = value; }
        public Window WallpaperWindow { get => wallpaperWindow; set => wallpaperWindow = value; }
        public GameObject MinigamesWindowObject { get => minigamesWindowObject; set => minigamesWindowObject = value; }

        private void Awake()
        {
            // Each flag is cleared after use so a later visit to the title opens on the default
            // view. When both flags are set, both blocks run.
            if(Game.Instance.OpenMinigamesSelect)
            {
                EnableExtrasWindow(true);
                EnableMinigamesWindow(true);
                Game.Instance.OpenMinigamesSelect = false;
            }

            if(Game.Instance.OpenExtrasSelect)
            {
                EnableExtrasWindow(true);
                Game.Instance.OpenExtrasSelect = false;
            }
        }

        public void EnableExtrasWindow(bool value)
        {
            ExtraWindow.SetActive(value);
        }

        public void EnableStorysWindow(bool value)
        {
            StorysWindow.SetActive(value);
        }
        public void EnableWallpaperWindow(bool value)
        {
            WallpaperWindow.SetActive(value);
        }
        public void EnableMinigamesWindow(bool value)
        {
            MinigamesWindowObject.SetActive(value);
        }
        public void EnableOptionsWindow(bool value)
        {
            OptionsController.Instance.EnableOptionsWindows(value);
        }

        public void LoadAwards()
        {
            ScenesController.LoadSceneAsync(Scenes.Trophies);
        }
        public void EnableProfilesWindow(bool value)
        {
            ProfilesController.Instance.EnableProfileWindow(value);
        }

        public void RequestPlay()
        {
            ScenesController.LoadSceneAsync(Scenes.Map);
        }

        public void RequestExit()
        {
            // Application.Quit has no effect in the Unity editor, only in a built player.
            Application.Quit();
        }
    }
}
