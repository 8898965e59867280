using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    /// <summary>
    /// Options window for shirt and suit choice, music and sound volume, fullscreen and cursor.
    /// Every change is written to the current profile and saved at once, so a current profile must
    /// exist whenever these handlers or FixedUpdate run. Shirt and suit indexes are 1-based: index
    /// 1 lights border 0 and is stored as 1. In SelectShirt and SelectSuit the borders are updated
    /// before the profile, so an index of 0 or one above the count throws before anything is saved.
    /// FullscreenValueChange flips the present Screen.fullScreen rather than reading the toggle,
    /// and always uses 1366 by 768. Enabling the cursor option sets DefaultCursor as a software
    /// cursor with its hotspot at the top-left; disabling it restores the system cursor.
    /// EnableOptionsWindows runs Reset before showing the window, so the window opens with the
    /// profile's values.
    /// </summary>
    public class OptionsController : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Returns or sets instance
        /// </summary>
        private static OptionsController instance;

        /// <summary>
        /// Returns or sets a default cursor
        /// </summary>
        [Space(20)]
        [Header("Other")]
        [SerializeField]
        private Texture2D defaultCursor;

        /// <summary>
        /// Returns or sets a options window
        /// </summary>
        [Space(20)]
        [Header("Windows")]
        [SerializeField]
        private GameObject optionsWindowObject;

        /// <summary>
        /// Returns or sets a suits border objects
        /// </summary>
        [Space(20)]
        [Header("Options Window")]
        [SerializeField]
        private List<GameObject> suitsBorderObjects;

        /// <summary>
        /// Returns or sets a shirts border objects
        /// </summary>
        [SerializeField]
        private List<GameObject> shirtsBorderObjects;

        /// <summary>
        /// Returns or sets a music slider
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Slider musicSlider;

        /// <summary>
        /// Returns or sets a sound slider
        /// </summary>
        [SerializeField]
        private Slider soundSlider;

        /// <summary>
        /// Returns or sets a fullscreen toggle
        /// </summary>
        [SerializeField]
        private Toggle fullscreenToggle;

        /// <summary>
        /// Returns or sets a state: is active
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Returns or sets a cursor toggle
        /// </summary>
        [SerializeField]
        private Toggle cursorToggle;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets a instance
        /// </summary>
        public static OptionsController Instance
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

        /// <summary>
        /// Returns or sets a default cursor
        /// </summary>
        public Texture2D DefaultCursor
        {
            get
            {
                return defaultCursor;
            }
            set
            {
                defaultCursor = value;
            }
        }

        /// <summary>
        /// Returns or sets a options window object
        /// </summary>
        public GameObject OptionsWindowObject
        {
            get
            {
                return optionsWindowObject;
            }
            set
            {
                optionsWindowObject = value;
            }
        }

        /// <summary>
        /// Returns or sets a suits border objects
        /// </summary>
        public List<GameObject> SuitsBorderObjects
        {
            get
            {
                return suitsBorderObjects;
            }
            set
            {
                suitsBorderObjects = value;
            }
        }

        /// <summary>
        /// Returns or sets a shirts border objects
        /// </summary>
        public List<GameObject> ShirtsBorderObjects
        {
            get
            {
                return shirtsBorderObjects;
            }
            set
            {
                shirtsBorderObjects = value;
            }
        }

        /// <summary>
        /// Returns or sets a music slider
        /// </summary>
        public Slider MusicSlider
        {
            get
            {
                return musicSlider;
            }
            set
            {
                musicSlider = value;
            }
        }

        /// <summary>
        /// Returns or sets a sound slider
        /// </summary>
        public Slider SoundSlider
        {
            get
            {
                return soundSlider;
            }
            set
            {
                soundSlider = value;
            }
        }

        /// <summary>
        /// Returns or sets a fullscreen toggle
        /// </summary>
        public Toggle FullscreenToggle
        {
            get
            {
                return fullscreenToggle;
            }
            set
            {
                fullscreenToggle = value;
            }
        }

        /// <summary>
        /// Returns or sets a state: is active
        /// </summary>
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            // Reset holds this false while it assigns borders, sliders and toggles, so change
            // handlers triggered by those assignments play no click sound. The values they save
            // are the ones just read from the profile. It starts false until the first Reset.
            set
            {
                isActive = value;
            }
        }

        /// <summary>
        /// Returns or sets a cursor toggle
        /// </summary>
        public Toggle CursorToggle
        {
            get
            {
                return cursorToggle;
            }
            set
            {
                cursorToggle = value;
            }
        }

        #endregion Properties

        #region Main methods

        /// <summary>
        /// The object survives scene loads, and Instance points to the most recently awakened copy.
        /// </summary>
        private void Awake()
        {
            // Set to the instance
            Instance = this;

            // Don't destroy object on load
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// While the window is open, the toggle mirrors the real screen mode. While it is closed, a
        /// mismatch between the profile and the real mode is written back and saved, so a save
        /// happens only when the mode has changed, not every step.
        /// </summary>
        private void FixedUpdate()
        {
            // Checks options window object
            if (OptionsWindowObject.activeInHierarchy)
            {
                // Set state
                FullscreenToggle.isOn = Screen.fullScreen;
            }
            else
            {
                // Check fullscreen state
                if (ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable != Screen.fullScreen)
                {
                    // Sets a new fullscreen state
                    ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable = Screen.fullScreen;

                    // Save data
                    ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
                }
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Run loop
            for (int i = 0; i < ShirtsBorderObjects.Count; i++)
            {
                // Set active
                ShirtsBorderObjects[i].SetActive(false);
            }

            // Run loop
            for (int i = 0; i < SuitsBorderObjects.Count; i++)
            {
                // Set active
                SuitsBorderObjects[i].SetActive(false);
            }

            // Set shirt border
            ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex - 1].SetActive(true);

            // Set suit border
            SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex - 1].SetActive(true);

            // Set state
            IsActive = false;

            // Set value
            MusicSlider.value = ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue;

            // Set value
            SoundSlider.value = ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue;

            // Set state
            FullscreenToggle.isOn = Screen.fullScreen;

            // Set state
            CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.ProfileData.IsCursorEnable;

            // Set state
            IsActive = true;
        }

        /// <summary>
        /// Select shirt
        /// </summary>
        /// <param name="index">Shirt index</param>
        public void SelectShirt(int index)
        {
            // Run loop
            for (int i = 0; i < ShirtsBorderObjects.Count; i++)
            {
                // Set active state
                ShirtsBorderObjects[i].SetActive(false);
            }

            // Set active state
            ShirtsBorderObjects[index - 1].SetActive(true);

            // Checks state
            if (IsActive)
            {
                // Play sound fx 
                AudioController.Instance.PlaySound(AudioKey.Click2);
            }

            // Set shirt index
            ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex = index;

            // Save profile data
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        /// <summary>
        /// Select suit
        /// </summary>
        /// <param name="index">Suit index</param>
        public void SelectSuit(int index)
        {
            // Run loop
            for (int i = 0; i < SuitsBorderObjects.Count; i++)
            {
                // Set active state
                SuitsBorderObjects[i].SetActive(false);
            }

            // Set active state
            SuitsBorderObjects[index - 1].SetActive(true);

            // Checks state
            if (IsActive)
            {
                // Play sound fx 
                AudioController.Instance.PlaySound(AudioKey.Click2);
            }

            // Set suit index
            ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex = index;

            // Save profile data
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        /// <summary>
        /// This method is call music slider value chnage
        /// </summary>
        /// <param name="value">Set slider value</param>
        public void MusicSliderValueChanged(float value)
        {
            // Checks state
            if (IsActive)
            {
                // Play sound fx
                AudioController.Instance.PlaySound(AudioKey.Click1);
            }

            // Sets a new value
            ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue = value;

            // Save data
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        /// <summary>
        /// This method is call sound slider value chnage
        /// </summary>
        /// <param name="value">Set slider value</param>
        public void SoundSliderValueChanged(float value)
        {
            // Checks state
            if (IsActive)
            {
                // Play sound fx
                AudioController.Instance.PlaySound(AudioKey.Click2);
            }

            // Sets a new value
            ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue = value;

            // Save data
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        /// <summary>
        /// This method is call fullscreen chnage
        /// </summary>
        public void FullscreenValueChange()
        {
            // Set new fullscreen value
            ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable = !Screen.fullScreen;

            // Save data
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);

            // Sets a new resolution
            Screen.SetResolution(1366, 768, ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable);

            // Checks state
            if (IsActive)
            {
                // Play sound fx
                AudioController.Instance.PlaySound(AudioKey.Click2);
            }
        }

        /// <summary>
        /// This method is call cursor state change
        /// </summary>
        /// <param name="value">Set a new state</param>
        public void CursorToggleValueChange(bool value)
        {
            // Checks new state
            if (value)
            {
                // Sets a new cursor
                Cursor.SetCursor(DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
            }
            else
            {
                // Sets a new cursor
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }

            // Checks state
            if (IsActive)
            {
                // Play sound fx
                AudioController.Instance.PlaySound(AudioKey.Click1);
            }

            // Sets a new value
            ProfilesController.Instance.CurrentProfile.ProfileData.IsCursorEnable = value;

            // Save data
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        /// <summary>
        /// Enable or disable options windows
        /// </summary>
        /// <param name="value">Set a new state</param>
        public void EnableOptionsWindows(bool value)
        {
            // Checks value
            if (value)
            {
                // Reset
                Reset();
            }

            // Set state
            OptionsWindowObject.SetActive(value);
        }

        #endregion Main methods
    }

}
