using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    /// <summary>
    /// A named window with named custom events that can be invoked directly or staged and invoked
    /// later. A staged event runs at most once: InvokeCurrentEvent clears it afterwards and does
    /// nothing when none is staged. Inside Destroy(), the call Destroy(gameObject) resolves to
    /// UnityEngine.Object.Destroy, not to this method.
    /// </summary>
    public class Window : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Returns or sets a name
        /// </summary>
        [Space(20)]
        [SerializeField]
        private string name;

        /// <summary>
        /// Returns or sets a animator
        /// </summary>
        [Space(20)]
        [SerializeField]
        private Animator animator;

        /// <summary>
        /// Returns or sets a custom events
        /// </summary>
        [Space(20)]
        [SerializeField]
        private List<CustomEvent> customEvents;

        /// <summary>
        /// Returns or sets a current custom event
        /// </summary>
        [Space(20), HideInInspector]
        private CustomEvent currenCustomEvent;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets a name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Returns or sets a animator
        /// </summary>
        public Animator Animator
        {
            get
            {
                return animator;
            }
            set
            {
                animator = value;
            }
        }

        /// <summary>
        /// Returns or sets a custom events
        /// </summary>
        public List<CustomEvent> CustomEvents
        {
            get
            {
                return customEvents;
            }
            set
            {
                customEvents = value;
            }
        }

        /// <summary>
        /// Returns or sets a custom event
        /// </summary>
        public CustomEvent CurrentCustomEvent
        {
            get
            {
                // Returns value
                return currenCustomEvent;
            }
            set
            {
                // Set new value
                currenCustomEvent = value;
            }
        }

        #endregion Properties

        #region Main methods

        private void OnEnable()
        {
            Game.Instance.AnyWindowActive = true;
        }

        private void OnDisable()
        {
            Game.Instance.AnyWindowActive = false;
        }

        /// <summary>
        /// Sets the flag again every fixed step while this window is enabled, so if another
        /// window's OnDisable clears it, it is true again by the next step.
        /// </summary>
        private void FixedUpdate()
        {
            // Set state
            Game.Instance.AnyWindowActive = true;
        }

        /// <summary>
        /// Play animation on animator
        /// </summary>
        /// <param name="animation">Animation name</param>
        public void PlayAnimation(string animation)
        {
            // Play
            Animator?.Play(animation);
        }

        /// <summary>
        /// Set current custom event
        /// </summary>
        /// <param name="name">Set a name</param>
        public void SetCurrentEvent(string name)
        {
            // Run loop
            for (int i = 0; i < CustomEvents.Count; i++)
            {
                // Compare names
                if (CustomEvents[i].Name == name)
                {
                    // Set event
                    CurrentCustomEvent = CustomEvents[i];

                    // Stops at the first match, so later events with the same name are never
                    // chosen. An unknown name leaves the current event as it was.
                    return;
                }
            }
        }

        /// <summary>
        /// Reset current custom event
        /// </summary>
        public void ResetCurrentEvent()
        {
            // Reset event
            CurrentCustomEvent = null;
        }

        /// <summary>
        /// Invoke current custom event
        /// </summary>
        public void InvokeCurrentEvent()
        {
            // Invoke event
            CurrentCustomEvent?.MainEvent.Invoke();

            // Reset event
            CurrentCustomEvent = null;
        }

        /// <summary>
        /// Invoke custom event by name
        /// </summary>
        /// <param name="name">Set a name</param>
        public void InvokeEvent(string name)
        {
            // Run loop
            for (int i = 0; i < CustomEvents.Count; i++)
            {
                // Compare names
                if (CustomEvents[i].Name == name)
                {
                    // Invoke event
                    CustomEvents[i].MainEvent.Invoke();

                    // Only the first event with this name runs. An unknown name does nothing, and
                    // CurrentCustomEvent is not touched.
                    return;
                }
            }
        }

        /// <summary>
        /// Set this object active state
        /// </summary>
        /// <param name="value">Set a state</param>
        public void SetActive(bool value)
        {
            // Set active state
            gameObject.SetActive(value);
        }

        /// <summary>
        /// Destoy this object
        /// </summary>
        public void Destroy()
        {
            // Destroy this object
            Destroy(gameObject);
        }

        #endregion Main methods
    }

}
