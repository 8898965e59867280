using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Microsoft.Win32;
using UnityEngine.UI;

namespace MelsaVo
{
    /// <summary>
    /// Lets the player page through Backgrounds and apply one as the Windows desktop wallpaper.
    /// Backgrounds and LevelToAvailable are read with the same index, so LevelToAvailable needs at
    /// least as many entries as Backgrounds. An entry is locked, with the lock object shown and the
    /// set button hidden, while the current profile's maximum available level is below its required
    /// level. Previous is disabled on the first entry and Next on the last, so with one background
    /// both are disabled. SetBack does nothing while there is no current profile.
    /// </summary>
    public class WallpaperController : MonoBehaviour
    {
        #region Enums

        /// <summary>
        /// The style only decides which registry values Set writes. SetWallpaper always passes
        /// Stretched.
        /// </summary>
        public enum Style : int
        {
            Tiled,
            Centered,
            Stretched
        }

        #endregion Enums

        #region Variables

        /// <summary>
        /// Returns or sets a backgrounds
        /// </summary>
        [Space(20)]
        [SerializeField]
        private List<Sprite> backgrounds;

        /// <summary>
        /// Returns or sets a levels to avalilable
        /// </summary>
        [Space(20)]
        [SerializeField]
        private List<int> levelToAvailable;

        /// <summary>
        /// Returns or sets a wallpaper window
        /// </summary>
        [Space(20)]
        [SerializeField]
        private GameObject wallpapersWindow;

        /// <summary>
        /// Returns or sets a lockBackground object
        /// </summary>
        [Space(20)]
        [SerializeField]
        private GameObject lockBackgroundObject;

        /// <summary>
        /// Returns or sets a background image
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Image backgroundImage;

        /// <summary>
        /// Returns or sets a extra background image
        /// </summary>
        [SerializeField]
        private Image extraBackgroundImage;

        /// <summary>
        /// Returns or sets a set wallpaper button
        /// </summary>
        [Space(20)]
        [SerializeField]
        private GameObject setWallpaperButton;

        /// <summary>
        /// Returns or sets a next button state
        /// </summary>
        [SerializeField]
        private ButtonState nextButton;

        /// <summary>
        /// Returns or sets a previous button state
        /// </summary>
        [SerializeField]
        private ButtonState previousButton;

        /// <summary>
        /// Returns or sets a current back
        /// </summary>
        [Space(20)]
        [SerializeField]
        private int currentBack;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets a backgrounds
        /// </summary>
        public List<Sprite> Backgrounds
        {
            get
            {
                return backgrounds;
            }
            set
            {
                backgrounds = value;
            }
        }

        /// <summary>
        /// Returns or sets a levels to avalilable
        /// </summary>
        public List<int> LevelToAvailable
        {
            get
            {
                return levelToAvailable;
            }
            set
            {
                levelToAvailable = value;
            }
        }

        /// <summary>
        /// Returns or sets a wallpapers window
        /// </summary>
        public GameObject WallpapersWindow
        {
            get
            {
                return wallpapersWindow;
            }
            set
            {
                wallpapersWindow = value;
            }
        }

        /// <summary>
        /// Returns or sets a lock background object
        /// </summary>
        public GameObject LockBackgroundObject
        {
            get
            {
                return lockBackgroundObject;
            }
            set
            {
                lockBackgroundObject = value;
            }
        }

