/*
 * Moves its object between two local positions according to how far a ScrollRect is scrolled
 * vertically.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	public class ScrollDependence : MonoBehaviour
	{
		[Space(5f)]
		[SerializeField]
		private ScrollRect scrollRect;
		[Space(5f)]
		[SerializeField]
		private Vector3 minimumValue;
		[Space(5f)]
		[SerializeField]
		private Vector3 maximumValue;
		[Space(5f)]
		[HideInInspector]
		private Vector3 velocity;

		public ScrollRect ScrollRect {
			get { return scrollRect; }
			set { this.scrollRect = value; }
		}

		public Vector3 MinimumValue {
			get { return minimumValue; }
			set { this.minimumValue = value; }
		}

		public Vector3 MaximumValue {
			get { return maximumValue; }
			set { this.maximumValue = value; }
		}

		public Vector3 Velocity {
			get { return velocity; }
			set { this.velocity = value; }
		}

		/// <summary>
		/// Reads verticalNormalizedPosition from ScrollRect, which is 0 at the bottom and 1 at the
		/// top. With minimum (0,-100,0) and maximum (0,100,0), a value of 0.5 places the object at
		/// the origin.
		/// </summary>
		public void UpdateDependence (Vector2 value)
		{
			transform.localPosition = Vector3.Lerp (MinimumValue, MaximumValue, ScrollRect.verticalNormalizedPosition);
		}
	}
}
