/*
 * Watches one currency of the current profile and compares its quantity against a threshold on
 * every fixed physics step. Depending on the chosen comparison, it fires either the met or the
 * not-met inspector event. The currency reference is taken in OnEnable, so the profile controller
 * must be ready by then. The events fire again on each step, not only when the result changes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
	public class CurrencyDependenceTrigger : MonoBehaviour
	{
        [Space]
        [SerializeField]
        private CurrencyTypes currencyType = CurrencyTypes.Gold;
        [Space]
        [SerializeField]
        private int value;
        [Space]
        [SerializeField]
        private BooleanOperationTypes booleanOperationType;

        [Space]
        [SerializeField]
        private UnityEvent conditionMet;
        [Space]
        [SerializeField]
        private UnityEvent conditionNotMet;

        [Space]
        [HideInInspector]
        private Currency currentCurrency = null;

        public CurrencyTypes CurrencyType { get => currencyType; set => currencyType = value; }
        public int Value { get => value; set => this.value = value; }
        public BooleanOperationTypes BooleanOperationType { get => booleanOperationType; set => booleanOperationType = value; }
        public UnityEvent ConditionMet { get => conditionMet; set => conditionMet = value; }
        public UnityEvent ConditionNotMet { get => conditionNotMet; set => conditionNotMet = value; }
        public Currency CurrentCurrency { get => currentCurrency; set => currentCurrency = value; }

        /// <summary>
        /// Reads the current profile once per enable. If a different profile becomes current while
        /// this component stays enabled, it is seen only after a disable and re-enable.
        /// </summary>
        private void OnEnable()
        {
            CurrentCurrency = ProfilesController.Instance.CurrentProfile.GetCurrency(CurrencyType);
        }

        /// <summary>
        /// For the five handled comparison types, exactly one of the two events fires per step; any
        /// other value invokes neither. Example with Value 100 and a quantity of 100: Greater and
        /// Less give not-met, while Equal, GreaterOrEqual and LessOrEqual give met.
        /// </summary>
        private void FixedUpdate()
        {
            switch (BooleanOperationType)
            {
                case BooleanOperationTypes.Greater:

                    if (CurrentCurrency.Quantity > Value)
                    {
                        ConditionMet.Invoke();
                    }
                    else
                    {
                        ConditionNotMet.Invoke();
                    }

                    break;

                case BooleanOperationTypes.Less:

                    if (CurrentCurrency.Quantity < Value)
                    {
                        ConditionMet.Invoke();
                    }
                    else
                    {
                        ConditionNotMet.Invoke();
                    }

                    break;

                case BooleanOperationTypes.Equal:

                    if (CurrentCurrency.Quantity == Value)
                    {
                        ConditionMet.Invoke();
                    }
                    else
                    {
                        ConditionNotMet.Invoke();
                    }

                    break;

                case BooleanOperationTypes.GreaterOrEqual:

                    if (CurrentCurrency.Quantity >= Value)
                    {
                        ConditionMet.Invoke();
                    }
                    else
                    {
                        ConditionNotMet.Invoke();
                    }

                    break;

                case BooleanOperationTypes.LessOrEqual:

                    if (CurrentCurrency.Quantity <= Value)
                    {
                        ConditionMet.Invoke();
                    }
                    else
                    {
                        ConditionNotMet.Invoke();
                    }

                    break;
            }
        }
    }
}
