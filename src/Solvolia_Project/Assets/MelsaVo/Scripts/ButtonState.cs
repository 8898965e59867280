/*
 * Drives the visual state of a UI button from pointer events, forwarding each change to every
 * entry in DataButttonsState and tracking hover, pressed and disabled flags so that later events
 * pick the right look. The four pointer handlers do nothing while OnDisabled is set, and Enabled
 * and Disabled switch that flag together with the Button's interactable setting. Pressing plays a
 * click sound. Pulsate is a separate, endless coroutine that scales the object between 1 and 1.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	public class ButtonState:MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{	
		[SerializeField]
		private Button button;
		[Space(5f)]
		[SerializeField]
		private List<DataButtonState> dataButttonsState;
		[Space(5f)]
		[HideInInspector]
		private bool onNormal;
		[HideInInspector]
		private bool onHover;
		[HideInInspector]
		private bool onPressed;
		[HideInInspector]
		private bool onDisabled;

		public Button Button {
			get { return button; }
			set { this.button = value; }
		}

		public List<DataButtonState> DataButttonsState {
			get { return dataButttonsState; }
			set { this.dataButttonsState = value; }
		}

		public bool OnNormal {
			get { return onNormal; }
			set { this.onNormal = value; }
		}

		public bool OnHover {
			get { return onHover; }
			set { this.onHover = value; }
		}

		public bool OnPressed {
			get { return onPressed; }
			set { this.onPressed = value; }
		}

		public bool OnDisabled {
			get { return onDisabled; }
			set { this.onDisabled = value; }
		}

		/// <summary>
		/// Falls back to a Button on the same object when none was assigned in the Inspector;
		/// Button can still be null afterwards, which Enabled and Disabled allow for.
		/// </summary>
		void Awake ()
		{
			if (this.Button == null)
				this.Button = transform.GetComponent<Button> ();
		}

		/// <summary>
		/// Repaints on each enable so the look matches OnDisabled; hover is cleared, but OnPressed
		/// keeps its value.
		/// </summary>
		void OnEnable ()
		{
			for (int i = 0; i < DataButttonsState.Count; i++) {
				if (!OnDisabled)
					DataButttonsState [i].SetNormalState ();
				else
					DataButttonsState [i].SetDisableState ();
			}
			OnHover = false;
		}

		public void OnPointerDown (PointerEventData eventData)
		{
			if (!OnDisabled) {
				for (int i = 0; i < DataButttonsState.Count; i++) {
					DataButttonsState [i].SetPressedState ();
				}
				OnPressed = true;
				AudioController.Instance.PlaySound (AudioKey.Click1);
			}
		}

		/// <summary>
		/// Releasing returns to the hover look when the pointer is still over the button, and to
		/// the normal look otherwise.
		/// </summary>
		public void OnPointerUp (PointerEventData eventData)
		{
			if (!OnDisabled) {
				if (OnHover) {
					for (int i = 0; i < DataButttonsState.Count; i++) {
						DataButttonsState [i].SetHoverState ();
					}
				} else {
					for (int i = 0; i < DataButttonsState.Count; i++) {
						DataButttonsState [i].SetNormalState ();
					}
				}
				OnPressed = false;
			}
		}

		/// <summary>
		/// Re-entering while the button is still held shows the pressed look again, because
		/// OnPointerExit resets the visuals but not OnPressed.
		/// </summary>
		public void OnPointerEnter (PointerEventData eventData)
		{
			if (!OnDisabled) {
				if (OnPressed) {
					for (int i = 0; i < DataButttonsState.Count; i++) {
						DataButttonsState [i].SetPressedState ();
					}
				} else {
					for (int i = 0; i < DataButttonsState.Count; i++) {
						DataButttonsState [i].SetHoverState ();
					}
				}
				OnHover = true;
			}
		}

		public void OnPointerExit (PointerEventData eventData)
		{
			if (!OnDisabled) {
				for (int i = 0; i < DataButttonsState.Count; i++) {
					DataButttonsState [i].SetNormalState ();
				}
				OnHover = false;
			}
		}

		/// <summary>
		/// The guard makes repeated calls harmless; enabling also clears the pressed and hover
		/// flags so the button restarts from the normal state.
		/// </summary>
		public void Enabled ()
		{
			if (OnDisabled) {
				for (int i = 0; i < DataButttonsState.Count; i++) {
					DataButttonsState [i].SetNormalState ();
				}
				OnPressed = false;
				OnHover = false;
				OnDisabled = false;
				if (Button != null)
					Button.interactable = true;
			}
		}

		/// <summary>
		/// Unlike Enabled, this leaves OnPressed and OnHover as they are.
		/// </summary>
		public void Disabled ()
		{
			if (!OnDisabled) {
				for (int i = 0; i < DataButttonsState.Count; i++) {
					DataButttonsState [i].SetDisableState ();
				}
				OnDisabled = true;
				if (Button != null)
					Button.interactable = false;
			}
		}

		/// <summary>
		/// MoveTowards shifts the scale by 0.01 per frame along the diagonal, so each half-cycle
		/// takes about 18 frames (the distance from 1 to 1.1 on all three axes is about 0.173). The
		/// loop runs until the caller stops it and leaves the scale wherever it was.
		/// </summary>
		public IEnumerator Pulsate ()
		{
			bool scalingUp = true;
			while (true) {
				if (scalingUp) {
					if (gameObject.transform.localScale != new Vector3 (1.1f, 1.1f, 1.1f))
						gameObject.transform.localScale = Vector3.MoveTowards (gameObject.transform.localScale, new Vector3 (1.1f, 1.1f, 1.1f), 0.01f);
					else
						scalingUp = false;
				} else {
					if (gameObject.transform.localScale != new Vector3 (1f, 1f, 1f))
						gameObject.transform.localScale = Vector3.MoveTowards (gameObject.transform.localScale, new Vector3 (1f, 1f, 1f), 0.01f);
					else
						scalingUp = true;
				}
				yield return null;
			}
		}
	}
}
