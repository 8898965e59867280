/*
 * Central access point for the tutorial: it holds the pages, keeps one as CurrentPage and gates
 * clicks through IsClickAvailable. EnablePage activates the page with a given id and deactivates
 * the rest, while Skip, Reset and TutorialIsActive act on CurrentPage. UnLockClick makes clicks
 * available again after a short delay. GetTutorialAchievement adds one to the first trophy type's
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using MelsaVo;
using UnityEngine;

namespace MelsaVo
{
    public class TutorialController : MonoBehaviour
    {
        private static TutorialController instance;

        [Space]
        [SerializeField]
        private bool isClickAvailable = true;
        [SerializeField]
        private List<TutorialPage> pages;

        [SerializeField]
        private TutorialPage currentPage;

        public static TutorialController Instance { get => instance; set => instance = value; }
        public List<TutorialPage> Pages { get => pages; set => pages = value; }
        public TutorialPage CurrentPage { get => currentPage; set => currentPage = value; }
        public bool IsClickAvailable { get => isClickAvailable; set => isClickAvailable = value; }

        private void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            if(CurrentPage != null)
            {
                CurrentPage.Reset();
            }
        }

        public void UnLockClick()
        {
            // Clicks become available 0.15 seconds after this call, not at once.
            StartCoroutine(UnLockClick(0.15f));
        }

        IEnumerator UnLockClick(float time)
        {
            yield return new WaitForSeconds(time);
            IsClickAvailable = true;
        }

        public bool TutorialIsActive()
        {
            // Any exception, such as there being no current page yet, counts as no active
            // tutorial.
            try
            {
                return CurrentPage.CurrentStep < CurrentPage.PageSteps.Count;
            }
            catch
            {
                return false;
            }
        }

        public void Skip()
        {
            // Setting the step to the count and then advancing pushes it past the end.
            // ActivateStep then takes its closing path: the page's close event fires and the page
            // deactivates.
            CurrentPage.CurrentStep = CurrentPage.PageSteps.Count;
            CurrentPage.NextStep();
        }

        public void EnablePage(int id)
        {
            for(int i = 0; i < Pages.Count; i++)
            {
                // With duplicate ids, every match is activated and the last one becomes
                // CurrentPage. With no match, all pages go inactive and CurrentPage keeps its old
                // value.
                if(Pages[i].Id == id)
                {
                    Pages[i].gameObject.SetActive(true);
                    CurrentPage = Pages[i];
                }
                else
                {
                    Pages[i].gameObject.SetActive(false);
                }
            }
        }

        public void GetTutorialAchievement()
        {
            ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
        }
    }
}
