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
        }

        public void ConfirmReceiveItem()
        {
            
        }
        public void CancelReceiveItem()
        {
            
        }
    }
}
