/*
 * Drives a card's main effect: its kind, a counter shown on both faces of the card, and the
 * actions the effect performs on the board. DecreaseParameter counts the effect down and calls
 * Apply when the counter reaches zero. RequestApply locks the owner card and the effects UI, plays
 * a sound and starts the apply animation on the visible face. Destroy undoes that lock, runs the
 * stored callback once and removes this object. Apply sends each effect kind to an action on the
 * GameplayController singleton, which owns the card lists, currency and deck that those actions
 * change.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class GameplayCardEffect : MonoBehaviour
    {
        #region Fields
        
        [Header("Dynamic Values")]
        [SerializeField] CardEffects effect;
        [SerializeField] int effectParameter;

        [Space]
        [SerializeField] GameplayCard cardOwner;

        [Space]
        [SerializeField] int currentEffectParameter;
        [Header("Static Values")]
        [SerializeField] SpriteRenderer cardEffectSpriteRendererBack;
        [SerializeField] SpriteRenderer cardEffectSpriteRendererFront;

        [Space]
        [SerializeField] TMP_Text cardEffectParameterBackText;
        [SerializeField] TMP_Text cardEffectParameterFrontText;

        [Space]
        [SerializeField] List<GameObject> extraImagesObjects;

        [Space]
        [SerializeField] Animator backAnimator;
        [SerializeField] Animator frontAnimator;

        [Space]
        [HideInInspector] UnityAction afterApplyEvent;

        #endregion

        #region Properties

        public CardEffects Effect { get => effect; set => effect = value; }
        public int EffectParameter { get => effectParameter; set => effectParameter = value; }
        public GameplayCard CardOwner { get => cardOwner; set => cardOwner = value; }
        
        /// <summary>
        /// The counter is clamped at 0 and mirrored into the front and back texts on every set.
        /// Both text references must therefore be assigned before the first set, including the one
        /// in Initialize.
        /// </summary>
        public int CurrentEffectParameter 
        { 
            get => currentEffectParameter;

            set
            {
                currentEffectParameter = value;

                if(currentEffectParameter < 0)
                {
                    currentEffectParameter = 0;
                }

                CardEffectParameterBackText.text = currentEffectParameter.ToString();
                CardEffectParameterFrontText.text = currentEffectParameter.ToString();
            }
        }
        public SpriteRenderer CardEffectSpriteRendererBack { get => cardEffectSpriteRendererBack; set => cardEffectSpriteRendererBack = value; }
        public SpriteRenderer CardEffectSpriteRendererFront { get => cardEffectSpriteRendererFront; set => cardEffectSpriteRendererFront = value; }
        public TMP_Text CardEffectParameterBackText { get => cardEffectParameterBackText; set => cardEffectParameterBackText = value; }
        public TMP_Text CardEffectParameterFrontText { get => cardEffectParameterFrontText; set => cardEffectParameterFrontText = value; }
        public List<GameObject> ExtraImagesObjects { get => extraImagesObjects; set => extraImagesObjects = value; }
        public Animator BackAnimator { get => backAnimator; set => backAnimator = value; }
        public Animator FrontAnimator { get => frontAnimator; set => frontAnimator = value; }
        public UnityAction AfterApplyEvent { get => afterApplyEvent; set => afterApplyEvent = value; }
        
        #endregion

        #region PublicMethods

        public void Initialize(CardEffects effect, int effectParameter, GameplayCard cardOwner)
        {
            Effect = effect;
            EffectParameter = effectParameter;
            CardOwner = cardOwner;

            // Setting through the property also writes the starting value into both texts.
            CurrentEffectParameter = EffectParameter;
        }

        /// <summary>
        /// Builds the resource path from the enum's integer value; for example, an effect whose
        /// value is 3 loads "Card Effect 3". Both faces get the same sprite and are resized to the
        /// shared card size.
        /// </summary>
        public void LoadAppearance()
        {
            Sprite loadedSprite = Resources.Load<Sprite>("Textures/Cards/Cards Effects/Card Effect " + ((int)Effect).ToString());

            CardEffectSpriteRendererBack.sprite = loadedSprite;
            CardEffectSpriteRendererFront.sprite = loadedSprite;

            CardEffectSpriteRendererBack.size = Constants.CardSize;
            CardEffectSpriteRendererFront.size = Constants.CardSize;
        }

        /// <summary>
        /// One flag per bonus; each flag makes its bonus in EnableExtraImage apply only once.
        /// </summary>
        public bool jalet;
        public bool queen;
        public bool king;

        /// <summary>
        /// Out-of-range indexes are ignored. Index 0 adds 1 to the counter, index 3 adds 4 and
        /// index 5 adds 7, each only on its first call; any other index only toggles the image. For
        /// example, a counter of 2 becomes 3 after index 0 and 7 after index 3; a second call with
        /// index 3 leaves it at 7.
        /// </summary>
        public void EnableExtraImage(int index, bool value)
        {
            if(ExtraImagesObjects.Count > index && index >= 0)
            {
                ExtraImagesObjects[index].SetActive(value);
                if(index == 0 && !jalet)
                {
                    CurrentEffectParameter += 1;
                    jalet = true;
                }

                else if(index == 3 && !queen)
                {
                    CurrentEffectParameter += 4;
                    queen = true;
                }

                else if(index == 5 && !king)
                {
                    CurrentEffectParameter += 7;
                    king = true;
                }

            }
        }

        /// <summary>
        /// For example, a counter of 3 reaches 0 on the third call, and that call runs Apply. A
        /// counter already at 0 is clamped back to 0 by the setter, so every further call runs
        /// Apply again.
        /// </summary>
        public void DecreaseParameter()
        {
            CurrentEffectParameter--;

            if(CurrentEffectParameter == 0)
            {
                Apply();

                // This reset must follow Apply: the AddingCard and RemovingCard actions act only
                // while the counter is 0. Those two effects therefore repeat every EffectParameter
                // calls, while other effects stay at 0.
                if(Effect == CardEffects.AddingCard || Effect == CardEffects.RemovingCard)
                {
                    CurrentEffectParameter = EffectParameter;
                }
            }
        }

        /// <summary>
        /// Makes the owner unplayable, hides its selection border and shows the effects blocker.
        /// Destroy reverses all three, so it has to run after each request.
        /// </summary>
        public void RequestApply(UnityAction afterApplyEvent = null)
        {
            AfterApplyEvent = afterApplyEvent;

            CardOwner.IsPlayable = false;
            CardOwner.CardSelectionBorderObject.SetActive(false);

            GameplayController.Instance.UIEffectsBlockerObject.SetActive(true);

            // Each effect kind has its own sound; Blank plays none.
            switch (Effect)
            {
                case CardEffects.Coins:
                    AudioController.Instance.PlaySound(AudioKey.Effect1);
                    break;
                
                case CardEffects.Dublicat:
                    AudioController.Instance.PlaySound(AudioKey.Effect2);
                    break;
                
                case CardEffects.Block:
                    AudioController.Instance.PlaySound(AudioKey.Effect3);
                    break;
                                
                case CardEffects.Unblock:
                    AudioController.Instance.PlaySound(AudioKey.Effect4);
                    break;

                case CardEffects.Burn:
                    AudioController.Instance.PlaySound(AudioKey.Effect5);
                    break;

                case CardEffects.KingStamp:
                    AudioController.Instance.PlaySound(AudioKey.Effect6);
                    break;

                case CardEffects.RedStamp:
                    AudioController.Instance.PlaySound(AudioKey.Effect7);
                    break;

                case CardEffects.BlackStamp:
                    AudioController.Instance.PlaySound(AudioKey.Effect8);
                    break;

                case CardEffects.KingChain:
                    AudioController.Instance.PlaySound(AudioKey.Effect9);
                    break;

                case CardEffects.AddingCard:
                    AudioController.Instance.PlaySound(AudioKey.Effect10);
                    break;

                case CardEffects.RemovingCard:
                    AudioController.Instance.PlaySound(AudioKey.Effect11);
                    break;

                case CardEffects.RedBurning:
                    AudioController.Instance.PlaySound(AudioKey.Effect12);
                    break;

                case CardEffects.BlackBurning:
                    AudioController.Instance.PlaySound(AudioKey.Effect13);
                    break;

                case CardEffects.Blank:
                break;
            }

            // When the owner's main elements are turned exactly 180 degrees on y, the back-side
            // animator plays; otherwise the front-side animator does. The chosen animator is
            // enabled first so that Play has an effect.
            if(Mathf.Abs(CardOwner.MainElementsObject.transform.localEulerAngles.y) == 180f)
            {
                BackAnimator.enabled = true;
                BackAnimator.Play("Card Effect Apply");
            }

            else
            {
                FrontAnimator.enabled = true;
                FrontAnimator.Play("Card Effect Apply");
            }
        }

        /// <summary>
        /// Block, KingStamp, RedStamp, BlackStamp, KingChain and Blank have no case here, so Apply
        /// does nothing for them. RedBurning and BlackBurning share the same action.
        /// </summary>
        public void Apply()
        {
            switch(Effect)
            {
                case CardEffects.Coins:
                    CreateCoins();
                    break;

                case CardEffects.Dublicat:
                    CreateDublicat();
                    break;

                case CardEffects.Unblock:
                    UnlockBlockCards();
                    break;

                case CardEffects.Burn:
                    Burn();
                    break;

                case CardEffects.AddingCard:
                    AddCardToThePlayingField();
                    break;

                case CardEffects.RemovingCard:
                    RemoveCardFromDeck();
                    break;

                case CardEffects.RedBurning:
                    BurnOut();
                    break;

                case CardEffects.BlackBurning:
                    BurnOut();
                    break;
            }
        }

        #region cases

        /// <summary>
        /// Sends 20 coins from this effect's position to the first currency panel. Both points are
        /// converted into the local space of the cards parent so that the moving object's start and
        /// target are in the same space. The currency is added only in the MoveTo completion
        /// callback, once the object arrives.
        /// </summary>
        private void CreateCoins()
        {
            CurrencyMovingObject tempCurrencyMovingObject = GameplayController.Instance.GetAvailableMovingObject();
            tempCurrencyMovingObject.CurrentCurrency.Type = CurrencyTypes.Coins;
            tempCurrencyMovingObject.CurrentCurrency.Quantity = 20;
            tempCurrencyMovingObject.transform.localPosition = GameplayController.Instance.CardsParentObject.transform.InverseTransformPoint(transform.position);
            tempCurrencyMovingObject.BufferFinishPosition = GameplayController.Instance.CardsParentObject.transform.InverseTransformPoint(GameplayController.Instance.CurrencyPanels[0].transform.position);

            tempCurrencyMovingObject.Initialize(Game.Instance.GetCurrencySprite(tempCurrencyMovingObject.CurrentCurrency.Type), "Gameplay", 2, Vector3.one, Vector2.one * 70f);
            tempCurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
            tempCurrencyMovingObject.MoveTo(tempCurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () =>
            {
                GameplayController.Instance.AddCurrency(tempCurrencyMovingObject.CurrentCurrency);
            });
        }

        /// <summary>
        /// Creates a copy of the owner at the owner's local transform, with the same suit, value,
        /// flags and layer. The copy is linked on top of every card the owner lies on, in both
        /// directions. The Contains check keeps the new card's bottom list free of duplicate
        /// entries.
        /// </summary>
        private void CreateDublicat()
        {
            GameplayCard tempCard = GameplayController.Instance.CreateCard(CardOwner.transform.localPosition, CardOwner.transform.localRotation, CardOwner.Suit, CardOwner.Value, CardOwner.IsStatic, CardOwner.IsWildCard, CardOwner.IsActive, CardOwner.Layer);

            for(int i = 0; i < CardOwner.BottomLyingCards.Count; i++) 
            {
                CardOwner.BottomLyingCards[i].TopLyingCards.Add(tempCard);

                if(!tempCard.BottomLyingCards.Contains(CardOwner.BottomLyingCards[i]))
                {
                    tempCard.BottomLyingCards.Add(CardOwner.BottomLyingCards[i]);
                }
            }

            // The copy is made playable and registered in the playing-field list before it
            // animates in.
            tempCard.IsPlayable = true;
            GameplayController.Instance.CardsOnThePlayingField.Add(tempCard);
            tempCard.PlayAnimation("Enable");
        }

        private void UnlockBlockCards()
        {
            GameplayController.Instance.UnlockAllBlockedCards();
        }


        /// <summary>
        /// The coroutine is started on the controller, so it is owned by the controller and keeps
        /// running after this effect object is destroyed. Burn passes false and BurnOut passes
        /// true.
        /// </summary>
        public void Burn()
        {
            GameplayController.Instance.StartCoroutine(GameplayController.Instance.RemoveLastCardInCollection(false));
        }

        private void BurnOut()
        {
            GameplayController.Instance.StartCoroutine(GameplayController.Instance.RemoveLastCardInCollection(true));
        }
        
        /// <summary>
        /// Picks a random active playing-field card that has no effect, places a new card 25 units
        /// below it one layer higher, and links the new card on top of it. If no card qualifies,
        /// nothing happens. UnityEngine.Random.Range with integers excludes its upper bound, so the
        /// suit is cast from 0 to 2 and the value from 1 to 12.
        /// </summary>
        private void AddCardToThePlayingField()
        {
            if(CurrentEffectParameter == 0)
            {
                List<GameplayCard> tempActiveCards = new List<GameplayCard>();

                GameplayCard tempActiveCard;
                GameplayCard tempCreatedCard;

                for(int i = 0; i < GameplayController.Instance.CardsOnThePlayingField.Count; i++)
                {
                    if(GameplayController.Instance.CardsOnThePlayingField[i].IsActive && GameplayController.Instance.CardsOnThePlayingField[i].Effect == null)
                    {
                        tempActiveCards.Add(GameplayController.Instance.CardsOnThePlayingField[i]);
                    }
                }

                if(tempActiveCards.Count == 0)
                {
                    return;
                }

                tempActiveCard = tempActiveCards[UnityEngine.Random.Range(0, tempActiveCards.Count)];
                tempCreatedCard = GameplayController.Instance.CreateCard(tempActiveCard.transform.localPosition + Vector3.down * 25f, tempActiveCard.transform.localRotation, (CardSuits)Random.Range(0, 3), (CardValues)Random.Range(1, 13), tempActiveCard.IsStatic, tempActiveCard.IsWildCard, tempActiveCard.IsActive, tempActiveCard.Layer + 1);
                
                tempActiveCard.TopLyingCards.Add(tempCreatedCard);
                tempCreatedCard.IsPlayable = true;
                tempCreatedCard.PlayAnimation("Effective Emergence Active");
                GameplayController.Instance.CardsOnThePlayingField.Add(tempCreatedCard);
            }
        }

        /// <summary>
        /// Takes the last card of the deck list and removes it from both the full card list and the
        /// deck list before its disappearance animation starts. An empty deck does nothing.
        /// </summary>
        private void RemoveCardFromDeck()
        {
            if(CurrentEffectParameter == 0 && GameplayController.Instance.CardsInDeck.Count > 0)
            {
                GameplayCard tempCard = GameplayController.Instance.CardsInDeck[GameplayController.Instance.CardsInDeck.Count - 1];

                GameplayController.Instance.Cards.Remove(tempCard);
                GameplayController.Instance.CardsInDeck.Remove(tempCard);

                tempCard.PlayAnimation("Effective Disappearance Deactivate");
            }
        }
        #endregion

        /// <summary>
        /// Restores the owner's playability and hides the effects blocker. Then it runs the stored
        /// callback once and clears it, so a second call does not run it again.
        /// </summary>
        public void Destroy()
        {
            CardOwner.IsPlayable = true;
            GameplayController.Instance.UIEffectsBlockerObject.SetActive(false);

            if(AfterApplyEvent != null)
            {
                AfterApplyEvent();
                AfterApplyEvent = null;
            }

            try
            {
                // Because this call passes an argument, it binds to UnityEngine.Object.Destroy
                // rather than to this parameterless method, so it does not recurse.
                Destroy(gameObject);
            }
            catch
            {
            }
        }

        #endregion
    }
}
