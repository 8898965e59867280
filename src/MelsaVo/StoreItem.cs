/*
 * Sets up one shop entry's buttons and labels from the current profile and starts its purchase.
 * Initialize picks one of three paths by the sign of Id. Positive ids need both a reached level
 * and an achieved skill state, id 0 needs only the level, and negative ids depend on how many wild
 * cards have been collected. Buy compares the balance with the price and then either passes the
 * item to StoreController.RequstBuyItem or asks StoreController to show its no-currency window.
 */
using MelsaVo;
using TMPro;
using UnityEngine;

namespace MelsaVo
{
    public class StoreItem : MonoBehaviour
    {
        [SerializeField] private int id;
        [Space]
        [SerializeField] private int levelForEmerged;
        [Space]
        [SerializeField] private Currency price;
        [Space]
        [SerializeField] private TMP_Text priceText;
        [Space]
        [SerializeField] private GameObject buyButtonObject;
        [SerializeField] private GameObject purchasedTextObject;
        [SerializeField] private TMP_Text openInLevelText;
        public int Id { get => id; set => id = value; }
        public int LevelForEmerged { get => levelForEmerged; set => levelForEmerged = value; }
        public Currency Price { get => price; set => price = value; }
        public TMP_Text PriceText { get => priceText; set => priceText = value; }
        public GameObject BuyButtonObject { get => buyButtonObject; set => buyButtonObject = value; }
        public GameObject PurchasedTextObject { get => purchasedTextObject; set => purchasedTextObject = value; }
        public TMP_Text OpenInLevelText { get => openInLevelText; set => openInLevelText = value; }

        public void Initialize()
        {
            // Positive id: the item unlocks once the profile's highest available level reaches
            // LevelForEmerged and the skill state with the same id is achieved. Both checks use
            // this one id.
            if(Id > 0)
            {
                OpenInLevelText.text = Localizator.GetRegexText("open_in_level_txt", "%s", LevelForEmerged.ToString());
                if(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= LevelForEmerged && ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(Id).Achieved)
                {
                    Debug.Log("Item " + Id.ToString() + " Achieved");
                    AchievedObject achieved = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                    PriceText.text = Price.Quantity.ToString() ?? "";
                    BuyButtonObject.GetComponent<ButtonState>().Enabled();

                    // An item already bought swaps the buy button for the purchased label. The
                    // level hint is hidden and the price shown, undoing what the locked path sets.
                    BuyButtonObject.SetActive(!achieved.Achieved);
                    PurchasedTextObject.SetActive(achieved.Achieved);
                    OpenInLevelText.gameObject.SetActive(false);
                    PriceText.gameObject.SetActive(true);
                }
                else
                {
                    // Locked path: the price is hidden behind the "open in level" hint and the
                    // button is disabled. The purchased label stays hidden even when the item
                    // state says it was bought.
                    Debug.Log("Item " + Id.ToString() + " Not Achieved");
                    AchievedObject achieved = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                    PriceText.text = Price.Quantity.ToString() ?? "";
                    OpenInLevelText.gameObject.SetActive(true);
                    PriceText.gameObject.SetActive(false);

                    BuyButtonObject.GetComponent<ButtonState>().Disabled();
                    PurchasedTextObject.SetActive(false);
                }
            }
            else if(Id == 0)
            {
                // Id 0 unlocks by level alone and never changes the level hint or the price
                // visibility. Below the level the button is disabled but stays visible unless the
                // item was already bought.
                if(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= LevelForEmerged)
                {
                    AchievedObject achieved = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                    PriceText.text = Price.Quantity.ToString() ?? "";
                    BuyButtonObject.GetComponent<ButtonState>().Enabled();

                    BuyButtonObject.SetActive(!achieved.Achieved);
                    PurchasedTextObject.SetActive(achieved.Achieved);
                }
                else
                {
                    AchievedObject achieved = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                    PriceText.text = Price.Quantity.ToString() ?? "";
                    BuyButtonObject.GetComponent<ButtonState>().Disabled();
                    BuyButtonObject.SetActive(!achieved.Achieved);
                    PurchasedTextObject.SetActive(achieved.Achieved);
                }
            }
            else
            {
                // Negative id: the item can be bought while fewer than 4 wild cards are collected,
                // and with 4 or more the button is disabled. The purchase state and the purchased
                // label are not used on this path.
                PriceText.text = Price.Quantity.ToString() ?? "";

                if(ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards.Count < 4)
                {
                    BuyButtonObject.GetComponent<ButtonState>().Enabled();
                    priceText.gameObject.SetActive(true);
                }
                else
                {
                    BuyButtonObject.GetComponent<ButtonState>().Disabled();
                }
            }
            
        }

        public void Buy()
        {
            // A balance equal to the price is enough. Only the currency of the price's type is
            // compared.
            if(ProfilesController.Instance.CurrentProfile.GetCurrency(Price.Type).Quantity >= Price.Quantity)
            {
                StoreController.Instance.RequstBuyItem(this);
            }
            else
            {
                StoreController.Instance.EnableNoCurrencyWindow(true);
            }
        }
    }
}
