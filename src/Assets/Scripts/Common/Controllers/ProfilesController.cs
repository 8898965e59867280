/*
 * Keeps the player profiles for the game: an index of profile names plus, for each profile, its
 * settings data and its per-level data, each saved as a separate XML file under
 * Application.persistentDataPath. On Start it reads the index, loads the remembered current
 * profile and applies its cursor and screen settings; with no profiles yet, it opens the create
 * window once loading finishes on the title scene. The create, select and delete paths all edit
 * the name list and the Profiles list together, then rebuild the profile buttons and the
 * add/delete button states, then save. Other controllers reach it through the static Instance set
 * in Awake.
 */
using PathCreation;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Rendering;

namespace MelsaVo
{
    /// <summary>
    /// Scene singleton kept alive across scene loads, which holds the in-memory profiles and drives
    /// the profiles, create and delete windows.
    /// </summary>
    public class ProfilesController : MonoBehaviour
    {
        /// <summary>
        /// Overwritten by every Awake, so the last instance to wake is the one the other
        /// controllers use.
        /// </summary>
        private static ProfilesController instance;

        [Space, SerializeField]
        private ProfilesData profilesData;
        [Space, SerializeField]
        private List<Profile> profiles;
        [Space, SerializeField]
        private Profile currentProfile;
        [Space, Header("Windows"), SerializeField]
        private Window profilesWindow;
        [SerializeField]
        private Window createProfileWindow;
        [SerializeField]
        private Window deleteProfileWindow;
        [Space, Header("Profiles Window"), SerializeField]
        private List<ProfileButton> profilesButtons;
        [SerializeField]
        private ButtonState addProfileButtonState;
        [SerializeField]
        private ButtonState deleteProfileButtonState;
        [Space, Header("Create Profile Window"), SerializeField]
        private TMP_InputField profileNameInputField;
        [SerializeField]
        private ButtonState addProfileButtonCreateProfileWindow;
        [SerializeField]
        private ButtonState closeProfileButtonCreateProfileWindow;
        [SerializeField]
        private GameObject extraCreateProfileWindowTextObject;
        [Space, Header("Delete Profile Window"), SerializeField]
        private TMP_Text deleteProfileWindowText;

        public static ProfilesController Instance { get => instance; set => instance = value; }
        public ProfilesData ProfilesData { get => profilesData; set => profilesData = value; }
        public List<Profile> Profiles { get => profiles; set => profiles = value; }
        /// <summary>
        /// Every assignment also calls AudioController.Instance.Refresh, so audio is refreshed from
        /// the profile as it is at that moment, before any LoadProfileData that follows.
        /// </summary>
        public Profile CurrentProfile
        {
            get => currentProfile;
            set
            {
                currentProfile = value;
                AudioController.Instance.Refresh();
            }
        }
        public Window ProfilesWindow { get => profilesWindow; set => profilesWindow = value; }
        public Window CreateProfileWindow { get => createProfileWindow; set => createProfileWindow = value; }
        public Window DeleteProfileWindow { get => deleteProfileWindow; set => deleteProfileWindow = value; }
        public List<ProfileButton> ProfilesButtons { get => profilesButtons; set => profilesButtons = value; }
        public ButtonState AddProfileButtonState { get => addProfileButtonState; set => addProfileButtonState = value; }
        public ButtonState DeleteProfileButtonState { get => deleteProfileButtonState; set => deleteProfileButtonState = value; }
        public TMP_InputField ProfileNameInputField { get => profileNameInputField; set => profileNameInputField = value; }
        public ButtonState AddProfileButtonCreateProfileWindow { get => addProfileButtonCreateProfileWindow; set => addProfileButtonCreateProfileWindow = value; }
        public ButtonState CloseProfileButtonCreateProfileWindow { get => closeProfileButtonCreateProfileWindow; set => closeProfileButtonCreateProfileWindow = value; }
        public GameObject ExtraCreateProfileWindowTextObject { get => extraCreateProfileWindowTextObject; set => extraCreateProfileWindowTextObject = value; }
        public TMP_Text DeleteProfileWindowText { get => deleteProfileWindowText; set => deleteProfileWindowText = value; }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        private void Start()
        {
            Initialize();
        }

        #region Profiles

