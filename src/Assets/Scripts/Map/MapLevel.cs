/*
 * Represents one clickable level node on the map. Initialize pulls the level's record from the
 * current profile by Id and switches the closed, open and passed visuals, stars and number labels
 * to match. A mouse click is ignored while a window or dialog is active; otherwise it starts the
 * level when it is available or, when it is only open, shows MapController's shared lock window.
 * LevelData is therefore only current after Initialize has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TMPro;
 
namespace MelsaVo
{
    public class MapLevel : MonoBehaviour
    {
        /// <summary>
        /// Global level id, used both as the profile lookup key and as the number written to every
        /// label.
        /// </summary>
        [SerializeField] private int id;

        [Space]
        [SerializeField] private LevelData levelData;

        [Space]
        [Header("Lock Level Window")]
        [SerializeField] private GameObject lockLevelWindow;
        [SerializeField] private GameObject uiBlocker;

        [Space]
        [Header("Components")]
        [SerializeField] private GameObject closedStateObject;
        [Space]
        [SerializeField] private GameObject openStateObject;

        [Space]
        [SerializeField] private GameObject availableStateObject;

        [Space]
        [SerializeField] private GameObject passedStateObject;

        [Space]
        [SerializeField] private List<GameObject> starsObjects;

        [Space]
        [SerializeField] private List<TMP_Text> levelNumberTexts;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }
        public LevelData LevelData
        {
            get
            {
                return levelData;
            }

            set
            {
                levelData = value;
            }
        }
        public GameObject LockLevelWindow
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
        public GameObject UIBlocker
        {
            get
            {
                return uiBlocker;
            }

            set
            {
                uiBlocker = value;
            }
        }
        public GameObject ClosedStateObject
        {
            get
            {
                return closedStateObject;
            }

            set
            {
                closedStateObject = value;
            }
        }
        public GameObject OpenStateObject
        {
            get
            {
                return openStateObject;
            }

            set
            {
                openStateObject = value;
            }
        }
        public GameObject AvailableStateObject
        {
            get
            {
                return availableStateObject;
            }

            set
            {
                availableStateObject = value;
            }
        }
        public GameObject PassedStateObject
        {
            get
            {
                return passedStateObject;
            }

            set
            {
                passedStateObject = value;
            }
        }
        public List<GameObject> StarsObjects
        {
            get
            {
                return starsObjects;
            }

            set
            {
                starsObjects = value;
            }
        }
        public List<TMP_Text> LevelNumberTexts
        {
            get
            {
                return levelNumberTexts;
            }

            set
            {
                levelNumberTexts = value;
            }
        }

        public void Initialize()
        {
            LevelData = ProfilesController.Instance.CurrentProfile.GetLevelData(Id);
            ClosedStateObject.SetActive(!LevelData.IsOpen);
            OpenStateObject.SetActive(LevelData.IsOpen);

            // Passed is shown only for open levels, so a passed flag on a closed level stays
            // hidden.
            PassedStateObject.SetActive(LevelData.IsOpen && LevelData.IsPassed);

            // All stars are cleared first, then the first StarsCount are lit; e.g. 2 stars with 3
            // objects lights indices 0 and 1. A StarsCount above StarsObjects.Count would index
            // past the list and throw.
            for (int i = 0; i < StarsObjects.Count; i++)
            {
                StarsObjects[i].SetActive(false);
            }
            for (int i = 0; i < LevelData.StarsCount; i++)
            {
                StarsObjects[i].SetActive(true);
            }

            for (int i = 0; i < LevelNumberTexts.Count; i++)
            {
                LevelNumberTexts[i].text = Id.ToString();
            }
        }

        /// <summary>
        /// Available takes priority over open. An available level starts Gameplay. An open but
        /// unavailable one shows the map's lock window and hides this node's own blocker and lock
        /// window objects. A closed level does nothing.
        /// </summary>
        public void RequestLoadLevel()
        {
            if (LevelData.IsAvailable)
            {
                AudioController.Instance.PlaySound(AudioKey.Click1);
                ProfilesController.Instance.CurrentProfile.SetCurrentLevel(Id);
                ScenesController.LoadSceneAsync(Scenes.Gameplay);
            }
            else if (LevelData.IsOpen)
            {
                MapController.Instance.LockLevelWindow.SetActive(true);
                UIBlocker.SetActive(false);
                LockLevelWindow.SetActive(false);
            }
        }

        /// <summary>
        /// Unity calls this for clicks on this object's collider; clicks are dropped while Game
        /// reports an open window or a dialog is showing.
        /// </summary>
        void OnMouseDown()
        {
            if (Game.Instance.AnyWindowActive || DialogsController.Instance.DialogIsActive())
            {
                return;
            }
            RequestLoadLevel();
        }

        /// <summary>
        /// Waits the given number of seconds, then invokes callback if one was passed; with a null
        /// callback the coroutine just ends.
        /// </summary>
        IEnumerator Wait(float time, UnityEngine.Events.UnityAction callback)
        {
            yield return new WaitForSeconds(time);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
