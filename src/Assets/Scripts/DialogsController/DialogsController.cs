/*
 * Runs dialogs as a singleton that DialogPage calls back into. Initialize or EnablePage sets
 * CurrentPage and calls its Initialize, which routes each step to ShowStep. ShowStep restarts the
 * click-lock and auto-advance coroutines and updates the background, text, skip button, emoji and
 * animator. Mouse-up in Update, AutoClick and the public NextStep all advance the page. When the
 * page runs out of steps, NextStep hides the background and fires EndDialogEvent, then
 * ClosingDialogEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace MelsaVo
{
    public class DialogsController : MonoBehaviour
    {
        /// <summary>
        /// This is static and each Awake overwrites it, so with several controllers the last to
        /// wake wins.
        /// </summary>
        private static DialogsController instance;

        [SerializeField]
        private Animator animator;

        [SerializeField]
        private Image backgroundImage;

        [SerializeField]
        private TMP_Text dialogText;

        [SerializeField]
        private GameObject skipButtonObject;

        [SerializeField]
        [Space]
        private List<DialogPage> dialogPages;

        [HideInInspector]
        private DialogPage currentPage;

        [SerializeField]
        [Space]
        private UnityEvent closingDialogEvent;

        /// <summary>
        /// This is the gate for clicks in Update; LockClick and UnLockClick toggle it over time.
        /// </summary>
        [SerializeField]
        [Space]
        private bool isClickAvailable;

        [SerializeField]
        private List<CharackterEmoji> characterEmoji;
        /// <summary>
        /// This is kept between steps, so a step whose Animation is None shows its emoji on the
        /// character from an earlier step.
        /// </summary>
        [SerializeField]
        [Space]
        private char currentCharacterID;

        public static DialogsController Instance { get => instance; set => instance = value; }
        public Animator Animator { get => animator; set => animator = value; }
        public Image BackgroundImage { get => backgroundImage; set => backgroundImage = value; }
        public TMP_Text DialogText { get => dialogText; set => dialogText = value; }
        public GameObject SkipButtonObject { get => skipButtonObject; set => skipButtonObject = value; }

        public List<CharackterEmoji> CharactersEmoji { get => characterEmoji; set => characterEmoji = value; }
        public List<DialogPage> DialogPages { get => dialogPages; set => dialogPages = value; }
        public DialogPage CurrentPage { get => currentPage; set => currentPage = value; }
        public UnityEvent ClosingDialogEvent { get => closingDialogEvent; set => closingDialogEvent = value; }
        public bool IsClickAvailable { get => isClickAvailable; set => isClickAvailable = value; }
        public char CurrentCharacterID { get => currentCharacterID; set => currentCharacterID = value; }

        private void Awake()
        { 
            Instance = this;
        }

        /// <summary>
        /// Returns true when any autoplay page tied to levelEmerged is marked shown. An exception
        /// from the profile lookup is swallowed, and that page counts as not shown.
        /// </summary>
        public bool DialogIsAchieved(int levelEmerged)
        {
            for (int i = 0; i < DialogPages.Count; i++)
            {
                if (DialogPages[i].Autoplay)
                {
                    try
                    {
                        if (levelEmerged == DialogPages[i].LevelIdToAvailable && ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(DialogPages[i].Id).Achieved == true)
                            return true;
                    }
                    catch { }
                }
            }

            return false;
        }

        /// <summary>
        /// Autoplays at most one page for the current level, scanning in list order. The first
        /// autoplay, not-yet-shown page on the current level is tested against its
        /// LevelToAvailableState; a failure breaks the scan. Example: pages A (Passed) and B (Open)
        /// both on level 3, with level 3 open but not passed: A fails and B is never tried.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < DialogPages.Count; i++)
            {
                if (DialogPages[i].Autoplay)
                {
                    try
                    {
                        if (ProfilesController.Instance.CurrentProfile.GetCurrentLevel() == DialogPages[i].LevelIdToAvailable && ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(DialogPages[i].Id).Achieved == false)
                        {
                            LevelData levelData = ProfilesController.Instance.CurrentProfile.GetLevelData(DialogPages[i].LevelIdToAvailable);

                            if ((DialogPages[i].LevelToAvailableState == LevelStates.Available && levelData.IsAvailable == true)
                                || (DialogPages[i].LevelToAvailableState == LevelStates.Passed && levelData.IsPassed == true)
                                || (DialogPages[i].LevelToAvailableState == LevelStates.Open && levelData.IsOpen == true))
                            {
                                EnablePage(i);
                                ProfilesController.Instance.CurrentProfile.SetDialogsShowedStateWithId(DialogPages[i].Id, true);
                                return;
                            }
                            else
                                break;
                        }
                    }
                    catch { }
                }
            }

            // Fires when no page started, so listeners continue as if a dialog had just closed.
            ClosingDialogEvent.Invoke();
        }

        private void Update()
        {
            if (Input.GetMouseButtonUp(0) && IsClickAvailable)
                NextStep();
        }

        public bool DialogIsActive()
        {
            return CurrentPage != null;
        }

        /// <summary>
        /// Stopping coroutines first keeps a pending AutoClick from advancing after the skip.
        /// EndDialogEvent fires before CurrentPage is cleared, then ClosingDialogEvent fires.
        /// </summary>
        public void SkipDialog()
        {
            StopAllCoroutines();

            Animator.Play("Dialogs Idle");

            IsClickAvailable = false;

            if (CurrentPage != null)
                CurrentPage.EndDialogEvent.Invoke();

            CurrentPage = null;

            BackgroundImage.gameObject.SetActive(false);

            ClosingDialogEvent.Invoke();
        }

        /// <summary>
        /// CurrentPage is assigned before the page's Initialize runs. If Initialize throws, the
        /// exception is swallowed, CurrentPage stays set and the background stays hidden; an
        /// out-of-range index is swallowed too.
        /// </summary>
        public void EnablePage(int value)
        {
            try
            {
                CurrentPage = DialogPages[value];
                CurrentPage.Initialize();

                BackgroundImage.gameObject.SetActive(true);
            }
            catch { }
        }

        /// <summary>
        /// Uses the first page whose Key matches; with no match nothing happens and no closing
        /// event fires.
        /// </summary>
        public void EnablePage(string key)
        {
            for (int i = 0; i < DialogPages.Count; i++)
            {
                if (DialogPages[i].Key == key)
                {
                    CurrentPage = DialogPages[i];
                    CurrentPage.Initialize();

                    BackgroundImage.gameObject.SetActive(true);
                    return;
                }
            }
        }

        public void ShowStep(DialogStep step)
        {
            // Cancels the previous step's timers first; otherwise an old AutoClick could advance
            // this step early, or an old LockClick could reopen clicks too soon.
            StopAllCoroutines();

            StartCoroutine(LockClick(step.LockClickTime));

            if (!step.DisableAutoClick)
                StartCoroutine(AutoClick(step.AutoClickTime));

            BackgroundImage.sprite = step.StepBackgroundSprite;
            BackgroundImage.color = step.StepColor;

            SkipButtonObject.SetActive(step.AvailableSkipButton);

            SetEmoji(step);

            if (step.TextKey != "")
                DialogText.text = Localizator.GetText(step.TextKey);

            // None keeps the animator's current state; other values are played by their enum
            // member name.
            if (step.Animation != DialogStepAnimations.None)
                Animator.Play(step.Animation.ToString());

        }

        private void SetEmoji(DialogStep step)
        {
            if (step.Animation != DialogStepAnimations.None)
            {
                // The tenth character of the member name becomes the character id, so every member
                // other than None needs a name of at least ten characters.
                CurrentCharacterID = step.Animation.ToString()[9];
            }

            // Only the first character with that id is updated: its emotion object matching
            // step.Emoji is activated and all others are deactivated. Other characters' objects
            // are left as they are.
            for (int i = 0; i < CharactersEmoji.Count; i++)
            {
                if (CharactersEmoji[i].CharacterID == CurrentCharacterID)
                {
                    for (int j = 0; j < CharactersEmoji[i].CharacterEmotions.Count; j++)
                    {
                        if (step.Emoji == CharactersEmoji[i].CharacterEmotions[j].EmojiIndex)
                        {
                            CharactersEmoji[i].CharacterEmotions[j].CharacterEmotions.SetActive(true);
                        }
                        else
                        {
                            CharactersEmoji[i].CharacterEmotions[j].CharacterEmotions.SetActive(false);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Plays the given page without the level checks of the parameterless Initialize, if it is
        /// autoplay and not yet shown; otherwise it fires ClosingDialogEvent. The page index is
        /// read outside the try, so an out-of-range number throws to the caller.
        /// </summary>
        public void Initialize(int number)
        {
            if (DialogPages[number].Autoplay)
            {
                try
                {
                    if (ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(DialogPages[number].Id).Achieved == false)
                    {
                        LevelData levelData = ProfilesController.Instance.CurrentProfile.GetLevelData(DialogPages[number].LevelIdToAvailable);

                        EnablePage(number);
                        ProfilesController.Instance.CurrentProfile.SetDialogsShowedStateWithId(DialogPages[number].Id, true);
                        return;
                    }
                }
                catch { }
            }

            ClosingDialogEvent.Invoke();
        }

        public void NextStep()
        {
            // Ignored while any game window is open; an AutoClick that lands then is used up,
            // since its coroutine has already ended.
            if (CurrentPage != null && Game.Instance.AnyWindowActive == false)
            {
                if (CurrentPage.IncreaseStep() == false)
                {
                    StopAllCoroutines();

                    IsClickAvailable = false;
                    BackgroundImage.gameObject.SetActive(false);

                    if (CurrentPage != null)
                        CurrentPage.EndDialogEvent.Invoke();

                    CurrentPage = null;
                    ClosingDialogEvent.Invoke();
                }
            }
        }

        /// <summary>
        /// DecreaseStep clamps at step 0 and shows the step again through ShowStep, which restarts
        /// its timers.
        /// </summary>
        public void PreviousStep()
        {
            if (CurrentPage != null)
                CurrentPage.DecreaseStep();
        }

        /// <summary>
        /// Opens clicks after 0.15 seconds, unless a later ShowStep, SkipDialog or dialog end stops
        /// all coroutines first.
        /// </summary>
        public void UnLockClick()
        {
            StartCoroutine(UnLockClick(0.15f));
        }

        IEnumerator UnLockClick(float time)
        {
            yield return new WaitForSeconds(time);
            IsClickAvailable = true;
        }

        IEnumerator LockClick(int time)
        {
            IsClickAvailable = false;
            yield return new WaitForSeconds(time);
            IsClickAvailable = true;
        }

        IEnumerator AutoClick(int time)
        {
            yield return new WaitForSeconds(time);
            NextStep();
        }
    }
}
