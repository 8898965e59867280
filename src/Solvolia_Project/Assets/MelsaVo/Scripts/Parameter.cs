/*
 * Describes one argument for a ParameterizedEvent. With no target object it yields ParameterName
 * as a plain string; otherwise it reads a property, or builds a delegate, from a component found
 * on the target by its type name.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
	[Serializable]
	public class Parameter
	{
		[SerializeField]
		private GameObject targetObject;
		[Space(5f)]
		[SerializeField]
		private string componentName;
		[SerializeField]
		private string parameterName;
		[Space(5f)]
		[SerializeField]
		private bool isMethod;
		[SerializeField]
		private DelegatesTypes delegateType;

		public GameObject TargetObject {
			get { return targetObject; }
			set { this.targetObject = value; }
		}

		public string ComponentName {
			get { return componentName; }
			set { this.componentName = value; }
		}

		public string ParameterName {
			get { return parameterName; }
			set { this.parameterName = value; }
		}

		public bool IsMethod {
			get { return isMethod; }
			set { this.isMethod = value; }
		}

		public DelegatesTypes DelegateType {
			get { return delegateType; }
			set { this.delegateType = value; }
		}

		/// <summary>
		/// Reflection runs on every call, so results reflect the component's current state. A
		/// missing component, property or method surfaces as an exception rather than a null
		/// result.
		/// </summary>
		public object GetParameter ()
		{
			if (TargetObject != null) {
				if (!IsMethod)
					return TargetObject.GetComponent (ComponentName).GetType ().GetProperty (ParameterName).GetValue (TargetObject.GetComponent (ComponentName));
				else {
					// VoidDelegate is the fallback when DelegateType matches no case below.
					Type delegateType = typeof(VoidDelegate);
					switch (DelegateType) {
					case DelegatesTypes.Void:
						delegateType = typeof(VoidDelegate);
						break;
					case DelegatesTypes.Bool:
						delegateType = typeof(BoolDelegate);
						break;
					case DelegatesTypes.Int:
						delegateType = typeof(IntDelegate);
						break;
					case DelegatesTypes.String:
						delegateType = typeof(StringDelegate);
						break;
					case DelegatesTypes.Float:
						delegateType = typeof(FloatDelegate);
						break;
					case DelegatesTypes.Double:
						delegateType = typeof(DoubleDelegate);
						break;
					case DelegatesTypes.Object:
						delegateType = typeof(ObjectDelegate);
						break;
					}
					// The delegate is bound to that component instance, so calling it later runs
					// the method on the same component; the method's signature has to match the
					// chosen delegate type, or CreateDelegate throws.
					return TargetObject.GetComponent (ComponentName).GetType ().GetMethod (ParameterName).CreateDelegate (delegateType, TargetObject.GetComponent (ComponentName));
				}
			} else {
				return ParameterName;
			}
		}
	}
}
