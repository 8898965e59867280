/*
 * Holds one player's saved state, a ProfileData block plus a LevelsData list, and wraps reads and
 * changes to it in small lookup and update methods. Most lookups walk a list for the first entry
 * whose Id or Type matches, and return null or do nothing when none does. The skill and wild-card
 * count arrays are instead indexed by a one-based id minus one. Most setters write through to
 * ProfilesController.Instance as soon as they change state, using SaveProfileData for profile
 * fields and SaveLevelData for level entries. The level methods index LevelsData by position and
 * expect Game.Instance.LevelInWorldCount consecutive entries per world.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Serializable and the SerializeField attributes below let Unity's serializer and inspector
    /// reach both private blocks, while code goes through the properties.
    /// </summary>
    [System.Serializable]
    public class Profile
    {
        /// <summary>
        /// Assigning a new block replaces the whole profile state and saves nothing.
        /// </summary>
        public ProfileData ProfileData
        {
            get
            {
                return profileData;
            }
            set
            {
                profileData = value;
            }
        }

        /// <summary>
        /// Position in this list matters: the world and level arithmetic further down reads entries
        /// by index, not by Id.
        /// </summary>
        public List<LevelData> LevelsData
        {
            get
            {
                return levelsData;
            }
            set
            {
                levelsData = value;
            }
        }

        /// <summary>
        /// The field initializers mean a new Profile never has a null block, so the constructor can
        /// write Name directly.
        /// </summary>
        [Space]
        [SerializeField]
        private ProfileData profileData = new ProfileData();
        [Space]
        [SerializeField]
        private List<LevelData> levelsData = new List<LevelData>();

        public Profile()
        {

        }

        /// <summary>
        /// Only the name is set and nothing is saved; every other field keeps its initializer
        /// value.
        /// </summary>
        public Profile(string name)
        {
            ProfileData.Name = name;
        }

        /// <summary>
        /// Returns the stored Currency object itself, so a caller changing it alters the profile,
        /// but that change is only persisted by a later save.
        /// </summary>
        public Currency GetCurrency(CurrencyTypes type)
        {
            for (int i = 0; i < ProfileData.Currencies.Count; i++)
            {
                if (ProfileData.Currencies[i].Type == type)
                {
                    return ProfileData.Currencies[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Adds to the first entry of that type; a negative quantity subtracts. For example, Gold
        /// at 10 plus 5 gives 15. If the type is not in the list, nothing changes but the profile
        /// is still saved.
        /// </summary>
        public void AddCurrency(CurrencyTypes type, int quantity)
        {
            for (int i = 0; i < ProfileData.Currencies.Count; i++)
            {
                if (ProfileData.Currencies[i].Type == type)
                {
                    ProfileData.Currencies[i].Quantity += quantity;
                    break;
                }
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// Takes the type and amount from the passed Currency; that object itself is not stored.
        /// </summary>
        public void AddCurrency(Currency currency)
        {
            for (int i = 0; i < ProfileData.Currencies.Count; i++)
            {
                if (ProfileData.Currencies[i].Type == currency.Type)
                {
                    ProfileData.Currencies[i].Quantity += currency.Quantity;
                    break;
                }
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// There is no break here, so every entry of the type is reduced. There is also no lower
        /// bound, so 3 minus 5 leaves -2.
        /// </summary>
        public void RemoveCurrency(CurrencyTypes type, int quantity)
        {
            for (int i = 0; i < ProfileData.Currencies.Count; i++)
            {
                if (ProfileData.Currencies[i].Type == type)
                {
                    ProfileData.Currencies[i].Quantity -= quantity;
                }
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        public void RemoveCurrency(Currency currency)
        {
            for (int i = 0; i < ProfileData.Currencies.Count; i++)
            {
                if (ProfileData.Currencies[i].Type == currency.Type)
                {
                    ProfileData.Currencies[i].Quantity -= currency.Quantity;
                }
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// Returns null for an unknown id, so callers must check before reading Achieved.
        /// </summary>
        public AchievedObject GetSkillEmergedStateWithId(int id)
        {
            for (int i = 0; i < ProfileData.SkillsEmerged.Count; i++)
            {
                if (ProfileData.SkillsEmerged[i].Id == id)
                {
                    return ProfileData.SkillsEmerged[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Saves only when a matching id is found; an unknown id is ignored without saving.
        /// </summary>
        public void SetSkillEmergedStateWitId(int id, bool value)
        {
            for (int i = 0; i < ProfileData.SkillsEmerged.Count; i++)
            {
                if (ProfileData.SkillsEmerged[i].Id == id)
                {
                    ProfileData.SkillsEmerged[i].Achieved = value;
                    ProfilesController.Instance.SaveProfileData(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Skill ids are one-based here: id 1 reads element 0. An id such as 0, or one past the
        /// end, throws inside the try and is reported as 0.
        /// </summary>
        public int GetCurrentSkillCountWithId(int id)
        {
            try
            {
                return ProfileData.SkillsCount[id - 1];
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// If the index is out of range, the write throws before the save, so nothing is stored or
        /// saved and the caller gets no signal.
        /// </summary>
        public void SetCurrentSkillCountWithId(int id, int value)
        {
            try
            {
                ProfileData.SkillsCount[id - 1] = value;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// Uses the same one-based mapping as the skill count, so id 2 reads element 1, and
        /// out-of-range ids read as 0.
        /// </summary>
        public int GetCurrentSkillCooldonwTimeWithId(int id)
        {
            try
            {
                return ProfileData.SkillsCooldonwTime[id - 1];
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Only positive values are recorded, and each value at most once, so MagazItem acts as a
        /// set. Zero or negative values return without saving.
        /// </summary>
        public void SetMagazine(int value)
        {
            if (value > 0)
            {
                Debug.Log("<color=red>Error: </color>" + "SetMagazine");
                if (ProfileData.MagazItem.Count == 0)
                {

                    ProfileData.MagazItem.Add(value);
                }
                else
                {
                    if (!ProfileData.MagazItem.Contains(value))
                    {
                        ProfileData.MagazItem.Add(value);
                    }
                }
                ProfilesController.Instance.SaveProfileData(this);
                
            }
        }

        /// <summary>
        /// Counts distinct entries rather than summing them. After SetMagazine(3), SetMagazine(3)
        /// and SetMagazine(7) this returns 2.
        /// </summary>
        public int GetMagazine()
        {
            return ProfileData.MagazItem.Count;
        }

        /// <summary>
        /// Mirrors the skill-count setter: a one-based id, and an out-of-range index is swallowed
        /// before the save.
        /// </summary>
        public void SetCurrentSkillCooldownTimeWithId(int id, int value)
        {
            try
            {
                ProfileData.SkillsCooldonwTime[id - 1] = value;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unlike the other indexed getters this has no try. Level 1 reads element 0, but level 0
        /// or a level past the end throws to the caller.
        /// </summary>
        public int GetCollectedWildCardsInLevelsCount(int level)
        {
            return ProfileData.CollectedWildCardsInLevelsCount[level - 1];
        }

        public void SetCollectedWildCardsInLevelsCount(int level, int value)
        {
            try
            {
                ProfileData.CollectedWildCardsInLevelsCount[level - 1] = value;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch { }
        }

        /// <summary>
        /// Reads and writes the same slot, so level 4 increments element 3. An out-of-range level
        /// is swallowed and nothing is saved.
        /// </summary>
        public void IncreaseColledctedWildCardsInLevelsCount(int level)
        {
            try
            {
                ProfileData.CollectedWildCardsInLevelsCount[level - 1] = ProfileData.CollectedWildCardsInLevelsCount[level - 1] + 1;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch { }
        }

        /// <summary>
        /// No duplicate check, so adding the same card twice stores it twice.
        /// </summary>
        public void AddWildCardToCollectedWildCards(GameplayCardState value)
        {
            ProfileData.CollectedWildCards.Add(value);

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// First tries the list's own equality-based Remove. If that finds nothing, it falls back
        /// to the first stored card with the same Suit and Value, so a separate copy with matching
        /// fields still removes one card. Nothing is saved when neither matches.
        /// </summary>
        public void RemoveWildCardFromCollectedWildCards(GameplayCardState value)
        {
            if (ProfileData.CollectedWildCards.Contains(value))
            {
                ProfileData.CollectedWildCards.Remove(value);

                ProfilesController.Instance.SaveProfileData(this);
            }
            else
            {
                for (int i = 0; i < ProfileData.CollectedWildCards.Count; i++)
                {
                    if (ProfileData.CollectedWildCards[i].Suit == value.Suit && ProfileData.CollectedWildCards[i].Value == value.Value)
                    {
                        ProfileData.CollectedWildCards.RemoveAt(i);
                        ProfilesController.Instance.SaveProfileData(this);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public AchievedObject GetItemStateWithId(int id)
        {
            for (int i = 0; i < ProfileData.Items.Count; i++)
            {
                if (ProfileData.Items[i].Id == id)
                {
                    return ProfileData.Items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// CheckAllTrophies runs before the save, so any trophy change it triggers is persisted in
        /// the same call. An unknown id skips both.
        /// </summary>
        public void SetItemStateWithId(int id, bool value)
        {
            for (int i = 0; i < ProfileData.Items.Count; i++)
            {
                if (ProfileData.Items[i].Id == id)
                {
                    ProfileData.Items[i].Achieved = value;

                    CheckAllTrophies();

                    ProfilesController.Instance.SaveProfileData(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null when no dialog entry has this id.
        /// </summary>
        public AchievedObject GetDialogsShowedStateWithId(int id)
        {
            for (int i = 0; i < ProfileData.DialogsShowedStates.Count; i++)
            {
                if (ProfileData.DialogsShowedStates[i].Id == id)
                {
                    return ProfileData.DialogsShowedStates[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when no comics entry has this id.
        /// </summary>
        public AchievedObject GetComicsShowedStateWithId(int id)
        {
            for (int i = 0; i < ProfileData.ComicsShowedStates.Count; i++)
            {
                if (ProfileData.ComicsShowedStates[i].Id == id)
                {
                    return ProfileData.ComicsShowedStates[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Saves only when a matching entry exists.
        /// </summary>
        public void SetComicsShowedStateWithId(int id, bool value)
        {
            for (int i = 0; i < ProfileData.ComicsShowedStates.Count; i++)
            {
                if (ProfileData.ComicsShowedStates[i].Id == id)
                {
                    ProfileData.ComicsShowedStates[i].Achieved = value;
                    ProfilesController.Instance.SaveProfileData(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Saves only when a matching entry exists.
        /// </summary>
        public void SetDialogsShowedStateWithId(int id, bool value)
        {
            for (int i = 0; i < ProfileData.DialogsShowedStates.Count; i++)
            {
                if (ProfileData.DialogsShowedStates[i].Id == id)
                {
                    ProfileData.DialogsShowedStates[i].Achieved = value;
                    ProfilesController.Instance.SaveProfileData(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null when no tutorial-page entry has this id.
        /// </summary>
        public AchievedObject GetTutorialPagesOnMapStatesWithId(int id)
        {
            for (int i = 0; i < ProfileData.TutorialPagesOnMapShowedStates.Count; i++)
            {
                if (ProfileData.TutorialPagesOnMapShowedStates[i].Id == id)
                {
                    return ProfileData.TutorialPagesOnMapShowedStates[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Saves only when a matching entry exists.
        /// </summary>
        public void SetTutorialPagesOnMapStatesWithId(int id, bool value)
        {
            for (int i = 0; i < ProfileData.TutorialPagesOnMapShowedStates.Count; i++)
            {
                if (ProfileData.TutorialPagesOnMapShowedStates[i].Id == id)
                {
                    ProfileData.TutorialPagesOnMapShowedStates[i].Achieved = value;
                    ProfilesController.Instance.SaveProfileData(this);
                    break;
                }
            }
        }

        /// <summary>
        /// worldID is zero-based: with 10 levels per world, world 1 covers positions 10 to 19. The
        /// scan keeps the last starred level and stops at the first unstarred one. If 10 to 12 have
        /// stars and 13 does not, the result is position 12; if position 10 has none, the result is
        /// null.
        /// </summary>
        public LevelData GetMaxCompleteLevelInWorld(int worldID)
        {
            LevelData max = null;
            for (int i = 0; i < Game.Instance.LevelInWorldCount; i++)
            {
                if (LevelsData[i + worldID * Game.Instance.LevelInWorldCount].StarsCount > 0)
                {
                    max = LevelsData[i + worldID * Game.Instance.LevelInWorldCount];
                }
                else
                {
                    return max;
                }
            }
            return max;
        }

        /// <summary>
        /// Matches on Id, not on list position.
        /// </summary>
        public LevelData GetLevelData(int id)
        {
            for (int i = 0; i < LevelsData.Count; i++)
            {
                if (LevelsData[i].Id == id)
                {
                    return LevelsData[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Overwrites all four fields at once, so callers must pass the current value of any flag
        /// they mean to keep. It saves through SaveLevelData, and an unknown id does nothing.
        /// </summary>
        public void SetLevelData(int id, int starsCount, bool isOpen, bool isAvailable, bool isPassed)
        {
            for (int i = 0; i < LevelsData.Count; i++)
            {
                if (LevelsData[i].Id == id)
                {
                    LevelsData[i].StarsCount = starsCount;
                    LevelsData[i].IsOpen = isOpen;
                    LevelsData[i].IsAvailable = isAvailable;
                    LevelsData[i].IsPassed = isPassed;

                    ProfilesController.Instance.SaveLevelData(this);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the Id of the last entry in the unbroken run of open levels from the start of
        /// the list. If Ids 1 to 5 are open and 6 is closed, the result is 5 even when later levels
        /// are open. It returns 0 if the first level is closed or the list is empty.
        /// </summary>
        public int GetMaximumOpenLevel()
        {
            int currentLevel = 0;

            for (int i = 0; i < LevelsData.Count; i++)
            {
                if (LevelsData[i].IsOpen == false)
                {
                    break;
                }

                currentLevel = LevelsData[i].Id;
            }

            return currentLevel;
        }
        /// <summary>
        /// Reports whether this value was recorded by SetWorldAnim.
        /// </summary>
        public bool GetWorldAnim(int value) {
            return ProfileData.WorldAnim.Contains(value);
        }
        /// <summary>
        /// There is no duplicate check, unlike SetMagazine; GetWorldAnim still works because it
        /// only tests membership.
        /// </summary>
        public void SetWorldAnim(int value) {
            ProfileData.WorldAnim.Add(value);
            ProfilesController.Instance.SaveProfileData(this);
        }
        /// <summary>
        /// Same prefix scan as GetMaximumOpenLevel, but on IsAvailable.
        /// </summary>
        public int GetMaximumAvailableLevel()
        {
            int currentLevel = 0;

            for (int i = 0; i < LevelsData.Count; i++)
            {
                if (LevelsData[i].IsAvailable == false)
                {
                    break;
                }

                currentLevel = LevelsData[i].Id;
            }

            return currentLevel;
        }

        public int GetCurrentLevel()
        {
            return ProfileData.CurrentLevel;
        }

        /// <summary>
        /// No range check; any value is stored and saved.
        /// </summary>
        public void SetCurrentLevel(int value)
        {
            ProfileData.CurrentLevel = value;

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// Does nothing once CurrentLevel reaches Game.Instance.MaximumLevel. The path splits on
        /// whether CurrentLevel is the last level of a world, that is, a multiple of
        /// LevelInWorldCount.
        /// </summary>
        public void IncreaseLevel()
        {
            if (ProfileData.CurrentLevel < Game.Instance.MaximumLevel)
            {
                // With 10 levels per world, CurrentLevel 20 gives currentWorld 2, and the loop
                // counts starred entries at positions 10 to 19.
                if (ProfileData.CurrentLevel % Game.Instance.LevelInWorldCount == 0)
                {
                    int currentWorld = ProfileData.CurrentLevel / Game.Instance.LevelInWorldCount;
                    int levelCount = 0;

                    for (int i = Game.Instance.LevelInWorldCount * (currentWorld - 1); i < Game.Instance.LevelInWorldCount * currentWorld; i++)
                    {
                        if (LevelsData[i].StarsCount > 0)
                        {
                            levelCount++;
                        }
                    }

                    // The player moves into the next world only when every level of the finished
                    // world has at least one star; that next level is then made open and
                    // available.
                    if (levelCount == Game.Instance.LevelInWorldCount)
                    {
                        ProfileData.CurrentLevel += 1;

                        if (!GetLevelData(ProfileData.CurrentLevel).IsAvailable)
                        {
                            SetLevelData(ProfileData.CurrentLevel, 0, true, true, false);
                        }

                        ProfilesController.Instance.SaveLevelData(this);
                    }
                    else
                    {
                        // Otherwise CurrentLevel does not move. The next level is set open but not
                        // available, and the else branch further down can later make it available.
                        if (!GetLevelData(ProfileData.CurrentLevel + 1).IsOpen)
                        {
                            SetLevelData(ProfileData.CurrentLevel + 1, 0, true, false, false);
                        }

                        ProfilesController.Instance.SaveLevelData(this);
                    }

                    return;
                }
                else
                {
                    // Within a world the level always advances by one and is made open and
                    // available if it is not already.
                    ProfileData.CurrentLevel += 1;

                    if (!GetLevelData(ProfileData.CurrentLevel).IsAvailable)
                    {
                        SetLevelData(ProfileData.CurrentLevel, 0, true, true, false);
                    }
                    else
                    {
                        // When the new level was already available, this looks for the first entry
                        // that is open but not available, such as one left by the world-end branch
                        // above. It makes that entry available once the world before it is fully
                        // starred. For Id 21 with 10 per world, currentWorld is 2 and positions 10
                        // to 19 are checked. The break means only that first entry is examined.
                        for (int i = 0; i < LevelsData.Count; i++)
                        {
                            if (LevelsData[i].IsOpen == true && LevelsData[i].IsAvailable == false)
                            {
                                int currentWorld = LevelsData[i].Id / Game.Instance.LevelInWorldCount;
                                int levelCount = 0;

                                for (int j = Game.Instance.LevelInWorldCount * (currentWorld - 1); j < Game.Instance.LevelInWorldCount * currentWorld; j++)
                                {
                                    if (LevelsData[j].StarsCount > 0)
                                    {
                                        levelCount++;
                                    }
                                }

                                if (levelCount == Game.Instance.LevelInWorldCount && LevelsData[i].IsAvailable == false)
                                {
                                    SetLevelData(LevelsData[i].Id, 0, true, true, false);
                                }
                                break;
                            }
                        }
                    }

                    ProfilesController.Instance.SaveLevelData(this);
                }
            }
        }

        /// <summary>
        /// Returns null when no trophy of this type exists.
        /// </summary>
        public TrophyData GetTrophy(TrophiesTypes type)
        {
            for (int i = 0; i < ProfileData.TrophiesData.Count; i++)
            {
                if (ProfileData.TrophiesData[i].Type == type)
                {
                    return ProfileData.TrophiesData[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether this mini-game index has been recorded as complete.
        /// </summary>
        public bool GetComliteStatusMiniGameWithIndex(int index)
        {
            return ProfileData.MiniGamesComplite.Contains(index);
        }

        /// <summary>
        /// Recording is one-time: only the first completion of an index saves and adds 1 to
        /// TrophiesType2, so replays do not inflate that trophy.
        /// </summary>
        public void SetCompliteStatusMiniGameWithIndex(int index)
        {
            if (!ProfileData.MiniGamesComplite.Contains(index))
            {
                ProfileData.MiniGamesComplite.Add(index);
                ProfilesController.Instance.SaveProfileData(this);

                IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
            }
        }

        /// <summary>
        /// Saves both the profile collection and the controller's CurrentProfile. That second save
        /// targets this instance only when this is the current profile.
        /// </summary>
        public void SetTrophyShowedState(TrophiesTypes type, bool value)
        {
            for (int i = 0; i < ProfileData.TrophiesData.Count; i++)
            {
                if (ProfileData.TrophiesData[i].Type == type)
                {
                    ProfileData.TrophiesData[i].Showed = value;
                    ProfilesController.Instance.SaveProfilesData();

                    ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
                    break;
                }
            }
        }

        /// <summary>
        /// A trophy with a nonzero MinimumGetLevel above CurrentLevel is left untouched and
        /// unsaved. With a minimum of 5 and CurrentLevel 3 nothing happens, while a minimum of 0
        /// means no minimum. Only the first trophy of the type is updated.
        /// </summary>
        public void IncreaseTrophyQuanity(TrophiesTypes type, int value)
        {
            for (int i = 0; i < ProfileData.TrophiesData.Count; i++)
            {
                if (ProfileData.TrophiesData[i].Type == type)
                {
                    if (ProfileData.TrophiesData[i].MinimumGetLevel != 0 && ProfileData.TrophiesData[i].MinimumGetLevel > GetCurrentLevel())
                    {
                        return;
                    }

                    ProfileData.TrophiesData[i].IncreaseQuanity(value);

                    ProfilesController.Instance.SaveProfilesData();

                    Debug.Log(type);

                    ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
                    break;
                }
            }
        }


        /// <summary>
        /// Calls Check on every trophy only when all Items are achieved. An empty Items list counts
        /// as all achieved, since 0 equals 0. Nothing is saved here; SetItemStateWithId saves right
        /// after calling this.
        /// </summary>
        public void CheckAllTrophies()
        {
            int count = 0;

            for (int i = 0; i < ProfileData.Items.Count; i++)
            {
                if (ProfileData.Items[i].Achieved == true)
                {
                    count++;
                }
            }

            if (count == ProfileData.Items.Count)
            {
                for (int i = 0; i < ProfileData.TrophiesData.Count; i++)
                {
                    ProfileData.TrophiesData[i].Check();
                }
            }
        }
    }

}
