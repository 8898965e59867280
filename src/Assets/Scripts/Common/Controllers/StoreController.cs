/*
 * Runs the in-game store: checks whether the current profile can afford an item, asks for
 * confirmation and then grants it. A purchase goes through RequstBuyItem, which stores the item in
 * CurrentItem, and then ConfirmBuyItem or CancelBuyItem, which both clear it and close the confirm
 * window. All profile reads and changes go through ProfilesController.Instance.CurrentProfile.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using MelsaVo;
using TMPro;

namespace MelsaVo
{
    public class StoreController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the object is kept across scene loads.
        /// </summary>
        private static StoreController instance;

        [SerializeField]
        private List<StoreItem> items;
        [Space, SerializeField]
        private StoreItem currentItem;
        [Space, Header("Scroll Rect"), SerializeField]
        private ScrollRectMover scrollRectMover;
        [Space, Header("Windows"), SerializeField]
        private GameObject storeWindowObject;
        [Space, SerializeField]
        private GameObject confirmWindowObject;
        [Space, SerializeField]
        private GameObject noCurrencyWindowObject;
        [Space, Header("Confirm Window"), SerializeField]
        private TMP_Text confirmWindowText;

        public static StoreController Instance { get => instance; set => instance = value; }
        public List<StoreItem> Items { get => items; set => items = value; }
        public StoreItem CurrentItem { get => currentItem; set => currentItem = value; }
        public ScrollRectMover ScrollRectMover { get => scrollRectMover; set => scrollRectMover = value; }
        public GameObject StoreWindowObject { get => storeWindowObject; set => storeWindowObject = value; }
        public GameObject ConfirmWindowObject { get => confirmWindowObject; set => confirmWindowObject = value; }
        public GameObject NoCurrencyWindowObject { get => noCurrencyWindowObject; set => noCurrencyWindowObject = value; }
        public TMP_Text ConfirmWindowText { get => confirmWindowText; set => confirmWindowText = value; }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        #region Buttons Functions

        /// <summary>
        /// Affordability compares the currency of the price's type with the price, e.g. 60 coins
        /// against a price of 50 opens the confirm window, while 40 opens the no-currency window.
        /// </summary>
        public void RequstBuyItem(StoreItem item)
        {
            if (ProfilesController.Instance.CurrentProfile.GetCurrency(item.Price.Type).Quantity >= item.Price.Quantity)
            {
                CurrentItem = item;
                EnableConfirmWindow(true);
            }
            else
            {
                EnableNoCurrencyWindow(true);
            }
        }

        /// <summary>
        /// SetMagazine and the trophy check run for every pending item before the branch on its Id.
        /// usePrice affects only the wild-card branch; the other branches always charge.
        /// </summary>
        public void ConfirmBuyItem(bool usePrice = true)
        {
            if (CurrentItem != null)
            {
                ProfilesController.Instance.CurrentProfile.SetMagazine(CurrentItem.Id);
                if (ProfilesController.Instance.CurrentProfile.GetMagazine() == 4)
                {
                    Debug.Log("Buy ALL");
                    ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType11, 1);
                }
                // Positive Ids mark the item owned, charge for it and refresh it; the skill with
                // the same Id gets a count of 2 only if its cooldown is 0.
                if (CurrentItem.Id > 0)
                {
                    ProfilesController.Instance.CurrentProfile.SetItemStateWithId(CurrentItem.Id, true);
                    ProfilesController.Instance.CurrentProfile.RemoveCurrency(CurrentItem.Price);
                    CurrentItem.Initialize();
                    if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(CurrentItem.Id) == 0)
                    {
                        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(CurrentItem.Id, 2);
                    }
                    CurrentItem = null;

                }
                // Card Counter
                else if (CurrentItem.Id == 0)
                {
                    ProfilesController.Instance.CurrentProfile.SetItemStateWithId(CurrentItem.Id, true);
                    ProfilesController.Instance.CurrentProfile.RemoveCurrency(CurrentItem.Price);
                    // GameplayController.Instance is null outside gameplay, so the counter appears
                    // immediately only during a level.
                    if (GameplayController.Instance != null)
                        GameplayController.Instance.CardsCounterObject.SetActive(true);
                    CurrentItem.Initialize();
                    CurrentItem = null;

                }
                // Wild Card
                else
                {
                    // Reached only for negative Ids: a playable joker card state is added to the
                    // profile's collected wild cards.
                    GameplayCardState newCardState = new GameplayCardState(Vector3.zero, Quaternion.identity, Quaternion.identity, CardSuits.Clubs, CardValues.Joker, false, true, true, 0, CardEffects.Blank, 0, CardEffects.Blank, 0, 0, CardTempEffects.Blank);
                    newCardState.IsPlayable = true;
                    ProfilesController.Instance.CurrentProfile.AddWildCardToCollectedWildCards(newCardState);
                    if (usePrice)
                    {
                        ProfilesController.Instance.CurrentProfile.RemoveCurrency(CurrentItem.Price);
                    }
                    if (GameplayController.Instance != null)
                        GameplayController.Instance.ReloadWildCard();
                    CurrentItem.Initialize();
                    CurrentItem = null;
                }
            }
            // Runs even when nothing is pending, so the confirm window always closes.
            EnableConfirmWindow(false);
        }

        public void CancelBuyItem()
        {
            CurrentItem = null;
            EnableConfirmWindow(false);
        }
        #endregion

        #region Windows

        /// <summary>
        /// Opening sets the page buttons from the scroll position and then reinitializes every item
        /// so each shows its current state.
        /// </summary>
        public void EnableStoryWindow(bool value)
        {
            StoreWindowObject.SetActive(value);
            if (value)
            {
                // At the last step only Next is disabled, at the first step only Previous is
                // disabled; in between both are enabled.
                if (ScrollRectMover.CurrentStep >= ScrollRectMover.MaxStepCount)
                {
                    ScrollRectMover.NextPage.Disabled();
                }
                else
                {
                    if (ScrollRectMover.CurrentStep <= ScrollRectMover.MinStepCount)
                    {
                        ScrollRectMover.PreviousPage.Disabled();
                    }
                    else
                    {
                        ScrollRectMover.NextPage.Enabled();
                        ScrollRectMover.PreviousPage.Enabled();
                    }
                }
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Initialize();
                }
            }
        }

        public void EnableConfirmWindow(bool value)
        {
            // The price text is set only when opening with a pending item, e.g. a price of 50
            // replaces "%s" with "50".
            if (value && CurrentItem != null)
            {
                ConfirmWindowText.text = Localizator.GetRegexText("want_to_buy_for_txt", "%s", CurrentItem.Price.Quantity.ToString());
            }
            ConfirmWindowObject.SetActive(value);
        }

        public void EnableNoCurrencyWindow(bool value)
        {
            NoCurrencyWindowObject.SetActive(value);
        }

        #endregion
    }
}
