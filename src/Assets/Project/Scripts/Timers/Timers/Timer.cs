using System;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

namespace MelsaVo
{
    /// <summary>
    /// Counts down to EndTime, compared with local DateTime.Now, and shows the remaining time in
    /// TimerText after StartTimerText. When EndTime is reached, it turns itself off and raises
    /// EndTimeEvent once. Initialize does not re-enable the timer, so after it has expired
    /// Enable(true) is also needed for it to run again. The callback passed to Initialize runs
    /// immediately, before Initialize returns, not at the end of the countdown.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Returns or sets state: is enable?
        /// </summary>
        [Space(20)]
        [SerializeField]
        private bool isEnable = true;

        /// <summary>
        /// Returns or sets a end time
        /// </summary>
        [Space(20)]
        [SerializeField]
        private DateTime endTime;

        /// <summary>
        /// Returns or sets a timer text
        /// </summary>
        [Space(20)]
        [SerializeField]
        private TMP_Text timerText;

        /// <summary>
        /// Returns or sets a key text
        /// </summary>
        [Space(20)]
        [SerializeField]
        private string keyText = string.Empty;

        /// <summary>
        /// Returns or sets a start timer text
        /// </summary>
        [Space(20)]
        [SerializeField]
        private string startTimerText;

        /// <summary>
        /// Returns or sets a end time event
        /// </summary>
        [Space(20)]
        [SerializeField]
        private UnityEvent endTimeEvent;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Returns or sets state: is enable?
        /// </summary>
        public bool IsEnable
        {
            get
            {
                // Returns value
                return isEnable;
            }
            // While false, FixedUpdate neither updates the text nor fires the event, so the text
            // keeps its last value.
            set
            {
                // Set value
                isEnable = value;
            }
        }

        /// <summary>
        /// Returns or sets a end time
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                // Returns value
                return endTime;
            }
            set
            {
                // Set value
                endTime = value;
            }
        }

        /// <summary>
        /// Returns or sets a timer text
        /// </summary>
        public TMP_Text TimerText
        {
            get
            {
                // Returns value
                return timerText;
            }
            set
            {
                // Set value
                timerText = value;
            }
        }

        /// <summary>
        /// Returns or sets a key text
        /// </summary>
        public string KeyText
        {
            get
            {
                // Returns value
                return keyText;
            }
            set
            {
                // Set value
                keyText = value;
            }
        }

        /// <summary>
        /// Returns or sets a start timer text
        /// </summary>
        public string StartTimerText
        {
            get
            {
                // Returns value
                return startTimerText;
            }
            set
            {
                // Set value
                startTimerText = value;
            }
        }

        /// <summary>
        /// Returns or sets a end time event
        /// </summary>
        public UnityEvent EndTimeEvent
        {
            get
            {
                // Returns value
                return endTimeEvent;
            }
            set
            {
                // Set value
                endTimeEvent = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initialize this module
        /// </summary>
        /// <param name="endTime">Set an end time</param>
        /// <param name="callback">Set a callback</param>
        public void Initialize(DateTime endTime, UnityAction callback)
        {
            // Set end time
            EndTime = endTime;

            // Check key text is not empty
            if (KeyText != string.Empty)
            {
                // Set a start timer text
                StartTimerText = Localizator.GetText(KeyText);
            }

            // Check callback is not null
            if (callback != null)
            {
                // Invoke callback
                callback();
            }
        }

        /// <summary>
        /// Add a listener to this module
        /// </summary>
        /// <param name="value">Add a listener to this module</param>
        public void AddEvent(UnityAction value)
        {
            // Add listener
            EndTimeEvent.AddListener(value);
        }

        /// <summary>
        /// Remove all listeners from this module
        /// </summary>
        public void RemoveAllEvents()
        {
            // Remove listeners
            EndTimeEvent.RemoveAllListeners();
        }

        /// <summary>
        /// Enable or disable this module
        /// </summary>
        /// <param name="value">Set state</param>
        public void Enable(bool value)
        {
            // Set state
            IsEnable = value;
        }

        /// <summary>
        /// Set text to the timer
        /// </summary>
        /// <param name="text">Set a text</param>
        public void SetText(string text)
        {
            // Set text
            TimerText.text = text;
        }

        /// <summary>
        /// Sets the active state to the specified value
        /// </summary>
        /// <param name="value">Set a new active state</param>
        public void SetActive(bool value)
        {
            // Set value
            gameObject.SetActive(value);
        }

        #endregion Methods

        #region Main methods

        /// <summary>
        /// Units above the largest non-zero one are left out, but smaller zero units are still
        /// shown. For example, 1 day 0 hours 5 minutes 3 seconds shows all four numbers, while 59
        /// seconds shows only seconds. Each number is followed by its localized unit text. IsEnable
        /// is cleared before the event is raised, so the event fires once, and a listener that
        /// re-enables the timer is not switched off again afterwards.
        /// </summary>
        private void FixedUpdate()
        {
            // Checks state
            if (IsEnable)
            {
                // Checks time
                if (EndTime > DateTime.Now)
                {
                    // Create days
                    int days = (EndTime - DateTime.Now).Days;

                    // Create hours
                    int hours = (EndTime - DateTime.Now).Hours;

                    // Create minets
                    int minets = (EndTime - DateTime.Now).Minutes;

                    // Create seconds
                    int seconds = (EndTime - DateTime.Now).Seconds;

                    // Create time text
                    string time = "";

                    // Is data days greater zero
                    if (days > 0)
                    {
                        // Set time text
                        time = days.ToString() + Localizator.GetText("timer_days_txt") + hours.ToString() + Localizator.GetText("timer_hours_txt") + minets.ToString() + Localizator.GetText("timer_minets_txt") + seconds.ToString() + Localizator.GetText("timer_seconds_txt");
                    }
                    else if (hours > 0)
                    {
                        // Set time text
                        time = hours.ToString() + Localizator.GetText("timer_hours_txt") + minets.ToString() + Localizator.GetText("timer_minets_txt") + seconds.ToString() + Localizator.GetText("timer_seconds_txt");
                    }
                    else if (minets > 0)
                    {
                        // Set time text
                        time = minets.ToString() + Localizator.GetText("timer_minets_txt") + seconds.ToString() + Localizator.GetText("timer_seconds_txt");
                    }
                    else
                    {
                        // Set time text
                        time = seconds.ToString() + Localizator.GetText("timer_seconds_txt");
                    }

                    // Set time text
                    TimerText.text = StartTimerText + time;
                }
                else
                {
                    // Set state
                    IsEnable = false;

                    // Invoke event
                    EndTimeEvent.Invoke();
                }
            }
        }

        #endregion Main methods
    }
}
