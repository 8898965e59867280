/*
 * Pause window that, while enabled, locks dialog and tutorial clicks, raises Game's
 * AnyWindowActive flag and pauses the audio track, and undoes all of that when disabled.
 */
using UnityEngine;
 
namespace MelsaVo
{
    public class WindowPause : Window
    {
        void OnEnable()
        {
            if (DialogsController.Instance != null && DialogsController.Instance.CurrentPage != null)
            {
                DialogsController.Instance.IsClickAvailable = false;
            }

            if (TutorialController.Instance != null && TutorialController.Instance.TutorialIsActive())
            {
                TutorialController.Instance.IsClickAvailable = false;
            }

            Game.Instance.AnyWindowActive = true;
            AudioController.Instance.PauseTrack();
        }

        void OnDisable()
        {
            if (DialogsController.Instance != null && DialogsController.Instance.CurrentPage != null)
            {
                DialogsController.Instance.UnLockClick();
            }

            if (TutorialController.Instance != null && TutorialController.Instance.TutorialIsActive())
            {
                TutorialController.Instance.UnLockClick();
            }

            Game.Instance.AnyWindowActive = false;
            AudioController.Instance.ResumeTrack();
        }
        
        /// <summary>
        /// Reasserts the flag every physics step while enabled, so it stays set even if other code
        /// clears it in between.
        /// </summary>
        void FixedUpdate()
        {
            Game.Instance.AnyWindowActive = true;
        }

        /// <summary>
        /// Resumes audio, then destroys this window's object; the call resolves to Object.Destroy,
        /// and destruction also runs OnDisable.
        /// </summary>
        public void Destroy()
        {
            AudioController.Instance.ResumeTrack();
            Destroy(gameObject);
        }
    }
}
