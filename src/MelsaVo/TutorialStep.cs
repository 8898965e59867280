/*
 * One tutorial step whose behaviour is configured as lists of ParameterizedEvent fired at points
 * in its life. Awake and Start fire their lists once. OnEnable wires ButtonEvents onto every
 * listed button and fires EnabledEvents, and OnDisable unwires them and fires DisabledEvents.
 * Update counts idle time and fires NoActionEvents when it runs out, and it reacts to left or
 * right mouse releases while TutorialController allows clicks. Most reactions also fire
 * DisableActionEvenets and restart the idle timer.
 */
using System.Collections.Generic;
using MelsaVo;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class TutorialStep : MonoBehaviour
    {
        [SerializeField]
        private List<Button> objects;
        [Space]
        [SerializeField]
        private float maxNoActionTime;
        [SerializeField]
        private float currentNoActionTime;
        [Space]
        [SerializeField]
        private List<ParameterizedEvent> awakenEvents;
        [SerializeField]
        private List<ParameterizedEvent> startingEvents;
        [SerializeField]
        private List<ParameterizedEvent> enabledEvents;
        [SerializeField]
        private List<ParameterizedEvent> disabledEvents;
        [SerializeField]
        private List<ParameterizedEvent> leftMouseButtonDownEvents;
        [SerializeField]
        private List<ParameterizedEvent> rightMouseButtonDownEvents;
        [SerializeField]
        private List<ParameterizedEvent> buttonEvents;
        [SerializeField]
        private List<ParameterizedEvent> noActionEvents;
        [SerializeField]
        private List<ParameterizedEvent> disableActionEvents;
        [SerializeField]
        private List<ParameterizedEvent> otherEvents;

        public List<Button> Objects { get => objects; set => objects = value; }
        public float MaxNoActionTime { get => maxNoActionTime; set => maxNoActionTime = value; }
        public float CurrentNoActionTime { get => currentNoActionTime; set => currentNoActionTime = value; }
        public List<ParameterizedEvent> AwakenEvents { get => awakenEvents; set => awakenEvents = value; }
        public List<ParameterizedEvent> StartingEvents { get => startingEvents; set => startingEvents = value; }
        public List<ParameterizedEvent> EnabledEvents { get => enabledEvents; set => enabledEvents = value; }
        public List<ParameterizedEvent> DisabledEvents { get => disabledEvents; set => disabledEvents = value; }
        public List<ParameterizedEvent> LeftMouseButtonDownEvents { get => leftMouseButtonDownEvents; set => leftMouseButtonDownEvents = value; }
        public List<ParameterizedEvent> RightMouseButtonDownEvents { get => rightMouseButtonDownEvents; set => rightMouseButtonDownEvents = value; }
        public List<ParameterizedEvent> ButtonEvents { get => buttonEvents; set => buttonEvents = value; }
        public List<ParameterizedEvent> NoActionEvents { get => noActionEvents; set => noActionEvents = value; }
        public List<ParameterizedEvent> DisableActionEvenets { get => disableActionEvents; set => disableActionEvents = value; }
        public List<ParameterizedEvent> OtherEvents { get => otherEvents; set => otherEvents = value; }

        /// <summary>
        /// Each event in ButtonEvents is added to each button, so 2 buttons and 3 events make 6
        /// listeners, and every click fires all the button events.
        /// </summary>
        public void Initialize()
        {
            for(int i = 0; i < Objects.Count; i++)
            {
                for(int j = 0; j < ButtonEvents.Count; j++)
                {
                    Objects[i].onClick.AddListener(ButtonEvents[j].Invoke);
                }
            }
        }

        /// <summary>
        /// RemoveListener can drop these even though a new delegate is built here, because
        /// delegates with the same target and method compare equal. Every listener is removed only
        /// if both lists are the same as when Initialize ran.
        /// </summary>
        public void Finalize()
        {
            for(int i = 0; i < Objects.Count; i++)
            {
                for(int j = 0; j < ButtonEvents.Count; j++)
                {
                    Objects[i].onClick.RemoveListener(ButtonEvents[j].Invoke);
                }
            }
        }

        /// <summary>
        /// Awake and Start each run once per object, at creation and before the first Update, and
        /// both restart the idle timer.
        /// </summary>
        private void Awake()
        {
            for(int i = 0; i < AwakenEvents.Count; i++)
            {
                AwakenEvents[i].Invoke();
            }
            CurrentNoActionTime = 0.0f;
        }

        private void Start()
        {
            for(int i = 0; i < StartingEvents.Count; i++)
            {
                StartingEvents[i].Invoke();
            }
            CurrentNoActionTime = 0.0f;
        }

        private void Update()
        {
            // The timer grows by frame time. With MaxNoActionTime 5, the no-action events fire
            // after five seconds without a counted action, and then the timer restarts from zero.
            // A MaxNoActionTime of 0 or less fires them every frame.
            CurrentNoActionTime += Time.deltaTime;
            if(CurrentNoActionTime >= MaxNoActionTime)
            {
                for(int i = 0; i < NoActionEvents.Count; i++)
                {
                    NoActionEvents[i].Invoke();
                }
                CurrentNoActionTime = 0.0f;
            }

            // These react when a mouse button is released, not pressed. The else gives the left
            // button priority: a frame in which both buttons are released runs only the
            // left-button lists.
            if(Input.GetMouseButtonUp(0) && TutorialController.Instance.IsClickAvailable)
            {
                for(int i = 0; i < LeftMouseButtonDownEvents.Count; i++)
                {
                    LeftMouseButtonDownEvents[i].Invoke();
                }
                for(int i = 0; i < DisableActionEvenets.Count; i++)
                {
                    DisableActionEvenets[i].Invoke();
                }
                CurrentNoActionTime = 0.0f;
            }
            else if(Input.GetMouseButtonUp(1) && TutorialController.Instance.IsClickAvailable)
            {
                for(int i = 0; i < RightMouseButtonDownEvents.Count; i++)
                {
                    RightMouseButtonDownEvents[i].Invoke();
                }
                for(int i = 0; i < DisableActionEvenets.Count; i++)
                {
                    DisableActionEvenets[i].Invoke();
                }
                CurrentNoActionTime = 0.0f;
            }
        }

        private void OnEnable()
        {
            // OnEnable and OnDisable pair Initialize with Finalize, so the button listeners exist
            // only while the step is active.
            Initialize();
            for(int i = 0; i < EnabledEvents.Count; i++)
            {
                EnabledEvents[i].Invoke();
            }
            for(int i = 0; i < DisableActionEvenets.Count; i++)
            {
                DisableActionEvenets[i].Invoke();
            }
            CurrentNoActionTime = 0.0f;
        }

        private void OnDisable()
        {
            Finalize();
            for(int i = 0; i < DisabledEvents.Count; i++)
            {
                DisabledEvents[i].Invoke();
            }
            for(int i = 0; i < DisableActionEvenets.Count; i++)
            {
                DisableActionEvenets[i].Invoke();
            }
            CurrentNoActionTime = 0.0f;
        }

        /// <summary>
        /// value picks an index in OtherEvents. An out-of-range index, or any exception thrown by
        /// the event, is swallowed. In that case the disable-action events and the timer reset are
        /// skipped.
        /// </summary>
        public void ActivateEvent(int value = 0)
        {
            try
            {
                OtherEvents[value].Invoke();
                for(int i = 0; i < DisableActionEvenets.Count; i++)
                {
                    DisableActionEvenets[i].Invoke();
                }
                CurrentNoActionTime = 0.0f;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each event runs in its own try, so one failing event does not stop the rest. Unlike
        /// ActivateEvent, this fires no disable-action events, and the timer restarts only after an
        /// event that succeeds.
        /// </summary>
        public void ActivateAllOtherEvents()
        {
            for(int i = 0; i < OtherEvents.Count; i++)
            {
                try
                {
                    OtherEvents[i].Invoke();
                    CurrentNoActionTime = 0.0f;
                }
                catch
                {
                }
            }
        }
    }
}