        /// <summary>
        /// Runs from Start after every Awake, so OptionsController, LoadingScreen and Game already
        /// have their instances set.
        /// </summary>
        private void Initialize()
        {
            LoadProfilesData();
            if (ProfilesData.ProfilesNames.Count > 0)
            {
                // The stored current name is matched exactly; if no profile has that name,
                // CurrentProfile becomes null.
                CurrentProfile = GetProfile(ProfilesData.CurrentProfileName);
                LoadProfileData(CurrentProfile);
                LoadLevelData(CurrentProfile);
                // A profile with the cursor enabled gets the default cursor drawn in software;
                // otherwise the system cursor is restored.
                if(CurrentProfile.ProfileData.IsCursorEnable)
                    Cursor.SetCursor(OptionsController.Instance.DefaultCursor, new Vector2(0, 0), CursorMode.ForceSoftware);
                else
                    Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.Auto);
                // The resolution is always 1366x768; only the full-screen flag comes from the
                // profile.
                if (CurrentProfile.ProfileData.IsFullScreenEnable)
                    Screen.SetResolution(1366, 768, true);
                else
                    Screen.SetResolution(1366, 768, false);
                CurrentProfile.CheckAllTrophies();
            }
            else
            {
                // With no profiles, the create window is opened after the loading screen finishes,
                // and only if the title scene is then active.
                LoadingScreen.Instance.AddLoadingFinishedAction(() =>
                {
                    if (ScenesController.GetActiveSceneName() == Scenes.Title)
                    {
                        EnableCreateProfileWindow(true);
                    }
                });
                Cursor.SetCursor(OptionsController.Instance.DefaultCursor, new Vector2(0, 0), CursorMode.ForceSoftware);
            }
            ResetProfilesButtonsState();
            ResetWindowButtonsState();
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Creates a profile named from the input field, fills every per-profile list to the sizes
        /// given by Game, makes it current and writes all three files.
        /// </summary>
        public void CreateProfile()
        {
            Profile profile = new Profile();
            profile.ProfileData.Name = ProfileNameInputField.text;

            // Runs once, so the new profile starts with a single currency, type 0, at quantity 0.
            for (int i = 0; i < 1; i++)
            {
                profile.ProfileData.Currencies.Add(new Currency((CurrencyTypes)i, 0));
            }
            // One wild-card counter per level, all starting at 0.
            for (int i = 0; i < Game.Instance.MaximumLevel; i++)
            {
                profile.ProfileData.CollectedWildCardsInLevelsCount.Add(0);
            }
            // Skill entries are numbered from 1, each with a count of 1 and a cooldown of 0.
            for (int i = 0; i < Game.Instance.SkillsCount; i++)
            {
                profile.ProfileData.SkillsEmerged.Add(new AchievedObject(i + 1, false));
                profile.ProfileData.SkillsCount.Add(1);
                profile.ProfileData.SkillsCooldonwTime.Add(0);
            }
            // Item entries are numbered from 0, matching the store item with Id 0.
            for (int i = 0; i < Game.Instance.ItemsCount; i++)
            {
                profile.ProfileData.Items.Add(new AchievedObject(i, false));
            }
            for (int i = 0; i < Game.Instance.DialogsCount; i++)
            {
                profile.ProfileData.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.Instance.ComicsCount; i++)
            {
                profile.ProfileData.ComicsShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.Instance.TutorialPagesOnMapCount; i++)
            {
                profile.ProfileData.TutorialPagesOnMapShowedStates.Add(new AchievedObject(i + 1, false));
            }
            // Each trophy record is built from the game's trophy definitions, so its count follows
            // Game.Instance.TrophiesData.
            for (int i = 0; i < Game.Instance.TrophiesData.Count; i++)
            {
                profile.ProfileData.TrophiesData.Add(new TrophyData(Game.Instance.TrophiesData[i]));
            }
            profile.ProfileData.CurrentWorld = 1;
            profile.ProfileData.SelectedShirtIndex = 1;
            profile.ProfileData.SelectedSuitIndex = 1;
            profile.ProfileData.MusicVolumeValue = 0.5f;
            profile.ProfileData.SoundVolumeValue = 0.5f;
            profile.ProfileData.IsFullScreenEnable = true;
            Screen.fullScreen = true;
            profile.ProfileData.IsCursorEnable = true;
            profile.ProfileData.CurrentLevel = 1;
            // Level 1 gets both of its first two flags set; every later level starts with all
            // three flags false. With MaximumLevel 3 the list holds levels 1, 2 and 3.
            profile.LevelsData.Add(new LevelData(1, 0, true, true, false));
            for (int i = 1; i < Game.Instance.MaximumLevel; i++)
            {
                profile.LevelsData.Add(new LevelData(i + 1, 0, false, false, false));
            }
            // The name is added even if ContainProfile would match it; duplicate checks happen
            // only in the input-field handlers.
            ProfilesData.ProfilesNames.Add(profile.ProfileData.Name);
            ProfilesData.CurrentProfileName = profile.ProfileData.Name;
            CurrentProfile = profile;
            Profiles.Add(profile);
            ResetProfilesButtonsState();
            ResetWindowButtonsState();
            // The index is saved before the profile's own files, so the new name is recorded even
            // if a later save fails and logs.
            SaveProfilesData();
            SaveProfileData(CurrentProfile);
            SaveLevelData(CurrentProfile);
        }

