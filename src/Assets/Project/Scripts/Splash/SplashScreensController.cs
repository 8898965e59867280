using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace MelsaVo
{
    /// <summary>
    /// Shows splash images one at a time, each for 3.75 seconds. It then hides them all, disables
    /// itself, clears Instance and raises EndVeiwSplashScreensEvent. Images are read first from a
    /// "logo" folder next to the data folder, then from "Resources/logo" inside it. If neither
    /// folder exists, the serialized sprites and SplashScreenCount are used as they are. Files are
    /// looked up as 1.png, 2.png and so on, one number per image, with .png taking precedence over
    /// .jpg. Found files are packed from image 0 without gaps: if only 1.png and 3.jpg exist, they
    /// go to images 0 and 1 and the count becomes 2. When no file is found, the serialized count
    /// stays. Each sprite has its pivot at the bottom-left and 10 pixels per unit, and its
    /// RectTransform is sized to the texture in pixels. SplashScreenCount must not exceed the
    /// number of images, since they are indexed up to it.
    /// </summary>
    public class SplashScreensController : MonoBehaviour
    {
        #region Variables

        // Variables - Private - Static
        /// <summary>
        /// Returns a link to the object instance
        /// </summary>
        private static SplashScreensController instance;

        // Variables - Private - Serialized
        /// <summary>
        /// Returns or sets a image list
        /// </summary>
        [SerializeField]
        private List<Image> splashScreenImages;

        /// <summary>
        /// Returns or sets a rect transform list
        /// </summary>
        [SerializeField]
        private List<RectTransform> splashScreenTransforms;

        /// <summary>
        /// Returns or sets a splash screens count
        /// </summary>
        [Space(20)]
        [SerializeField]
        private int splashScreenCount;

        /// <summary>
        /// Returns or sets a current splash screen
        /// </summary>
        [Space(20)]
        [SerializeField]
        private int currentSplashScreen;

        /// <summary>
        /// Returns or sets a state: is the initialize completed?
        /// </summary>
        [Space(20)]
        [SerializeField]
        private bool initialized;

        /// <summary>
        /// Returns or sets end view splash scrrens event
        /// </summary>
        [Space(20)]
        [SerializeField]
        private UnityEvent endVeiwSplashScreensEvent;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets a object instance
        /// </summary>
        public static SplashScreensController Instance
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
        /// Returns or sets a image list
        /// </summary>
        public List<Image> SplashScreenImages
        {
            get
            {
                return splashScreenImages;
            }
            set
            {
                splashScreenImages = value;
            }
        }

        /// <summary>
        /// Returns or sets a rect transform list
        /// </summary>
        public List<RectTransform> SplashScreenTransfroms
        {
            get
            {
                return splashScreenTransforms;
            }
            set
            {
                splashScreenTransforms = value;
            }
        }

        /// <summary>
        /// Returns or sets a splash screen count
        /// </summary>
        public int SplashScreenCount
        {
            get
            {
                return splashScreenCount;
            }
            set
            {
                splashScreenCount = value;
            }
        }

        /// <summary>
        /// Returns or sets a current splash screen
        /// </summary>
        public int CurrentSplashScreen
        {
            get
            {
                return currentSplashScreen;
            }
            set
            {
                currentSplashScreen = value;
            }
        }

        /// <summary>
        /// Returns or sets a state: is the initialize completed?
        /// </summary>
        public bool Initialized
        {
            get
            {
                return initialized;
            }
            set
            {
                initialized = value;
            }
        }

        /// <summary>
        /// Returns or sets end veiw splash screens event
        /// </summary>
        public UnityEvent EndVeiwSplashScreensEvent
        {
            get
            {
                return endVeiwSplashScreensEvent;
            }
            set
            {
                endVeiwSplashScreensEvent = value;
            }
        }

        #endregion Properties

        #region Main methods

        /// <summary>
        /// Instance is set here and cleared only when the last splash ends, so it is null again
        /// afterwards.
        /// </summary>
        private void Awake()
        {
            // Set to instance
            Instance = this;
        }

        /// <summary>
        /// Initialize this module
        /// </summary>
        public void Initialize()
        {
            // Run method show splash screen's
            StartCoroutine(ShowSplashScreens());
        }

        /// <summary>
        /// Key presses are ignored until loading has finished and Initialized is set.
        /// StopAllCoroutines cancels the pending 3.75-second wait, so a key press advances exactly
        /// one splash instead of also letting the timed advance fire. Once the last splash ends the
        /// component is disabled, so this stops running.
        /// </summary>
        private void Update()
        {
            // Is pressed any key?
            if (Input.anyKeyDown && Initialized)
            {
                // Stop all coroutines
                StopAllCoroutines();

                // Run the method "NextSplash"
                StartCoroutine(NextSplash());
            }
        }

        #endregion Main methods

        #region Crutines

        /// <summary>
        /// Show splash screen's
        /// </summary>
        private IEnumerator ShowSplashScreens()
        {
            // If there is a folder "logo"
            if (Directory.Exists(Application.dataPath + "/../logo"))
            {
                // Create count variable
                int count = 0;

                // Run cycle for all splash screen images
                for (int i = 0; i < SplashScreenImages.Count; i++)
                {
                    // Create file name
                    string path = Application.dataPath + "/../logo/" + (i + 1).ToString() + ".png";

                    // Create file name
                    string secondPath = Application.dataPath + "/../logo/" + (i + 1).ToString() + ".jpg";

                    // Create file name
                    string fileName = File.Exists(path) ? path : File.Exists(secondPath) ? secondPath : "";

                    // If the is exists
                    if (fileName != "")
                    {
                        // Create a new request
                        WWW request = new WWW("file:///" + fileName);

                        // Wait request
                        yield return request;

                        // Set a new sprite
                        SplashScreenImages[count].sprite = Sprite.Create(request.texture,
                            new Rect(0, 0, request.texture.width, request.texture.height), new Vector2(0, 0), 10.0f);

                        // Set a new resolution
                        SplashScreenTransfroms[count].sizeDelta = new Vector2(request.texture.width, request.texture.height);

                        // Up count's
                        count++;
                    }
                }

                // If the count greater zero
                if (count > 0)
                {
                    // Set a splash screen count
                    SplashScreenCount = count;
                }

                // Run a coroutine "SetSplash"
                StartCoroutine(SetSplash(CurrentSplashScreen));
            }
            else if (Directory.Exists(Application.dataPath + "/Resources/logo/"))
            {
                // Create count variable
                int count = 0;

                // Run cycle for all splash screen images
                for (int i = 0; i < SplashScreenImages.Count; i++)
                {
                    // Create file name
                    string path = Application.dataPath + "/Resources/logo/" + (i + 1).ToString() + ".png";

                    // Create file name
                    string secondPath = Application.dataPath + "/Resources/logo/" + (i + 1).ToString() + ".jpg";

                    // Create file name
                    string fileName = File.Exists(path) ? path : File.Exists(secondPath) ? secondPath : "";

                    // If the is exists
                    if (fileName != "")
                    {
                        // Create a new request
                        WWW request = new WWW("file:///" + fileName);

                        // Wait request
                        yield return request;

                        // Set a new sprite
                        SplashScreenImages[count].sprite = Sprite.Create(request.texture,
                            new Rect(0, 0, request.texture.width, request.texture.height), new Vector2(0, 0), 10.0f);

                        // Set a new resolution
                        SplashScreenTransfroms[count].sizeDelta = new Vector2(request.texture.width, request.texture.height);

                        // Up count's
                        count++;
                    }
                }

                // If the count greater zero
                if (count > 0)
                {
                    // Set a splash screen count
                    SplashScreenCount = count;
                }

                // Run a coroutine "SetSplash"
                StartCoroutine(SetSplash(CurrentSplashScreen));
            }
            else
            {
                // Run a coroutine "SetSplash"
                StartCoroutine(SetSplash(CurrentSplashScreen));
            }

            // Set complete
            Initialized = true;
        }

        /// <summary>
        /// Next splash screen
        /// </summary>
        private IEnumerator NextSplash()
        {
            // Up current splash screen value
            CurrentSplashScreen++;

            // If didn't show last splash screen
            if (CurrentSplashScreen < SplashScreenCount)
            {
                // Run crutine "SetSplash"
                StartCoroutine(SetSplash(CurrentSplashScreen));

                // Null
                yield return null;
            }
            else
            {
                // Disable all splash screen images
                for (int i = 0; i < SplashScreenCount; i++)
                {
                    // Disable object
                    SplashScreenImages[i].gameObject.SetActive(false);
                }

                // Disable this module
                enabled = false;

                // Set a null instance
                Instance = null;

                // Invoke event
                EndVeiwSplashScreensEvent.Invoke();
            }
        }

        /// <summary>
        /// Set a new splash screen
        /// </summary>
        /// <param name="value">Set a splash screen's</param>
        private IEnumerator SetSplash(int value)
        {
            // Disable all splash screen images
            for (int i = 0; i < SplashScreenCount; i++)
            {
                // Disable object
                SplashScreenImages[i].gameObject.SetActive(false);
            }

            // Enable new splash
            SplashScreenImages[value].gameObject.SetActive(true);

            // Wait seconds
            yield return new WaitForSeconds(3.75f);

            // Run a coroutine - NextSplash
            StartCoroutine(NextSplash());
        }

        #endregion Crutines
    }
}
