/*
 * Shows one level slot of a world map group. From its local Id and the current world it derives
 * the global level id and reads that level from the profile. It then switches the open or closed
 * state, up to three star objects and the number label. The refresh runs on enable and again every
 * frame, so the display follows any change to the profile.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MelsaVo
{
    public class MapLevelGroup : MonoBehaviour
    {
        public int Id;
        /// <summary>
        /// Rewritten on every refresh; MapController.EnableLCWindow reads it to ignore closed
        /// groups.
        /// </summary>
        [HideInInspector]
        public bool IsOpen = false;
        public GameObject OpenState;
        public GameObject ClosedState;
        public GameObject starsOne;
        public GameObject starsTwo;
        public GameObject starsThree;
        public RectTransform rectTransform;

        public TMP_Text NumberStars;

        public Animator animator;

        public void InitializeNumberStars()
        {
            IsOpen = false;
            // E.g. Id 12 in world 2 gives 12 + 40 = 52, the number also shown on the label.
            int levelId = Id + (CurrentWorld.instance.world - 1) * 40;
            LevelData levelData = ProfilesController.Instance.CurrentProfile.GetLevelData(levelId);
            if (levelData.IsOpen)
            {
                // Star counts 0 to 3 set the three objects; any other count leaves them as they
                // were.
                if (levelData.StarsCount == 0)
                {
                    starsOne.SetActive(false);
                    starsTwo.SetActive(false);
                    starsThree.SetActive(false);
                }
                if(levelData.StarsCount == 1)
                {
                    starsOne.SetActive(true);
                    starsTwo.SetActive(false);
                    starsThree.SetActive(false);
                }
                if (levelData.StarsCount == 2)
                {
                    starsOne.SetActive(true);
                    starsTwo.SetActive(true);
                    starsThree.SetActive(false);
                }
                if (levelData.StarsCount == 3)
                {
                    starsOne.SetActive(true);
                    starsTwo.SetActive(true);
                    starsThree.SetActive(true);
                }
                IsOpen = true;
            }
            NumberStars.text = levelId.ToString();
            InitialzieState(IsOpen);
        }

        public void InitialzieState(bool value)
        {
            OpenState.SetActive(value);
            ClosedState.SetActive(!value);
        }

        void OnEnable()
        {
            InitializeNumberStars();
        }

        void Update()
        {
            InitializeNumberStars();
        }

        [ExecuteInEditMode]
        public void SetNumberColorBlack()
        {
                NumberStars.color = Color.black;
        }

        /// <summary>
        /// Adds a Color entry to this component's Inspector context menu, running the same black
        /// recolour from the editor.
        /// </summary>
        [ContextMenu("Color")]
        public void SetNumberColorBlackFromMenu()
        {
            SetNumberColorBlack();
        }
    }
}