        /// <summary>
        /// Returns or sets a background image
        /// </summary>
        public Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                backgroundImage = value;
            }
        }

        /// <summary>
        /// Returns or sets a extra background image 
        /// </summary>
        public Image ExtraBackgroundImage
        {
            get
            {
                return extraBackgroundImage;
            }
            set
            {
                extraBackgroundImage = value;
            }
        }

        /// <summary>
        /// Returns or sets a set wallpaper button
        /// </summary>
        public GameObject SetWallpaperButton
        {
            get
            {
                return setWallpaperButton;
            }
            set
            {
                setWallpaperButton = value;
            }
        }

        /// <summary>
        /// Returns or sets a next button state
        /// </summary>
        public ButtonState NextButton
        {
            get
            {
                return nextButton;
            }
            set
            {
                nextButton = value;
            }
        }

        /// <summary>
        /// Returns or sets a previous button state
        /// </summary>
        public ButtonState PreviousButton
        {
            get
            {
                return previousButton;
            }
            set
            {
                previousButton = value;
            }
        }

        /// <summary>
        /// Returns or sets a current back
        /// </summary>
        public int CurrentBack
        {
            get
            {
                return currentBack;
            }
            // Clamps into 0..Backgrounds.Count - 1, so NextBack on the last entry and PreviosBack
            // on the first stay where they are. Setting 5 with three backgrounds gives 2. With an
            // empty list the result is -1.
            set
            {
                // Set value
                currentBack = value;

                // Checks value
                if (currentBack < 0)
                {
                    // Set minimum
                    currentBack = 0;
                }

                // Checks value
                if (currentBack >= Backgrounds.Count)
                {
                    // Set maximum
                    currentBack = Backgrounds.Count - 1;
                }
            }
        }

        #endregion Properties

        #region Main methods

        /// <summary>
        /// Runs once on load. If no profile is current yet, nothing is shown until
        /// EnableWallpaperWindow, NextBack or PreviosBack calls SetBack again.
        /// </summary>
        private void Awake()
        {
            // Set background
            SetBack();
        }

        #endregion Main methods

        #region Methods

        /// <summary>
        /// Enable or disable wallpapers window
        /// </summary>
        /// <param name="value">Set a new state</param>
        public void EnableWallpaperWindow(bool value)
        {
            // Set state
            WallpapersWindow.SetActive(value);

            // Checks state
            if (value)
            {
                // Set current back
                CurrentBack = 0;

                // Set background
                SetBack();
            }
        }

        /// <summary>
        /// Go to next back
        /// </summary>
        public void NextBack()
        {
            // Up
            CurrentBack++;

            // Set background
            SetBack();
        }

        /// <summary>
        /// Go to previos back
        /// </summary>
        public void PreviosBack()
        {
            // Down
            CurrentBack--;

            // Set background
            SetBack();
        }

        /// <summary>
        /// Set a background
        /// </summary>
        public void SetBack()
        {
            // Checks profile exists
            if (ProfilesController.Instance.CurrentProfile != null)
            {
                // Get state available
                bool isAvailable = ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= LevelToAvailable[CurrentBack];

                // Set active state
                LockBackgroundObject.SetActive(!isAvailable);

                // Set active state
                SetWallpaperButton.SetActive(isAvailable);

                // Set a background sprite
                BackgroundImage.sprite = Backgrounds[CurrentBack];

                // Set a background sprite
                ExtraBackgroundImage.sprite = Backgrounds[CurrentBack];

                // Checks index
                if (CurrentBack == 0)
                {
                    // Set disabled state
                    PreviousButton.Disabled();
                }
                else
                {
                    // Set enable state
                    PreviousButton.Enabled();
                }

                // Checks index
                if (CurrentBack == Backgrounds.Count - 1)
                {
                    // Set disabled state
                    NextButton.Disabled();
                }
                else
                {
                    // Set enable state
                    NextButton.Enabled();
                }
            }
        }

        /// <summary>
        /// Set a wallpaper
        /// </summary>
        public void SetWallpaper()
        {
            // Create style
            Style style = Style.Stretched;

            // Set backround
            Set(CurrentBack, style);
        }

        /// <summary>
        /// Win32 SystemParametersInfo action for the desktop wallpaper, plus flags that write the
        /// setting to the user profile and broadcast the change to other windows.
        /// </summary>
        private const int SPI_SETDESKWALLPAPER = 20;
        private const int SPIF_UPDATEINIFILE = 0x01;
        private const int SPIF_SENDWININICHANGE = 0x02;

        /// <summary>
        /// Depends on user32.dll and the Windows registry.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// The index is zero-based but file names start at 1: index 0 loads "Background 1.jpg" from
        /// StreamingAssets, so those files must follow the order of Backgrounds. The style values
        /// are written to the registry before the system call, which reads them when it applies the
        /// wallpaper.
        /// </summary>
        public static void Set(int index, Style style)
        {
            // Create path
            string path = Application.streamingAssetsPath + "/Backgrounds/Background " + (index + 1).ToString() + ".jpg";

            // Create registry key
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);

            // Check style state
            if (style == Style.Stretched)
            {
                //Stretch image
                key.SetValue(@"WallpaperStyle", 2.ToString());
                // TileWallpaper is 1 only for Tiled. The other styles write 0 so that an earlier
                // tiled setting does not carry over.
                key.SetValue(@"TileWallpaper", 0.ToString());
            }

            // Check style state
            if (style == Style.Centered)
            {
                // Resize image
                key.SetValue(@"WallpaperStyle", 1.ToString());
                key.SetValue(@"TileWallpaper", 0.ToString());
            }

            // Check style state
            if (style == Style.Tiled)
            {
                // Keep image original size and tile it
                key.SetValue(@"WallpaperStyle", 1.ToString());
                key.SetValue(@"TileWallpaper", 1.ToString());
            }

            // Close registry key
            key.Close();

            // The call's return value is ignored and any exception is dropped, so callers get no
            // sign of whether the wallpaper changed.
            try
            {
                // Set parametrs
                SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, path, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
            }
            catch
            {

            }
        }

        #endregion methods
    }
}
