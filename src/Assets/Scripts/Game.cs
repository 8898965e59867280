/*
 * Holds game-wide settings and flags in one persistent singleton, most of them set in the
 * Inspector and exposed through plain properties. Awake publishes the instance and keeps it alive
 * across scene loads. Start then reads a Game XML config to choose the language and initialises
 * localisation, audio and splash screens in that order. Other scripts read Game.Instance for
 * limits such as the maximum level and for AnyWindowActive, a shared flag that the pause window
 * sets and click handlers check before acting. Losing application focus outside the Loader scene
 * spawns a pause window, and two lookups find currency data or sprites by type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
 
namespace MelsaVo
{
    public class Game : MonoBehaviour
    {
        #region constains
        /// <summary>
        /// Set in Awake; if more than one Game wakes, the last one to do so replaces it.
        /// </summary>
        private static Game instance;

        [Space]
        [SerializeField] private int levelInWorldCount = 40;
        [Space]
        [SerializeField] private int maxProfileCount = 4;
        [Space]
        [SerializeField] private int minimalLevel = 1;
        [SerializeField] private int maximumLevel = 200;
        [Space]
        [SerializeField] private int skillsCount = 4;
        [Space]
        [SerializeField] private int itemsCount = 5;
        [Space]
        [SerializeField] private int dialogsCount = 12;
        [SerializeField] public bool Title;
        [Space]
        [SerializeField] private int tutorialPagesOnMapCount = 1;

        /// <summary>
        /// Shared click gate: WindowPause holds it true while open, and MapLevel clicks,
        /// MapController.RequestLoadLastLevel and ClickableLabel ignore input while it is set.
        /// </summary>
        [HideInInspector] private bool anyWindowActive;
        [Space]
        [SerializeField] private string language;
        [Space]
        [SerializeField] private List<TrophyData> trophiesData;
        [Space]
        [SerializeField] private int comicsCount;

        [Space]
        [SerializeField] private List<CurrencyData> currencyDatas;

        [Space]
        [SerializeField] private int maximumLifesCount;
        [Space]
        [SerializeField] private TimeSpan recoveryLifeTime;

        [Space]
        [SerializeField] private bool openMinigamesSelect;
        [Space]
        [SerializeField] private bool openExtrasSelect;

        [Space]
        [HideInInspector] private int currentBackSelect;

        /// <summary>
        /// Reference to the spawned pause window; the null check on it in OnApplicationFocus stops
        /// a second one being created, and Unity's null comparison treats it as empty again once
        /// that object is destroyed.
        /// </summary>
        [Space]
        [HideInInspector] private GameObject pauseWindow;

        public static Game Instance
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

        public bool AnyWindowActive
        {
            get
            {
                return anyWindowActive;
            }

            set
            {
                anyWindowActive = value;
            }
        }

        public string Language
        {
            get
            {
                return language;
            }

            set
            {
                language = value;
            }
        }

        public int LevelInWorldCount
        {
            get
            {
                return levelInWorldCount;
            }

            set
            {
                levelInWorldCount = value;
            }
        }

        public List<TrophyData> TrophiesData
        {
            get
            {
                return trophiesData;
            }

            set
            {
                trophiesData = value;
            }
        }

        public int MaxProfileCount
        {
            get
            {
                return maxProfileCount;
            }

            set
            {
                maxProfileCount = value;
            }
        }

        public int MinimalLevel
        {
            get
            {
                return minimalLevel;
            }

            private set
            {
                minimalLevel = value;
            }
        }
        public int MaximumLevel
        {
            get
            {
                return maximumLevel;
            }

            private set
            {
                maximumLevel = value;
            }
        }
        public int SkillsCount
        {
            get
            {
                return skillsCount;
            }

            set
            {
                skillsCount = value;
            }
        }
        public int ItemsCount
        {
            get
            {
                return itemsCount;
            }

            set
            {
                itemsCount = value;
            }
        }
        public int DialogsCount
        {
            get
            {
                return dialogsCount;
            }

            set
            {
                dialogsCount = value;
            }
        }
        public int ComicsCount
        {
            get
            {
                return comicsCount;
            }

            set
            {
                comicsCount = value;
            }
        }
        public int TutorialPagesOnMapCount
        {
            get
            {
                return tutorialPagesOnMapCount;
            }

            set
            {
                tutorialPagesOnMapCount = value;
            }
        }

        public List<CurrencyData> CurrencyDatas
        {
            get
            {
                return currencyDatas;
            }

            set
            {
                currencyDatas = value;
            }
        }

        public int MaximumLifesCount
        {
            get
            {
                return maximumLifesCount;
            }

            set
            {
                maximumLifesCount = value;
            }
        }

        public TimeSpan RecoveryLifeTime
        {
            get
            {
                return recoveryLifeTime;
            }

            set
            {
                recoveryLifeTime = value;
            }
        }

        public bool OpenMinigamesSelect
        {
            get
            {
                return openMinigamesSelect;
            }

            set
            {
                openMinigamesSelect = value;
            }
        }

        public bool OpenExtrasSelect
        {
            get
            {
                return openExtrasSelect;
            }

            set
            {
                openExtrasSelect = value;
            }
        }

        public int CurrentBackSelect
        {
            get
            {
                return currentBackSelect;
            }

            set
            {
                currentBackSelect = value;
            }
        }

        public GameObject PauseWindow
        {
            get
            {
                return pauseWindow;
            }

            set
            {
                pauseWindow = value;
            }
        }

        #endregion

        /// <summary>
        /// Publishes the singleton and marks this object to survive scene loads, so its settings
        /// and flags carry from scene to scene.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Initialize runs from Start rather than Awake, so it happens after Awake has run for the
        /// objects active in the first scene.
        /// </summary>
        private void Start()
        {
            Initialize();
        }

        /// <summary>
        /// A false value means the application lost focus; a pause window is spawned then, unless
        /// one already exists or the Loader scene is active.
        /// </summary>
        private void OnApplicationFocus(bool value)
        {
            if (!value && PauseWindow == null && ScenesController.GetActiveSceneName() != Scenes.Loader)
            {
                // Loads the prefab named "Pause Window" from a Resources folder and instantiates
                // it.
                PauseWindow = Instantiate(Resources.Load("Pause Window")) as GameObject;
            }
        }

        public void Initialize()
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while the document loads.
            document.XmlResolver = null;

            // Path order: dataPath/Resources/Game.xml if it exists, else
            // dataPath/../Data/Resources/Game.xml; if neither exists the first path is kept, Load
            // throws, and the catch below falls back to the Game asset in Resources.
            string path = Application.dataPath + "/Resources/" + "Game" + ".xml";
            if (System.IO.File.Exists(Application.dataPath + "/Resources/" + "Game" + ".xml"))
            {
                path = Application.dataPath + "/Resources/" + "Game" + ".xml";
            }
            else if (System.IO.File.Exists(Application.dataPath + "/../Data/Resources/" + "Game" + ".xml"))
            {
                path = Application.dataPath + "/../Data/Resources/" + "Game" + ".xml";
            }
           
            XmlElement xml;
            try
            {
                document.Load(path);
            }
            catch
            {
                // Uses the Game text asset built into Resources; if that is absent too,
                // Resources.Load returns null and reading its text throws, ending Initialize here.
                TextAsset asset = Resources.Load("Game") as TextAsset;
                document.LoadXml(asset.text);
            }
            // The root element must be the document's first node; with an XML declaration or a
            // comment first, FirstChild is not an XmlElement and this cast throws.
            xml = (XmlElement)document.FirstChild;

            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case; a missing
                // attribute reads as an empty string, which throws FormatException and drops to
                // the catch, so the fixed language attribute is used instead.
                if (Convert.ToBoolean(xml.GetAttribute("autoLocalization")))
                {
                    // Maps the device language to a language code; any language not listed falls
                    // through to "en", e.g. Japanese gives "en".
                    if (Application.systemLanguage == SystemLanguage.Russian)
                    {
                        Language = "ru";
                    }
                    else if (Application.systemLanguage == SystemLanguage.German)
                    {
                        Language = "de";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Czech)
                    {
                        Language = "cz";
                    }
                    else if (Application.systemLanguage == SystemLanguage.French)
                    {
                        Language = "fr";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Spanish)
                    {
                        Language = "sp";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Italian)
                    {
                        Language = "it";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Dutch)
                    {
                        Language = "du";
                    }
                    else if (Application.systemLanguage == SystemLanguage.Portuguese)
                    {
                        Language = "br";
                    }
                    else
                    {
                        Language = "en";
                    }
                }
                else
                {
                    Language = xml.GetAttribute("language");
                }
            }
            catch
            {
                Language = xml.GetAttribute("language");
            }
            // Runs only after Language holds its final value; the AudioController and
            // SplashScreensController instances must already exist here or these calls throw.
            Localizator.Initialize();
            AudioController.Instance.Initialize();
            SplashScreensController.Instance.Initialize();
        }

        /// <summary>
        /// Linear search returning the first entry whose Type matches, or null when none does; with
        /// duplicate types the earlier entry wins.
        /// </summary>
        public CurrencyData GetCurrencyData(CurrencyTypes type)
        {
            for (int i = 0; i < CurrencyDatas.Count; i++)
            {
                if (CurrencyDatas[i].Type == type)
                {
                    return CurrencyDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetCurrencyData but returns only the sprite; an unknown type gives null,
        /// as does a matching entry with no sprite assigned.
        /// </summary>
        public Sprite GetCurrencySprite(CurrencyTypes type)
        {
            for (int i = 0; i < CurrencyDatas.Count; i++)
            {
                if (CurrencyDatas[i].Type == type)
                {
                    return CurrencyDatas[i].Sprite;
                }
            }
            return null;
        }
    }
}
