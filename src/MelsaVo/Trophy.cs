/*
 * Fills one trophy view from the profile's data for its Type. In Info mode it loads the trophy's
 * sprite from Resources and shows it only once achieved. In other modes it switches on the
 * prebuilt sprite object that matches the type. In both modes the lock overlay shows while the
 * trophy is not achieved, and the name and description come from localization keys built from the
 * type's numeric value. Awake runs this once, and TrophyWindow runs it again after changing Type.
 */
using System.Collections.Generic;
using MelsaVo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class Trophy : MonoBehaviour
    {
        [SerializeField]
        private TrophiesTypes type;
        [SerializeField]
        private ThrophyState throphyState;
        [Space]
        [SerializeField]
        private Image mainImage;
        [Space]
        [SerializeField]
        private GameObject lockImageObject;
        [Space]
        [SerializeField]
        private TMP_Text nameText;
        [SerializeField]
        private TMP_Text discriptionText;
        [Space]
        [SerializeField]
        private List<GameObject> thropySprites;

        public TrophiesTypes Type { get => type; set => type = value; }
        public ThrophyState ThrophyStateWindow { get => throphyState; set => throphyState = value; }
        public Image MainImage { get => mainImage; set => mainImage = value; }
        public GameObject LockImageObject { get => lockImageObject; set => lockImageObject = value; }
        public TMP_Text NameText { get => nameText; set => nameText = value; }
        public TMP_Text DiscriptionText { get => discriptionText; set => discriptionText = value; }
        public List<GameObject> ThropySprites { get => thropySprites; set => thropySprites = value; }

        private void Awake()
        {
            Initialize();
        }
        public void Initialize()
        {
            TrophyData trophy = ProfilesController.Instance.CurrentProfile.GetTrophy(Type);
            if(trophy != null)
            {
                if(ThrophyStateWindow == ThrophyState.Info)
                {
                    // For a type whose numeric value is 3 this loads "Textures/Trophies/Trophy 3"
                    // from a Resources folder.
                    MainImage.sprite = Resources.Load<Sprite>("Textures/Trophies/Trophy " + ((int)Type).ToString());
                    MainImage.gameObject.SetActive(trophy.Achieved);
                }
                else
                {
                    // All sprite objects are hidden first so that only the current type's object
                    // stays on when the view is reused for another trophy.
                    for(int i = 0; i < ThropySprites.Count; i++)
                    {
                        if(ThropySprites[i] != null)
                        {
                            ThropySprites[i].SetActive(false);
                        }
                    }
                    // Type values are one-based here: value 1 selects index 0. The list therefore
                    // needs at least as many entries as the highest type value, and a value of 0
                    // would index -1 and throw.
                    if(ThropySprites[((int)Type - 1)] != null)
                        ThropySprites[((int)Type - 1)].SetActive(true);
                }
                LockImageObject.SetActive(!trophy.Achieved);
            }
            // Text is set even when the profile has no data for the type. For value 3 the keys are
            // "achievements_3_name" and "achievements_3_description".
            NameText.text = Localizator.GetText("achievements_" + ((int)Type).ToString() + "_name");
            DiscriptionText.text = Localizator.GetText("achievements_" + ((int)Type).ToString() + "_description");
        }
    }
}
