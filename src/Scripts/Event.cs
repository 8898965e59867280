/*
 * A serializable UnityEvent carrying one object argument, usable as an inspector field.
 */
using UnityEngine.Events;

namespace MelsaVo
{
	[System.Serializable]
	public class Event : UnityEvent<object>
	{
	}
}