        /// <summary>
        /// Builds the same default profile as CreateProfile() but takes the name as an argument
        /// instead of reading the input field.
        /// </summary>
        public void CreateProfile(string name)
        {
            Profile profile = new Profile();
            profile.ProfileData.Name = name;

            for (int i = 0; i < 1; i++)
            {
                profile.ProfileData.Currencies.Add(new Currency((CurrencyTypes)i, 0));
            }
            for (int i = 0; i < Game.Instance.MaximumLevel; i++)
            {
                profile.ProfileData.CollectedWildCardsInLevelsCount.Add(0);
            }
            for (int i = 0; i < Game.Instance.SkillsCount; i++)
            {
                profile.ProfileData.SkillsEmerged.Add(new AchievedObject(i + 1, false));
                profile.ProfileData.SkillsCount.Add(1);
                profile.ProfileData.SkillsCooldonwTime.Add(0);
            }
            for (int i = 0; i < Game.Instance.ItemsCount; i++)
            {
                profile.ProfileData.Items.Add(new AchievedObject(i, false));
            }
            for (int i = 0; i < Game.Instance.ComicsCount; i++)
            {
                profile.ProfileData.ComicsShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.Instance.DialogsCount; i++)
            {
                profile.ProfileData.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.Instance.TutorialPagesOnMapCount; i++)
            {
                profile.ProfileData.TutorialPagesOnMapShowedStates.Add(new AchievedObject(i + 1, false));
            }
            for (int i = 0; i < Game.Instance.TrophiesData.Count; i++)
            {
                profile.ProfileData.TrophiesData.Add(new TrophyData(Game.Instance.TrophiesData[i]));
            }
            profile.ProfileData.CurrentWorld = 1;
            profile.ProfileData.SelectedShirtIndex = 1;
            profile.ProfileData.SelectedSuitIndex = 1;
            profile.ProfileData.MusicVolumeValue = 0.5f;
            profile.ProfileData.SoundVolumeValue = 0.5f;
            profile.ProfileData.IsFullScreenEnable = true;
            Screen.fullScreen = true;
            profile.ProfileData.IsCursorEnable = true;
            profile.ProfileData.CurrentLevel = 1;
            profile.LevelsData.Add(new LevelData(1, 0, true, true, false));
            for (int i = 1; i < Game.Instance.MaximumLevel; i++)
            {
                profile.LevelsData.Add(new LevelData(i + 1, 0, false, false, false));
            }
            ProfilesData.ProfilesNames.Add(profile.ProfileData.Name);
            ProfilesData.CurrentProfileName = profile.ProfileData.Name;
            CurrentProfile = profile;
            Profiles.Add(profile);
            ResetProfilesButtonsState();
            ResetWindowButtonsState();
            SaveProfilesData();
            SaveProfileData(CurrentProfile);
            SaveLevelData(CurrentProfile);
        }

        /// <summary>
        /// Removes the current profile from both lists and deletes its two files, e.g. ".../Alex
        /// ProfileData" and ".../Alex LevelsData".
        /// </summary>
        public void DeleteProfile()
        {
            if (CurrentProfile != null)
            {
                ProfilesData.ProfilesNames.Remove(CurrentProfile.ProfileData.Name);
                Profiles.Remove(CurrentProfile);
                System.IO.File.Delete(Application.persistentDataPath + "/" + CurrentProfile.ProfileData.Name + " ProfileData");
                System.IO.File.Delete(Application.persistentDataPath + "/" + CurrentProfile.ProfileData.Name + " LevelsData");
                // When profiles remain, SelectProfile makes the first one current, reloads it and
                // saves the index; otherwise only the buttons are reset and the emptied index is
                // saved.
                if (ProfilesData.ProfilesNames.Count > 0)
                    SelectProfile(Profiles[0].ProfileData.Name);
                else
                {
                    ResetProfilesButtonsState();
                    ResetWindowButtonsState();
                    SaveProfilesData();
                }
            }
        }

