/*
 * Holds what is kept for one player profile: currencies, wild cards, skills, items, and
 * AchievedObject flags for dialogs, comics and map tutorial pages. It also holds
 * MiniGamesComplite, appearance and audio or display settings, trophies, the current world and
 * several DateTime and int lists. Every list field starts empty, and the properties are plain
 * get/set except the two volume setters, which also notify AudioController.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace MelsaVo
{
    [Serializable]
    public class ProfileData
    {
        [SerializeField]
        [Space]
        private string name;

        /// <summary>
        /// Space and Header both apply to currencies; the blank line between them does not detach
        /// the attributes.
        /// </summary>
        [SerializeField]
        [Space]

        [Header("Currencys")]
        private List<Currency> currencies = new List<Currency>();

        /// <summary>
        /// collectedWildCardsInLevelsCount and collectedWildCards are independent lists; nothing in
        /// this class keeps their contents in step.
        /// </summary>
        [SerializeField]
        [Space]
        [Header("Wild Cards")]
        private List<int> collectedWildCardsInLevelsCount = new List<int>();
        [SerializeField] private List<GameplayCardState> collectedWildCards = new List<GameplayCardState>();

        [SerializeField]
        [Space]
        [Header("Skills")]
        private List<AchievedObject> skillsEmerged = new List<AchievedObject>();
        /// <summary>
        /// skillsEmerged, skillsCount and skillsCooldownTime are separate lists, and this class
        /// does not align their lengths or order.
        /// </summary>
        [SerializeField]
        [Space]
        private List<int> skillsCount = new List<int>();
        [SerializeField]
        [Space]
        private List<int> skillsCooldownTime = new List<int>();

        [SerializeField]
        [Space]
        [Header("Items")]
        private List<AchievedObject> items = new List<AchievedObject>();

        /// <summary>
        /// Dialogs, comics and map tutorial pages each get their own AchievedObject list, so their
        /// ids are kept apart per kind.
        /// </summary>
        [SerializeField]
        [Space]
        [Header("Dialogs")]
        private List<AchievedObject> dialogsShowedStates = new List<AchievedObject>();

        [SerializeField]
        [Space]
        [Header("Comics")]
        private List<AchievedObject> comicsShowedStates = new List<AchievedObject>();

        [SerializeField]
        [Space]
        [Header("Tutorial")]
        private List<AchievedObject> tutorialPagesOnMapShowedStates = new List<AchievedObject>();

        [SerializeField]
        [Space]
        [Header("Extras")]
        private List<int> miniGamesComplite = new List<int>();

        /// <summary>
        /// Shirt and suit selections are plain ints with no range check here.
        /// </summary>
        [SerializeField]
        [Space]
        [Header("Settings")]
        private int selectedShirtIndex;
        [SerializeField]
        private int selectedSuitIndex;

        /// <summary>
        /// Range only shapes the inspector slider; the MusicVolumeValue setter stores any value
        /// unclamped, and the same holds for soundVolumeValue.
        /// </summary>
        [SerializeField]
        [Space]
        [Range(0, 1)]
        private float musicVolumeValue;
        [SerializeField]
        [Range(0, 1)]
        private float soundVolumeValue;

        /// <summary>
        /// The fullscreen and cursor flags are only stored; nothing in this class applies them.
        /// </summary>
        [SerializeField]
        private bool isFullScreenEnable;

        [SerializeField]
        private bool isCursorEnable;

        [SerializeField]
        [Space]
        [Header("Trophies")]
        private List<TrophyData> trophiesData = new List<TrophyData>();

        [SerializeField]
        [Space]
        [Header("Current World")]
        private int currentWorld;

        [Space]
        [Header("Other")]
        [HideInInspector]
        private List<DateTime> recoveryLifesTimes = new List<DateTime>();
        /// <summary>
        /// This HideInInspector applies to unlimetedLifesTime below despite the blank line.
        /// </summary>
        [HideInInspector]

        private DateTime unlimetedLifesTime;
        [Space]
        [HideInInspector]
        private int currentLevel;
        [Space]
        [HideInInspector]
        private List<int> magaz = new List<int>();
        [Space]
        [HideInInspector]
        private List<int> worldAnim = new List<int>();

        public string Name { get => name; set => name = value; }
        public List<Currency> Currencies { get => currencies; set => currencies = value; }
        public List<int> CollectedWildCardsInLevelsCount { get => collectedWildCardsInLevelsCount; set => collectedWildCardsInLevelsCount = value; }
        public List<GameplayCardState> CollectedWildCards { get => collectedWildCards; set => collectedWildCards = value; }
        public List<AchievedObject> SkillsEmerged { get => skillsEmerged; set => skillsEmerged = value; }
        public List<int> SkillsCount { get => skillsCount; set => skillsCount = value; }
        public List<int> SkillsCooldonwTime { get => skillsCooldownTime; set => skillsCooldownTime = value; }
        public List<AchievedObject> Items { get => items; set => items = value; }
        public List<AchievedObject> DialogsShowedStates { get => dialogsShowedStates; set => dialogsShowedStates = value; }
        public List<AchievedObject> ComicsShowedStates { get => comicsShowedStates; set => comicsShowedStates = value; }
        public List<AchievedObject> TutorialPagesOnMapShowedStates { get => tutorialPagesOnMapShowedStates; set => tutorialPagesOnMapShowedStates = value; }
        public List<int> MiniGamesComplite { get => miniGamesComplite; set => miniGamesComplite = value; }
        public int SelectedShirtIndex { get => selectedShirtIndex; set => selectedShirtIndex = value; }
        public int SelectedSuitIndex { get => selectedSuitIndex; set => selectedSuitIndex = value; }
        /// <summary>
        /// Any assignment, even of the same value, calls AudioController.Instance.Refresh so the
        /// new volume is applied at once. The null check lets the value be set while no
        /// AudioController exists.
        /// </summary>
        public float MusicVolumeValue {
            get => musicVolumeValue;

            set
            {
                musicVolumeValue = value;
                if (AudioController.Instance != null)
                    AudioController.Instance.Refresh();
            }
        }
        /// <summary>
        /// Follows the same refresh path as MusicVolumeValue.
        /// </summary>
        public float SoundVolumeValue
        {
            get => soundVolumeValue;
            set
            {
                soundVolumeValue = value;
                if (AudioController.Instance != null)
                    AudioController.Instance.Refresh();
            }
        }
        public bool IsFullScreenEnable { get => isFullScreenEnable; set => isFullScreenEnable = value; }
        public bool IsCursorEnable { get => isCursorEnable; set => isCursorEnable = value; }
        public List<TrophyData> TrophiesData { get => trophiesData; set => trophiesData = value; }
        /// <summary>
        /// ComicsSettings.CanEnable compares each comic's World with this value on the current
        /// profile.
        /// </summary>
        public int CurrentWorld { get => currentWorld; set => currentWorld = value; }
        public List<DateTime> RecoveryLifesTimes { get => recoveryLifesTimes; set => recoveryLifesTimes = value; }
        public DateTime UnlimetedLifesTime { get => unlimetedLifesTime; set => unlimetedLifesTime = value; }
        public int CurrentLevel { get => currentLevel; set => currentLevel = value; }
        public List<int> MagazItem { get => magaz; set => magaz = value; }
        public List<int> WorldAnim { get => worldAnim; set => worldAnim = value; }
    }
}
