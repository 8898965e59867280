/*
 * Invokes a list of UnityEvent groups one after another, pausing after each for that item's own
 * delay in seconds. StartEvets runs SequentialInvoke as a coroutine on this component, which waits
 * for each Invoke step to finish before starting the next. Total run time is therefore the sum of
 * the delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class SequentialEvents : MonoBehaviour
    {
        [SerializeField]
        private List<SequentialEventsItem> events;
        public List<SequentialEventsItem> Events { get => events; set => events = value; }
        public void StartEvets()
        {
            StartCoroutine(SequentialInvoke());
        }
        public IEnumerator SequentialInvoke()
        {
            for (int i = 0; i < Events.Count; i++)
                yield return StartCoroutine(Invoke(i));
        }
        private IEnumerator Invoke(int index)
        {
            Events[index].Events.Invoke();
            yield return new WaitForSeconds(Events[index].WaitForSeconds);
        }
    }
    /// <summary>
    /// One step: all listeners fire together, then the delay runs before the next step begins.
    /// </summary>
    [System.Serializable]
    public class SequentialEventsItem
    {
        [SerializeField]
        private UnityEvent events;
        [SerializeField]
        private float waitForSeconds;
        public UnityEvent Events { get => events; set => events = value; }
        public float WaitForSeconds { get => waitForSeconds; set => waitForSeconds = value; }
    }
}
