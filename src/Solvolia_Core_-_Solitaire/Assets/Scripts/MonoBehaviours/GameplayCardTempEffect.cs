/*
 * Drives a card's temporary effect: setting its kind reloads the matching sprite on both faces.
 * Apply carries out the effect through the GameplayController singleton. Disclose enables up to
 * two random inactive cards, Coins sends 50 coins to the currency panel, AddingCard puts two
 * random cards on the deck, and Enigma performs one of these three at random. Blank has no case in
 * Apply and does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class GameplayCardTempEffect : MonoBehaviour
    {
        #region Fields
        
        [Header("Dynamic Values")]
        [SerializeField] CardTempEffects effect;

        [Space]
        [SerializeField] GameplayCard cardOwner;

        [Space]
        [Header("Static Values")]
        [SerializeField] SpriteRenderer cardEffectSpriteRendererBack;
        [SerializeField] SpriteRenderer cardEffectSpriteRendererFront;
        
        #endregion

        #region Properties

        /// <summary>
        /// Every assignment reloads the sprites, so both renderers must be assigned before
        /// Initialize or any other set.
        /// </summary>
        public CardTempEffects Effect 
        { 
            get => effect;

            set
            {
                effect = value;
                LoadAppearance();
            }
        }
        public GameplayCard CardOwner { get => cardOwner; set => cardOwner = value; }
        public SpriteRenderer CardEffectSpriteRendererBack { get => cardEffectSpriteRendererBack; set => cardEffectSpriteRendererBack = value; }
        public SpriteRenderer CardEffectSpriteRendererFront { get => cardEffectSpriteRendererFront; set => cardEffectSpriteRendererFront = value; }
        
        #endregion

        #region PublicMethods

        public void Initialize(CardTempEffects effect, GameplayCard cardOwner)
        {
            Effect = effect;
            CardOwner = cardOwner;
        }

        /// <summary>
        /// The resource path ends with the enum's integer value, in the same way as the main-effect
        /// sprites but in a separate folder.
        /// </summary>
        public void LoadAppearance()
        {
            Sprite loadedSprite = Resources.Load<Sprite>("Textures/Cards/Cards Temp Effects/Card Temp Effect " + ((int)Effect).ToString());

            CardEffectSpriteRendererBack.sprite = loadedSprite;
            CardEffectSpriteRendererFront.sprite = loadedSprite;

            CardEffectSpriteRendererBack.size = Constants.CardSize;
            CardEffectSpriteRendererFront.size = Constants.CardSize;
        }

        public void Apply()
        {
            switch (Effect)
            {
                case CardTempEffects.Disclose:
                    DiscloseCards(2);
                    break;

                case CardTempEffects.Coins:
                    CreateCoins();
                    break;

                case CardTempEffects.AddingCard:
                    CreateDeckCards(2);
                    break;

                case CardTempEffects.Enigma:
                    ApplyRandomEffect();
                    break;
            }
        }

        #region EffectsMathods
        /// <summary>
        /// Each pass moves the current first card to a random position in the list.
        /// System.Random.Next excludes its upper bound, so the card can land anywhere except after
        /// the last remaining card. Then at most cardCount cards are enabled: with one inactive
        /// card and a cardCount of 2, only that card is enabled; an empty list enables nothing.
        /// </summary>
        private void DiscloseCards(int cardCount)
        {
            System.Random rand = new System.Random();

            List<GameplayCard> tempInactiveCards = GameplayController.Instance.GetAllInactiveCardsOnThePlayingField();

            for (int i = 0; i < tempInactiveCards.Count; i++)
            {
                GameplayCard temp = tempInactiveCards[0];
                tempInactiveCards.RemoveAt(0);
                tempInactiveCards.Insert(rand.Next(tempInactiveCards.Count), temp);
            }

            if (tempInactiveCards.Count >= cardCount)
            {
                for (int i = 0; i < cardCount; i++)
                {
                    tempInactiveCards[i].Enable();
                }
            }

            else
            {
                for (int i = 0; i < tempInactiveCards.Count; i++)
                {
                    tempInactiveCards[i].Enable();
                }
            }
        }

        /// <summary>
        /// Same flow as the main-effect coin action but with 50 coins: the coins start at this
        /// object, move to the first currency panel, and are added to the player only when the move
        /// completes.
        /// </summary>
        private void CreateCoins()
        {
            CurrencyMovingObject tempCurrencyMovingObject = GameplayController.Instance.GetAvailableMovingObject();
            tempCurrencyMovingObject.CurrentCurrency.Type = CurrencyTypes.Coins;
            tempCurrencyMovingObject.CurrentCurrency.Quantity = 50;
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
        /// The deck's full extent is divided by the level's deck card count to give the offset
        /// between stacked cards. Each new card is placed and layered by the current deck count
        /// plus i, so it sits above the existing stack, turned 180 degrees on y.
        /// </summary>
        private void CreateDeckCards(int cardCount)
        {
            Vector3 tempDeckCardOffset = GameplayController.Instance.DeckSize / GameplayController.Instance.Level.CardsInDeckCount;

            for (int i = 0; i < cardCount; i++)
            {
                GameplayCard tempCard = GameplayController.Instance.CreateCard(GameplayController.Instance.DeckCardPosition + tempDeckCardOffset * (GameplayController.Instance.CardsInDeck.Count + i), Quaternion.Euler(Vector3.up * 180f), CardSuits.Clubs, CardValues.Ace, false, false, false, GameplayController.Instance.CardsInDeck.Count + i, false, true, true);
                // Suit and value are randomized after creation; with integer Range, the suit is
                // cast from 0 to 2 and the value from 1 to 12.
                tempCard.Suit = (CardSuits)Random.Range(0, 3);
                tempCard.Value = (CardValues)Random.Range(1, 13);
                tempCard.PlayAnimation("Effective Emergence Deactive");               
                GameplayController.Instance.CardsInDeck.Add(tempCard);
            }
        }

        void ApplyRandomEffect()
        {
            // Range(0, 4) yields 0 to 3. A 0 rolls again, so each of the three effects ends up
            // chosen with probability one third.
            int tempRandomEffect = Random.Range(0, 4);

            switch(tempRandomEffect)
            {
                case 0:
                    ApplyRandomEffect();
                    break;

                case 1:
                    DiscloseCards(2);
                    break;

                case 2:
                    CreateCoins();
                    break;

                case 3:
                    CreateDeckCards(2);
                    break;
            }
        }
        #endregion
        #endregion
    }
}
