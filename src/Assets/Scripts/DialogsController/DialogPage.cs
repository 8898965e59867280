/*
 * Describes one dialog sequence and steps through it. Initialize rewinds to the first step, fires
 * StartDialogEvent and hands the step to DialogsController.Instance.ShowStep. IncreaseStep and
 * DecreaseStep move currentStep and show the new step. DialogsController reads LevelIdToAvailable,
 * LevelToAvailableState and Autoplay to decide when the page plays on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    [System.Serializable]
    public class DialogPage
    {
        [SerializeField]
        [Space]
        private string key;
        [SerializeField]
        [Space]
        private int id;

        [SerializeField]
        [Space]
        private int levelIdToAvailable;
        [SerializeField]
        private LevelStates levelToAvailableState;

        [SerializeField]
        [Space]
        private bool autoplay;

        [SerializeField]
        [Space]
        private List<DialogStep> dialogSteps = new List<DialogStep>();

        [SerializeField]
        [Space]
        private UnityEvent startDialogEvent;

        [SerializeField]
        [Space]
        private UnityEvent endDialogEvent;

        [Space]
        [HideInInspector]
        private int currentStep;

        public string Key { get => key; set => key = value; }
        public int Id { get => id; set => id = value; }
        public int LevelIdToAvailable { get => levelIdToAvailable; set => levelIdToAvailable = value; }
        public LevelStates LevelToAvailableState { get => levelToAvailableState; set => levelToAvailableState = value; }
        public bool Autoplay { get => autoplay; set => autoplay = value; }
        public List<DialogStep> DialogSteps { get => dialogSteps; set => dialogSteps = value; }
        public UnityEvent StartDialogEvent { get => startDialogEvent; set => startDialogEvent = value; }
        public UnityEvent EndDialogEvent { get => endDialogEvent; set => endDialogEvent = value; }
        /// <summary>
        /// The setter clamps negatives to 0, so stepping back from the first step stays on it.
        /// </summary>
        public int CurrentStep
        {
            get => currentStep;

            set
            {
                currentStep = value;
                if (currentStep < 0)
                    currentStep = 0;
            }
        }

        public void Initialize()
        {
            currentStep = 0;

            if (StartDialogEvent != null)
                StartDialogEvent.Invoke();

            // An empty DialogSteps list throws here, since index 0 does not exist.
            DialogsController.Instance.ShowStep(DialogSteps[currentStep]);
        }

        public bool IncreaseStep()
        {
            currentStep++;

            // Returning false past the last step lets DialogsController.NextStep end the dialog;
            // currentStep stays at Count until the next Initialize.
            if (currentStep < dialogSteps.Count)
            {
                DialogsController.Instance.ShowStep(dialogSteps[currentStep]);
                return true;
            }
            else
                return false;
        }

        public bool DecreaseStep()
        {
            // This goes through the property for the clamp: at step 0 it becomes -1, then 0, and
            // step 0 is shown again.
            CurrentStep--;

            DialogsController.Instance.ShowStep(dialogSteps[currentStep]);
            return true;
        }

        public void AddDialogStep(DialogStep step)
        {
            dialogSteps.Add(step);
        }
    }
}