        /// <summary>
        /// Deletes by name; an unknown name does nothing. Unlike DeleteProfile(), it switches to
        /// the first remaining profile directly and does not call OptionsController.Reset.
        /// </summary>
        public void DeleteProfile(string name)
        {
            Profile profile = GetProfile(name);
            if (profile != null)
            {
                ProfilesData.ProfilesNames.Remove(profile.ProfileData.Name);
                Profiles.Remove(profile);
                System.IO.File.Delete(Application.persistentDataPath + "/" + profile.ProfileData.Name + " ProfileData");
                System.IO.File.Delete(Application.persistentDataPath + "/" + profile.ProfileData.Name + " LevelsData");
                if (ProfilesData.ProfilesNames.Count > 0)
                {
                    ProfilesData.CurrentProfileName = Profiles[0].ProfileData.Name;
                    CurrentProfile = Profiles[0];
                    LoadProfileData(CurrentProfile);
                    LoadLevelData(CurrentProfile);
                }
                ResetProfilesButtonsState();
                ResetWindowButtonsState();
                SaveProfilesData();
            }
        }

        /// <summary>
        /// Makes the named profile current, loads its two files, refreshes the buttons, saves the
        /// index and then resets the options controller.
        /// </summary>
        public void SelectProfile(string name)
        {
            ProfilesData.CurrentProfileName = name;
            CurrentProfile = GetProfile(name);
            LoadProfileData(CurrentProfile);
            LoadLevelData(CurrentProfile);
            ResetProfilesButtonsState();
            ResetWindowButtonsState();
            SaveProfilesData();
            OptionsController.Instance.Reset();
        }

