/*
 * Moves a ScrollRect's content either in fixed pagination steps or toward a given point, and keeps
 * a Scrollbar and the ScrollRect in step with each other. Changing CurrentStep clamps it to
 * MinStepCount..MaxStepCount and enables or disables the next and previous page buttons. Each step
 * becomes a content position of BasePosition minus StepSize times the step. Animated moves run as
 * a coroutine that lerps content.localPosition, with x clamped to plus or minus BasePosition.x as
 * captured in Start, and y forced to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	public class ScrollRectMover : MonoBehaviour
	{
		[Space(5f)]
		[SerializeField]
		private ScrollRect scrollRect;
		[Space(5f)]
		[SerializeField]
		private Scrollbar scrollbar;
		[Space(5f)]
		[SerializeField]
		private Vector3 offset;
		[HideInInspector]
		private float scrollRectBaseLenghtX;
		[HideInInspector]
		private float scrollRectBaseLenghtY;
		[HideInInspector]
		private Vector3 scrollRectBasePosition;

		[Space(5f)]
		[Header ("Pagination")]
		[SerializeField]
		private Vector3 basePosition;
		[SerializeField]
		private Vector3 stepSize;
		[Space(5f)]
		[SerializeField]
		private int maxStepCount;
		[Space(5f)]
		[SerializeField]
		private int minStepCount;
		[Space(5f)]
		[SerializeField]
		private int currentStep;
		[Space(5f)]
		[Header ("Buttons")]
		[SerializeField]
		private ButtonState nextPage;
		[Space(5f)]
		[SerializeField]
		private ButtonState previousPage;

		public ScrollRect ScrollRect {
			get { return scrollRect; }
			set { this.scrollRect = value; }
		}

		public Scrollbar Scrollbar {
			get { return scrollbar; }
			set { this.scrollbar = value; }
		}

		public Vector3 Offset {
			get { return offset; }
			set { this.offset = value; }
		}

		public float ScrollRectBaseLenghtX {
			get { return scrollRectBaseLenghtX; }
			set { this.scrollRectBaseLenghtX = value; }
		}

		public float ScrollRectBaseLenghtY {
			get { return scrollRectBaseLenghtY; }
			set { this.scrollRectBaseLenghtY = value; }
		}

		public Vector3 ScrollRectBasePosition {
			get { return scrollRectBasePosition; }
			set { this.scrollRectBasePosition = value; }
		}

		public Vector3 BasePosition {
			get { return basePosition; }
			set { this.basePosition = value; }
		}

		public Vector3 StepSize {
			get { return stepSize; }
			set { this.stepSize = value; }
		}

		public int MaxStepCount {
			get { return maxStepCount; }
			set { this.maxStepCount = value; }
		}

		public int MinStepCount {
			get { return minStepCount; }
			set { this.minStepCount = value; }
		}

		/// <summary>
		/// Assigns first and clamps afterwards. With MinStepCount 0 and MaxStepCount 3, an
		/// increment from 3 stores 4, disables NextPage and settles back on 3. Both ButtonState
		/// references are used on every assignment.
		/// </summary>
		public int CurrentStep {
			get { return currentStep; }
			set { 
				this.currentStep = value; 
				if (currentStep >= MaxStepCount) {
					NextPage.Disabled ();
					PreviousPage.Enabled ();
					currentStep = MaxStepCount;
				} else if (currentStep <= MinStepCount) {
					PreviousPage.Disabled ();
					NextPage.Enabled ();
					currentStep = MinStepCount;
				} else {
					NextPage.Enabled ();
					PreviousPage.Enabled ();
				}
			}
		}

		public ButtonState NextPage {
			get { return nextPage; }
			set { this.nextPage = value; }
		}

		public ButtonState PreviousPage {
			get { return previousPage; }
			set { this.previousPage = value; }
		}

		public void FastScrollToNextItem ()
		{
			CurrentStep++;
			// Jumps with no animation. With BasePosition (400,0,0), StepSize (200,0,0) and step 3,
			// the target x is 400 - 600 = -200, which lies inside the -400..400 clamp, and y
			// becomes 0.
			Vector3 tempTargetPosition = new Vector2 (Mathf.Clamp ((BasePosition - (StepSize * CurrentStep)).x, 
				                             -ScrollRectBaseLenghtX, 
				                             ScrollRectBaseLenghtX),
				                             0);
			
			ScrollRect.content.localPosition = tempTargetPosition;
		}

		public void ScrollToNextItem ()
		{
			CurrentStep++;
			// Starts an animated move to the position of the new, already clamped step.
			MoveTo (BasePosition - (StepSize * CurrentStep));
			
		}

		public void ScrollToPreviousItem ()
		{
			CurrentStep--;
			MoveTo (BasePosition - (StepSize * CurrentStep));
		}

		/// <summary>
		/// Until Start runs, the clamp limits are 0, so any move made before it pins content x to
		/// 0.
		/// </summary>
		void Start ()
		{
			ScrollRectBasePosition = BasePosition;
			ScrollRectBaseLenghtX = BasePosition.x;
			ScrollRectBaseLenghtY = BasePosition.y;
		}

		public void ScrollTo (Vector3 targetPosition)
		{
			// Converts the world point into content space and maps -width/2..width/2 onto 0..1.
			// For example, with a content width of 1000, a local x of 250 gives (250 + 500) / 1000
			// = 0.75.
			if (ScrollRect.horizontal)
				ScrollRect.horizontalNormalizedPosition = Mathf.Clamp ((ScrollRect.content.transform.InverseTransformPoint (targetPosition).x + (ScrollRect.content.sizeDelta.x / 2)) 
				/ ScrollRect.content.sizeDelta.x, 0, 1);
			if (ScrollRect.vertical)
				ScrollRect.verticalNormalizedPosition = Mathf.Clamp ((ScrollRect.content.transform.InverseTransformPoint (targetPosition).y + (ScrollRect.content.sizeDelta.y / 2)) 
				/ ScrollRect.content.sizeDelta.y, 0, 1);
		}

		/// <summary>
		/// Applies the same mapping as the Vector3 overload to the target's world position.
		/// </summary>
		public void ScrollTo (RectTransform targetTransform)
		{
			if (ScrollRect.horizontal)
				ScrollRect.horizontalNormalizedPosition = Mathf.Clamp ((ScrollRect.content.transform.InverseTransformPoint (targetTransform.position).x + (ScrollRect.content.sizeDelta.x / 2)) 
				/ ScrollRect.content.sizeDelta.x, 0, 1);
			if (ScrollRect.vertical)
				ScrollRect.verticalNormalizedPosition = Mathf.Clamp ((ScrollRect.content.transform.InverseTransformPoint (targetTransform.position).y + (ScrollRect.content.sizeDelta.y / 2)) 
				/ ScrollRect.content.sizeDelta.y, 0, 1);
		}

		public void MoveTo (RectTransform targetTransform)
		{
			// Stopping first keeps a single move animation running; each new call starts from
			// wherever the content currently is.
			StopAllCoroutines ();
			// The target is expressed in the content's own local space before it is passed on as a
			// localPosition goal.
			StartCoroutine (MoveToTarget (ScrollRect.content.transform.InverseTransformPoint (targetTransform.position)));
		}

		public void MoveTo (Vector3 targetPosition)
		{
			StopAllCoroutines ();
			StartCoroutine (MoveToTarget (targetPosition));
		}

		/// <summary>
		/// Shifts the normalized position on each enabled axis by the given amount, without
		/// clamping here.
		/// </summary>
		public void AddNormolizedPosition (float value)
		{
			if (ScrollRect.horizontal)
				ScrollRect.horizontalNormalizedPosition += value;
			if (ScrollRect.vertical)
				ScrollRect.verticalNormalizedPosition += value;
		}

		public void RemoveNormolizedPosition (float value)
		{
			if (ScrollRect.horizontal)
				ScrollRect.horizontalNormalizedPosition -= value;
			if (ScrollRect.vertical)
				ScrollRect.verticalNormalizedPosition -= value;
		}

		private IEnumerator MoveToTarget (Vector3 targetPosition)
		{
			// Lerp clamps its time to 1, so after about 0.2 seconds (time advances 5 per second of
			// deltaTime) the content lands exactly on the target and the loop ends. The target's z
			// is dropped to 0.
			Vector3 tempBasePosition = ScrollRect.content.localPosition;
			Vector3 tempTargetPosition = new Vector2 (Mathf.Clamp (targetPosition.x, 
				                             -ScrollRectBaseLenghtX, 
				                             ScrollRectBaseLenghtX),
				                             0);
			
			float tempTime = 0;
			
			while (ScrollRect.content.localPosition != tempTargetPosition) {
				ScrollRect.content.localPosition = Vector3.Lerp (tempBasePosition, 
					tempTargetPosition,
					tempTime);
				tempTime += Time.deltaTime * 5f;
				yield return null;
			}
		}

		/// <summary>
		/// Mirrors scroll movement onto the Scrollbar; when both axes are enabled, the vertical
		/// value wins because it is written last.
		/// </summary>
		public void OnScrollRectValueChanged (Vector2 value)
		{
			if (Scrollbar != null) {
				if (ScrollRect.horizontal)
					Scrollbar.value = value.x;
				if (ScrollRect.vertical)
					Scrollbar.value = value.y;
			}
		}

		/// <summary>
		/// Syncs in the reverse direction: the Scrollbar value becomes the normalized position on
		/// each enabled axis.
		/// </summary>
		public void OnScrollbarValueChanged (float value)
		{
			if (ScrollRect != null) {
				if (ScrollRect.horizontal)
					ScrollRect.horizontalNormalizedPosition = value;
				if (ScrollRect.vertical)
					ScrollRect.verticalNormalizedPosition = value;
			}
		}

	}
}
