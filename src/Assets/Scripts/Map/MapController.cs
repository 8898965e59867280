/*
 * Drives the world map screen: it publishes itself as a static instance, holds the Inspector-wired
 * level groups, windows and blocker, and turns clicks into level starts. Level starts share one
 * pattern: work out a global level id, look it up in the current profile, store it as the current
 * level, then load the Gameplay scene asynchronously. Start shows Continue only while the profile
 * has not reached Game's maximum level, and it initialises dialogs. OpenWorld plays the unlock
 * animation for one world's eight groups behind the blocker. Other handlers open options or the
 * store, show one pending map tutorial page, and provide currency and level-skip cheats.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using Spine.Unity;
 
namespace MelsaVo
{
    public class MapController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; MapLevel reads it to reach the shared lock window.
        /// </summary>
        private static MapController instance;

        [Space]
        [SerializeField] private ScrollRectMover scrollRectMover;

        [Header("LEVELS CONTEXT WINDOW")]
        public GameObject lcWindow;
        public TMP_Text header;
        [Header("WORLD DATA")]
        public List<MapLevel> levels;
        public List<MapLevelGroup> mapLevelGroups;
        [Header("OTHER")]
        [Space]
        [SerializeField] private List<Vector2> worldPositions;
        [Space]
        [SerializeField] private Window lockLevelWindow;
        [Space]
        [SerializeField] private Image blocker;
        [Space]
        [SerializeField] private GameObject continueButton;

        [Space]
        [SerializeField] private float shiftX;

        public GameObject minigame;

        public static MapController Instance
        {
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }
        public ScrollRectMover ScrollRectMover
        {
            get
            {
                return scrollRectMover;
            }

            set
            {
                scrollRectMover = value;
            }
        }
        public GameObject LCWindow
        {
            get
            {
                return lcWindow;
            }

            set
            {
                lcWindow = value;
            }
        }
        public TMP_Text Header
        {
            get
            {
                return header;
            }

            set
            {
                header = value;
            }
        }
        public List<MapLevel> Levels
        {
            get
            {
                return levels;
            }

            set
            {
                levels = value;
            }
        }
        public List<MapLevelGroup> MapLevelGroups
        {
            get
            {
                return mapLevelGroups;
            }

            set
            {
                mapLevelGroups = value;
            }
        }
        public List<Vector2> WorldPositions
        {
            get
            {
                return worldPositions;
            }

            set
            {
                worldPositions = value;
            }
        }
        public Window LockLevelWindow
        {
            get
            {
                return lockLevelWindow;
            }

            set
            {
                lockLevelWindow = value;
            }
        }
        public Image UIBlocker
        {
            get
            {
                return blocker;
            }

            set
            {
                blocker = value;
            }
        }

        public GameObject ContinueButton
        {
            get
            {
                return continueButton;
            }

            set
            {
                continueButton = value;
            }
        }

        public float ShiftX
        {
            get
            {
                return shiftX;
            }

            set
            {
                shiftX = value;
            }
        }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Runs as a coroutine, so the body below starts 0.2 seconds after Start begins.
        /// </summary>
        IEnumerator Start()
        {
            yield return new WaitForSeconds(0.2f);
            // Continue is hidden once the highest available level equals MaximumLevel, e.g. 200 of
            // 200 with the default Inspector value; any other value shows it.
            ContinueButton.SetActive(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() != Game.Instance.MaximumLevel);
            InitializeWorlds();
            // The request flag is cleared before the minigame panel is shown, so a later visit to
            // the map opens normally.
            if(Game.Instance.OpenMinigamesSelect)
            {
                Game.Instance.OpenMinigamesSelect = false;
                minigame.SetActive(true);
            }
        }

        void InitializeWorlds()
        {
            DialogsController.Instance.Initialize();
        }

        /// <summary>
        /// Worlds count from 1 with eight groups each: world 2 animates MapLevelGroups 8 to 15, one
        /// every 0.15 s, so the last starts about 1.2 s in. The blocker then stays up another 1.15
        /// s to stop clicks during the animation before dialogs are re-initialised. MapLevelGroups
        /// must hold at least worldID * 8 entries.
        /// </summary>
        public IEnumerator OpenWorld(int worldID)
        {
            UIBlocker.gameObject.SetActive(true);
            for(int i = worldID * 8 - 8; i < worldID * 8; i++)
            {
                yield return new WaitForSeconds(0.15F);
                // The animator is enabled before Play, since a disabled Animator does not advance.
                MapLevelGroups[i].animator.enabled = true;
                MapLevelGroups[i].animator.Play("Levels");
            }
            yield return new WaitForSeconds(1.15F);
            UIBlocker.gameObject.SetActive(false);
            DialogsController.Instance.Initialize();
        }

        public void OnClickContinue()
        {
            AudioController.Instance.PlaySound(AudioKey.Click1);
            ProfilesController.Instance.CurrentProfile.SetCurrentLevel(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel());
            ScenesController.LoadSceneAsync(Scenes.Gameplay);
        }

        /// <summary>
        /// When on, the blocker is tinted to alpha 170/255 (about 0.67) and its Window component is
        /// disabled; when off, alpha returns to 0 and Window is re-enabled before the object is
        /// hidden. Only the alpha of the current colour changes.
        /// </summary>
        public void EnableBlackUIBlocker(bool value)
        {
            Color color = UIBlocker.color;
            if (value)
            {
                color.a = 170.0F / 255.0F;
                UIBlocker.GetComponent<Window>().enabled = false;
            }
            else
            {
                color.a = 0.0F;
                UIBlocker.GetComponent<Window>().enabled = true;
            }
            UIBlocker.color = color;
            UIBlocker.gameObject.SetActive(value);
        }

        /// <summary>
        /// Closed groups are ignored. For an open group, the global id is the group Id plus 40 for
        /// each earlier world, e.g. group 5 in world 3 gives 5 + 2 * 40 = 85.
        /// </summary>
        public void EnableLCWindow(MapLevelGroup value)
        {
            if (!value.IsOpen)
                return;

            int levelId = value.Id + (CurrentWorld.instance.world - 1) * 40;

            Map findMap = FindObjectOfType<Map>();
            LevelData levelData = ProfilesController.Instance.CurrentProfile.GetLevelData(levelId);

            // Available and open levels both start Gameplay in the same way; any other state does
            // nothing.
            if (levelData.IsAvailable)
            {
                AudioController.Instance.PlaySound(AudioKey.Click1);
                ProfilesController.Instance.CurrentProfile.SetCurrentLevel(levelId);
                ScenesController.LoadSceneAsync(Scenes.Gameplay);

                return;
            }
            else if (levelData.IsOpen)
            {
                AudioController.Instance.PlaySound(AudioKey.Click1);
                ProfilesController.Instance.CurrentProfile.SetCurrentLevel(levelId);
                ScenesController.LoadSceneAsync(Scenes.Gameplay);
            }
        }
        /// <summary>
        /// Ignored while a window is active; otherwise starts the profile's highest available
        /// level, but only if its data reports it available.
        /// </summary>
        public void RequestLoadLastLevel()
        {
            if (Game.Instance.AnyWindowActive)
            {
                return;
            }
            LevelData data = ProfilesController.Instance.CurrentProfile.GetLevelData(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel());
            if (data.IsAvailable)
            {
                ProfilesController.Instance.CurrentProfile.SetCurrentLevel(data.Id);
                ScenesController.LoadSceneAsync(Scenes.Gameplay);
            }
        }
        public void EnableOptionsWindow(bool value)
        {
            OptionsController.Instance.EnableOptionsWindows(value);
        }
        /// <summary>
        /// Opens or closes the store window through StoreController.
        /// </summary>
        public void EnableItems(bool value)
        {
            StoreController.Instance.EnableStoryWindow(value);
        }
        public void LoadScene(string name)
        {
            ScenesController.LoadSceneAsync(name);
        }
        /// <summary>
        /// Shows at most one map tutorial page per call. It picks the first page in list order
        /// whose unlocking level is set (non-zero) and available and whose profile state is not yet
        /// achieved. It then records that page as achieved, so the next call moves on to the
        /// following page.
        /// </summary>
        public void CheckAvailableTutorial()
        {
            for (int i = 0; i < TutorialController.Instance.Pages.Count; i++)
            {
                if (TutorialController.Instance.Pages[i].LevelIdToAvailable != 0)
                {
                    LevelData levelData = ProfilesController.Instance.CurrentProfile.GetLevelData(TutorialController.Instance.Pages[i].LevelIdToAvailable);
                    if (levelData != null && levelData.IsAvailable)
                    {
                        if (!ProfilesController.Instance.CurrentProfile.GetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id).Achieved)
                        {
                            TutorialController.Instance.EnablePage(TutorialController.Instance.Pages[i].Id);
                            ProfilesController.Instance.CurrentProfile.SetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id, true);
                            return;
                        }
                    }
                }    
            }
        }

        /// <summary>
        /// Debug helper that adds 5000 coins to the current profile.
        /// </summary>
        public void AddCurrencyCheats()
        {
            ProfilesController.Instance.CurrentProfile.AddCurrency(CurrencyTypes.Coins, 5000);
        }

        /// <summary>
        /// Debug helper: makes the highest available level current, writes it with 3 stars and all
        /// three flags true, calls IncreaseLevel, then reloads the Map scene synchronously so the
        /// map redraws from the updated profile.
        /// </summary>
        public void PassLastLevelCheats()
        {
            ProfilesController.Instance.CurrentProfile.SetCurrentLevel(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel());
            ProfilesController.Instance.CurrentProfile.SetLevelData(ProfilesController.Instance.CurrentProfile.GetCurrentLevel(), 3, true, true, true);
            ProfilesController.Instance.CurrentProfile.IncreaseLevel();
            ScenesController.LoadScene(Scenes.Map);
        }
    }
}