        /// <summary>
        /// Exact, case-sensitive match on the stored name; returns null when no profile matches.
        /// </summary>
        public Profile GetProfile(string name)
        {
            for (int i = 0; i < Profiles.Count; i++)
            {
                if (Profiles[i].ProfileData.Name == name)
                {
                    return Profiles[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Compares names case-insensitively and ignoring surrounding spaces, so " alex" matches
        /// "Alex"; used to reject duplicate names.
        /// </summary>
        public bool ContainProfile(string name)
        {
            for (int i = 0; i < Profiles.Count; i++)
            {
                if (Profiles[i].ProfileData.Name.Trim().ToLower() == name.Trim().ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        #region Save&Load

        /// <summary>
        /// Reads the index and rebuilds Profiles from its names in the same order. If reading
        /// fails, the error is logged and both fields keep their serialized values.
        /// </summary>
        public void LoadProfilesData()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProfilesData));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/" + "ProfilesData", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    ProfilesData = ((ProfilesData)xmlSerializer.Deserialize(fileStream));
                }
                Profiles = new List<Profile>();
                for (int i = 0; i < ProfilesData.ProfilesNames.Count; i++)
                {
                    Profiles.Add(new Profile(ProfilesData.ProfilesNames[i]));
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex?.Message);
            }
        }

        /// <summary>
        /// Replaces the profile's ProfileData from its file and applies the stored full-screen
        /// flag. The file name comes from the current name, so it must be set before calling.
        /// </summary>
        public void LoadProfileData(Profile profile)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProfileData));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/" + (profile.ProfileData.Name + " ProfileData"), System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    profile.ProfileData = ((ProfileData)xmlSerializer.Deserialize(fileStream));
                    // Applied inside the using block, so this runs only after a successful
                    // deserialize.
                    Screen.fullScreen = profile.ProfileData.IsFullScreenEnable;
                }
            }
            catch (System.Exception ex)
            {
                // A missing or unreadable file leaves the profile's previous ProfileData in place.
                Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the profile's level list from its file; on failure the error is logged and the
        /// existing list is kept.
        /// </summary>
        public void LoadLevelData(Profile profile)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<LevelData>));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/" + (profile.ProfileData.Name + " LevelsData"), System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    profile.LevelsData = (List<LevelData>)xmlSerializer.Deserialize(fileStream);
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// FileMode.Create overwrites any existing index file in full.
        /// </summary>
        public void SaveProfilesData()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProfilesData));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/" + "ProfilesData", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(fileStream))
                    {
                        xmlSerializer.Serialize(streamWriter, ProfilesData);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Writes the profile's settings to "&lt;name&gt; ProfileData", overwriting any earlier
        /// file.
        /// </summary>
        public void SaveProfileData(Profile profile)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProfileData));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/" + (profile.ProfileData.Name + " ProfileData"), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(fileStream))
                    {
                        xmlSerializer.Serialize(streamWriter, profile.ProfileData);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Writes the profile's level list to "&lt;name&gt; LevelsData", overwriting any earlier
        /// file.
        /// </summary>
        public void SaveLevelData(Profile profile)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<LevelData>));
                using (System.IO.FileStream fileStream = new System.IO.FileStream(Application.persistentDataPath + "/" + (profile.ProfileData.Name + " LevelsData"), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                {
                    using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(fileStream))
                    {
                        xmlSerializer.Serialize(streamWriter, profile.LevelsData);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        #endregion

        #region Windows

        /// <summary>
        /// Opening the window also rebuilds the profile buttons and the add/delete states; closing
        /// only hides it.
        /// </summary>
        public void EnableProfileWindow(bool value)
        {
            ProfilesWindow.SetActive(value);
            if (value)
            {
                ResetProfilesButtonsState();
                ResetWindowButtonsState();
            }
        }

        /// <summary>
        /// Opening fills in the localized default name and focuses the field, then applies the same
        /// duplicate check as the value-changed handler.
        /// </summary>
        public void EnableCreateProfileWindow(bool value)
        {
            CreateProfileWindow.SetActive(value);
            if (value)
            {
                ProfileNameInputField.text = Localizator.GetText("profile_default_name");
                ProfileNameInputField.ActivateInputField();
                if (ContainProfile(ProfileNameInputField.text))
                {
                    AddProfileButtonCreateProfileWindow.Disabled();
                    ExtraCreateProfileWindowTextObject.SetActive(true);
                }
                else
                {
                    AddProfileButtonCreateProfileWindow.Enabled();
                    ExtraCreateProfileWindowTextObject.SetActive(false);
                }
                // With no profiles, the close button is disabled, so the window cannot be left
                // until a profile exists.
                if (ProfilesData.ProfilesNames.Count <= 0)
                {
                    CloseProfileButtonCreateProfileWindow.Disabled();
                }
                else
                {
                    CloseProfileButtonCreateProfileWindow.Enabled();
                }
            }
        }

        /// <summary>
        /// The text swaps " %s" for a space and the current name, so CurrentProfile must be set
        /// before opening.
        /// </summary>
        public void EnableDeleteProfileWindow(bool value)
        {
            if(value)
            {
                DeleteProfileWindowText.text = Localizator.GetRegexText("profile_delete_txt", " %s", " " + CurrentProfile.ProfileData.Name);
            }
            DeleteProfileWindow.SetActive(value);
        }

        #endregion
        #region Buttons Functions

        /// <summary>
        /// Clears every button, then binds buttons 0..n-1 to the first n profiles; ProfilesButtons
        /// needs at least as many entries as there are names.
        /// </summary>
        public void ResetProfilesButtonsState()
        {
            if (ProfilesData.ProfilesNames.Count >= 0)
            {
                for (int i = 0; i < ProfilesButtons.Count; i++)
                {
                    ProfilesButtons[i].Deinitialize();
                }
                for (int i = 0; i < ProfilesData.ProfilesNames.Count; i++)
                {
                    ProfilesButtons[i].Initialize(Profiles[i]);
                }
            }
        }

        /// <summary>
        /// Adding is disabled once the count reaches Game.Instance.MaxProfileCount. Deleting is
        /// enabled only with more than one profile, so with one profile it stays disabled.
        /// </summary>
        public void ResetWindowButtonsState()
        {
            if (ProfilesData.ProfilesNames.Count >= Game.Instance.MaxProfileCount)
            {
                AddProfileButtonState.Disabled();
            }
            else
            {
                AddProfileButtonState.Enabled();
            }
            if (ProfilesData.ProfilesNames.Count > 1)
            {
                DeleteProfileButtonState.Enabled();
            }
            else
            {
                DeleteProfileButtonState.Disabled();
            }
        }

        /// <summary>
        /// The set includes a space and '-', so a name like "Alex Two" counts as having special
        /// characters.
        /// </summary>
        private bool ContainsSpecialChars(string value)
        {
            char[] specialChars = "%!@#$%^&*()?/>.<,:;'\"\\|}]{[_~`+=- ".ToCharArray();
            return specialChars.Any(value.Contains);
        }

        /// <summary>
        /// A duplicate name disables adding and shows the extra text; an empty name or one with
        /// special characters disables adding with the extra text hidden; any other name enables
        /// adding.
        /// </summary>
        public void ProfileNameInputFieldValueChanged(string value)
        {
            if(ContainProfile(value))
            {
                AddProfileButtonCreateProfileWindow.Disabled();
                ExtraCreateProfileWindowTextObject.SetActive(true);
            }
            else
            {
                if (value.Length > 0 && !ContainsSpecialChars(value))
                {
                    AddProfileButtonCreateProfileWindow.Enabled();
                    ExtraCreateProfileWindowTextObject.SetActive(false);
                }
                else
                {
                    AddProfileButtonCreateProfileWindow.Disabled();
                    ExtraCreateProfileWindowTextObject.SetActive(false);
                }
            }
        }
        #endregion

    }
}
