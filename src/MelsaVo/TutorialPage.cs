/*
 * Steps through an ordered list of tutorial step objects, keeping at most one of them active.
 * Start and Reset show the step at CurrentStep, and NextStep advances it. Once the index passes
 * the last step, the page invokes ClosePageEvent and deactivates itself.
 */
using System.Collections.Generic;
using MelsaVo;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class TutorialPage : MonoBehaviour
    {
        [SerializeField]
        private int id;
        [Space]
        [SerializeField]
        private int levelIdToAvailable;
        [Space]
        [SerializeField]
        private List<TutorialStep> pageSteps;
        [Space]
        [SerializeField]
        private UnityEvent closePageEvent;
        [Space]
        [HideInInspector]
        private int currentStep;




        public int Id { get => id; set => id = value; }
        public int LevelIdToAvailable { get => levelIdToAvailable; private set => levelIdToAvailable = value; }
        public List<TutorialStep> PageSteps { get => pageSteps; set => pageSteps = value; }
        public UnityEvent ClosePageEvent { get => closePageEvent; set => closePageEvent = value; }
        public int CurrentStep { get => currentStep; set => currentStep = value; }

        void Start()
        {
            ActivateStep();
        }

        public void NextStep()
        {
            CurrentStep++;
            ActivateStep();
        }

        void ActivateStep()
        {
            // Hiding every step first keeps a step that was switched on earlier from staying
            // visible next to the new one.
            for(int i = 0; i < PageSteps.Count; i++)
            {
                PageSteps[i].gameObject.SetActive(false);
            }
            // For a page of three steps, NextStep from index 2 gives 3, which takes the else
            // branch. Any larger index, as set by TutorialController.Skip, closes the page the
            // same way.
            if(CurrentStep < PageSteps.Count)
            {
                PageSteps[CurrentStep].gameObject.SetActive(true);
            }
            else
            {
                if(ClosePageEvent != null)
                {
                    ClosePageEvent.Invoke();
                }
                gameObject.SetActive(false);
            }
        }

        public void Reset()
        {
            CurrentStep = 0;
            ActivateStep();
        }
    }
}
