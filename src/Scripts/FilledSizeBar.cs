/*
 * Drives a bar by mapping a fill fraction from 0 to 1 onto a RectTransform's size and local
 * position, each interpolated between its own minimum and maximum. SetValue jumps to the new value
 * at once, while SetToValue animates it with a coroutine over about a hundred frames. Both cancel
 * a running animation first.
 */
using UnityEngine;
using System.Collections;

namespace MelsaVo
{
	public class FilledSizeBar : MonoBehaviour
	{
        [Space]
        [SerializeField]
        private RectTransform rectTransform = null;

        [Space]
        [SerializeField]
        private float currentValue;

        [Space]
        [SerializeField]
        private Vector2 minimumSize = Vector2.zero;
        [SerializeField]
        private Vector2 maximumSize = Vector2.zero;

        [Space]
        [SerializeField]
        private Vector3 minimumPosition = Vector3.zero;
        [SerializeField]
        private Vector3 maximumPosition = Vector3.zero;

        [Space]
        [HideInInspector]
        private Coroutine goToValueCoroutine = null;

        public RectTransform RectTransform { get => rectTransform; set => rectTransform = value; }
        /// <summary>
        /// Clamps any assigned value into the range 0 to 1, so 1.4 is stored as 1 and -0.2 as 0.
        /// </summary>
        public float CurrentValue { get => currentValue; set
            {
                currentValue = value;
                
                if(currentValue < 0f)
                {
                    currentValue = 0f;
                }

                if(currentValue > 1f)
                {
                    currentValue = 1f;
                }
            } }
        public Vector3 MinimumSize { get => minimumSize; set => minimumSize = value; }
        public Vector2 MaximumSize { get => maximumSize; set => maximumSize = value; }
        public Vector3 MinimumPosition { get => minimumPosition; set => minimumPosition = value; }
        public Vector3 MaximumPosition { get => maximumPosition; set => maximumPosition = value; }
        public Coroutine GoToValueCoroutine { get => goToValueCoroutine; set => goToValueCoroutine = value; }

        public void SetValue(float value)
        {
            if (GoToValueCoroutine != null)
            {
                StopCoroutine(GoToValueCoroutine);
            }

            // The clamped fraction drives both lerps; for example, 0.5 gives the midpoint between
            // the minimum and maximum size and position.
            CurrentValue = value;

            RectTransform.sizeDelta = Vector2.Lerp(MinimumSize, MaximumSize, CurrentValue);
            RectTransform.localPosition = Vector3.Lerp(MinimumPosition, MaximumPosition, CurrentValue);
        }

        public void SetToValue(float value)
        {
            if(GoToValueCoroutine != null)
            {
                StopCoroutine(GoToValueCoroutine);
                GoToValueCoroutine = null;
            }

            // The coroutine starts from the old CurrentValue and receives the argument before it
            // is clamped. CurrentValue is updated right after, so reads during the animation
            // already see the target.
            GoToValueCoroutine = StartCoroutine(GoToValue(CurrentValue, value));

            CurrentValue = value;
        }

        private IEnumerator GoToValue(float fromValue, float toValue)
        {
            float tempValue = fromValue;
            // Each frame moves a hundredth of the distance. From 0.2 to 0.7 the step is 0.005, so
            // the bar arrives after about 100 frames whatever the frame rate. If both ends are
            // equal, the loop never runs and only the final assignment applies.
            float step = (toValue - fromValue) / 100f;

            while (tempValue != toValue)
            {
                RectTransform.sizeDelta = Vector2.Lerp(MinimumSize, MaximumSize, tempValue);
                RectTransform.localPosition = Vector3.Lerp(MinimumPosition, MaximumPosition, tempValue);

                tempValue = Mathf.MoveTowards(tempValue, toValue, Mathf.Abs(step));

                yield return null;
            }

            RectTransform.sizeDelta = Vector2.Lerp(MinimumSize, MaximumSize, toValue);
            RectTransform.localPosition = Vector3.Lerp(MinimumPosition, MaximumPosition, toValue);
        }
    }
}
