/*
 * Shows one currency's quantity from the current profile in a text field. OnEnable looks up and
 * caches the profile's currency of Type, and SetCurrency switches the type and caches again. While
 * AutoUpdate is on, FixedUpdate rewrites the text on every physics step, so text set through the
 * SetQuantityText overloads lasts only until the next step. Those overloads keep their text only
 * when AutoUpdate is off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class CurrencyPanel : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private CurrencyTypes type;

        [Space]
        [SerializeField]
        private bool autoUpdate = true;

        [HideInInspector]
        private Currency currentCurrency;

        [Space]
        [SerializeField]
        private string initialPanelText;

        [Space]
        [SerializeField]
        private TMP_Text panelText;

        public CurrencyTypes Type { get => type; set => type = value; }
        public Currency CurrentCurrency { get => currentCurrency; set => currentCurrency = value; }
        public bool AutoUpdate { get => autoUpdate; set => autoUpdate = value; }
        public string InitialPanelText { get => initialPanelText; set => initialPanelText = value; }
        public TMP_Text PanelText { get => panelText; set => panelText = value; }

        public virtual void OnEnable()
        {
            CurrentCurrency = ProfilesController.Instance.CurrentProfile.GetCurrency(Type);
        }

        public virtual void FixedUpdate()
        {
            if(AutoUpdate)
            {
                // With InitialPanelText "Coins: " and a quantity of 120 this writes "Coins: 120".
                // CurrentCurrency must already be set, by OnEnable or SetCurrency, before the
                // first step runs.
                PanelText.text = InitialPanelText + CurrentCurrency.Quantity.ToString();
            }
        }

        /// <summary>
        /// Only the argument's type is used. Its quantity is ignored, and the profile's own entry
        /// for that type is cached instead.
        /// </summary>
        public virtual void SetCurrency(Currency currency)
        {
            Type = currency.Type;
            CurrentCurrency = ProfilesController.Instance.CurrentProfile.GetCurrency(currency.Type);
        }

        public virtual void SetQuantityText(string value)
        {
            PanelText.text = value;
        }

        public virtual void SetQuantityText(string value, bool useInitialText)
        {
            PanelText.text = useInitialText ? InitialPanelText + value : value;
        }

        public virtual void SetQuantityText(string value, Color color)
        {
            PanelText.text = value;
            PanelText.color = color;
        }

        public virtual void SetQuantityText(string value, Color color, bool useInitialText)
        {
            PanelText.text = useInitialText ? InitialPanelText + value : value;
            PanelText.color = color;
        }
    }
}
