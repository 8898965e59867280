/*
 * Pairs a list of Parameter sources with an Event; on Invoke it evaluates every parameter in list
 * order and passes the resulting values to that event as one list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
	[Serializable]
	public class ParameterizedEvent
	{
		[SerializeField]
		private List<Parameter> parameters;
		[Space(5f)]
		[SerializeField]
		private Event mainEvent;

		public List<Parameter> Parameters {
			get { return parameters; }
			set { this.parameters = value; }
		}

		public Event MainEvent {
			get { return mainEvent; }
			set { this.mainEvent = value; }
		}

		public void Invoke ()
		{
			List<object> parameterValues = new List<object> ();
			for (int i = 0; i < Parameters.Count; i++) {
				parameterValues.Add (Parameters [i].GetParameter ());
			}
			MainEvent.Invoke (parameterValues);
		}
	}
}
