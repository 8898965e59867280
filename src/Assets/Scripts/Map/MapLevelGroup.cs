using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MelsaVo
{
    public class MapLevelGroup : MonoBehaviour
    {
        public int Id;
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
            int idlvl = Id + (CurrentWorld.instatiate.world - 1) * 40;
            LevelData lvl = ProfilesController.Instance.CurrentProfile.GetLevelData(idlvl);
            if (lvl.IsOpen)
            {
                if (lvl.StarsCount == 0)
                {
                    starsOne.SetActive(false);
                    starsTwo.SetActive(false);
                    starsThree.SetActive(false);
                }
                if(lvl.StarsCount == 1)
                {
                    starsOne.SetActive(true);
                    starsTwo.SetActive(false);
                    starsThree.SetActive(false);
                }
                if (lvl.StarsCount == 2)
                {
                    starsOne.SetActive(true);
                    starsTwo.SetActive(true);
                    starsThree.SetActive(false);
                }
                if (lvl.StarsCount == 3)
                {
                    starsOne.SetActive(true);
                    starsTwo.SetActive(true);
                    starsThree.SetActive(true);
                }
                IsOpen = true;
            }
            NumberStars.text = idlvl.ToString();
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
        public void Sort()
        {
                NumberStars.color = Color.black;
        }

        [ContextMenu("Color")]
        public void SortWordList()
        {
            Sort();
        }
    }
}
