/*
 * Drives a purchase confirmation window: RequstReceiveItem fills the body text with the price and
 * shows the window, and ConfirmReceiveItem or CancelReceiveItem closes it again. A confirmed
 * purchase deducts Price from the current profile and fires PurchaseEvent, but only when the
 * profile's balance of that currency type covers the price.
 */
using MelsaVo;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class BuyItemWindow : Window
    {

        [Space]
        [SerializeField]
        private TMP_Text windowBodyText;
        [Space]
        [SerializeField]
        private Currency price;
        [Space]
        [SerializeField]
        private UnityEvent purchaseEvent;

        public TMP_Text WindowBodyText { get => windowBodyText; set => windowBodyText = value; }
        public Currency Price { get => price; set => price = value; }
        public UnityEvent PurchaseEvent { get => purchaseEvent; set => purchaseEvent = value; }

        public void RequstReceiveItem()
        {
            WindowBodyText.text = Localizator.GetRegexText("want_to_buy_for_txt", "%s", Price.Quantity.ToString());
            SetActive(true);
        }

        public void ConfirmReceiveItem()
        {
            // An equal balance is enough, so 100 against a price of 100 passes. When funds fall
            // short the window still closes, with no deduction and no event.
            if (ProfilesController.Instance.CurrentProfile.GetCurrency(Price.Type).Quantity >= Price.Quantity)
            {
                ProfilesController.Instance.CurrentProfile.RemoveCurrency(Price);
                PurchaseEvent.Invoke();
            }
            SetActive(false);
        }
        public void CancelReceiveItem()
        {
            SetActive(false);
        }
    }
}
