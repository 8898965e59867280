/*
 * Deals every level the game counts, then plays chosen levels whose layouts carry particular card
 * effects and temp effects. The effects covered are duplicate, burn, stamps, adding and removing
 * cards, chains and coloured burning. Each test checks the effect's counter, its removal, and what
 * it does to the field, the deck and the pile. Some tests call card and controller methods
 * directly (MoveForTimeTest, CreateTempEffect, CreateCard, SetActive, Apply) to set up a case
 * without playing up to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    /// <summary>The levels' data, and the card effects and temp effects that they bring into play.</summary>
    public partial class GameplayTests
    {
        /// <summary>
        /// A card counts as face up when its main elements have a Y rotation of exactly 0.
        /// </summary>
        private static bool ShowsItsFace(GameplayCard card) => card.MainElementsObject.transform.localEulerAngles.y == 0f;

        /// <summary>The card one above this one, drawn onto the pile (a King's is the Ace).</summary>
        private static void DrawFor(GameplayCard card) => Draw(card.Value == CardValues.King ? CardValues.Ace : card.Value + 1);

        [Fact]
        public void EveryLevelTheGameCountsIsReadAndDealt()
        {
            Play.StartWithProfile();
            // Every level from 1 to the game's maximum is loaded on the same profile, one after
            // another.
            for (int level = 1; level <= Game.Instance.MaximumLevel; level++)
            {
                Play.Profile.SetCurrentLevel(level);
                ScenesController.LoadSceneAsync(Scenes.Gameplay);
                Play.Run("wait 4");

                Assert.Equal(level, Controller.CurrentLevel);
                // The field matches the level's card states, and the deck holds one fewer than its
                // count because one card starts on the pile.
                Assert.Equal((Controller.Level.CardsStates.Count, Controller.Level.CardsInDeckCount - 1, 1),
                    (Controller.CardsOnThePlayingField.Count, Controller.CardsInDeck.Count, Controller.CardsInCollection.Count));
                // Every deal must have both open and covered cards.
                Assert.Contains(Controller.CardsOnThePlayingField, c => c.IsActive);
                Assert.Contains(Controller.CardsOnThePlayingField, c => !c.IsActive);
            }
        }

        [Fact]
        public void ADublicatLeavesItsCopy_ABurnBurnsThePilesTopCard()
        {
            Deal(3);
            GameplayCard dublicat = Card(CardValues.Five), covered = Card(CardValues.Seven, CardSuits.Spades);
            Draw(CardValues.Four);
            // Collecting the Five on a Four leaves a copy of it that is open, carries no effect
            // and lies over the Seven of Spades.
            Click(dublicat);
            GameplayCard copy = Card(CardValues.Five);
            Assert.Equal((CardValues.Five, null, true), (Pile, copy.Effect, copy.IsActive));
            Assert.Contains(copy, covered.TopLyingCards);
            Assert.Equal(6, Controller.CardsOnThePlayingField.Count);

            Click(Card(CardValues.Six, CardSuits.Diamonds));
            GameplayCard burn = Card(CardValues.Nine, CardSuits.Clubs);
            Draw(CardValues.Ten);
            int piled = Controller.CardsInCollection.Count;
            // The burning Nine on a Ten burns the top of the pile. The collection shrinks by one,
            // the Six below becomes the top, and the Nine stays on the field with its effect gone.
            Click(burn);
            Assert.Equal((piled - 1, CardValues.Six, null), (Controller.CardsInCollection.Count, Pile, burn.Effect));
            Assert.Contains(burn, Controller.CardsOnThePlayingField);
        }

        [Fact]
        public void AKingStampOpensOnAJackQueenAndKing_ABlackStampCountsBlackCardsOnly()
        {
            Deal(4);
            GameplayCard kingStamped = Card(CardValues.Ace), blackStamped = Card(CardValues.Two, CardSuits.Diamonds);
            // Both cards start closed, and the black stamp's counter starts at 2.
            Assert.Equal((false, false, 2), (kingStamped.IsActive, blackStamped.IsActive, blackStamped.Effect.CurrentEffectParameter));

            Draw(CardValues.Six);
            Click((CardValues.Seven, CardSuits.Hearts));
            // The Seven of Hearts is red, so the black counter does not move.
            Assert.Equal(2, blackStamped.Effect.CurrentEffectParameter);
            Draw(CardValues.Nine);
            Click((CardValues.Ten, CardSuits.Clubs));
            Assert.Equal(1, blackStamped.Effect.CurrentEffectParameter);
            Click((CardValues.Jack, CardSuits.Spades));
            Assert.Equal((null, true), (blackStamped.Effect, blackStamped.IsActive));

            Click((CardValues.Queen, CardSuits.Hearts));
            // The Queen alone does not open the king stamp; the King that follows does.
            Assert.NotNull(kingStamped.Effect);
            Click((CardValues.King, CardSuits.Clubs));
            Assert.Equal((null, true), (kingStamped.Effect, kingStamped.IsActive));
            Click(kingStamped);
            Click(blackStamped);
            // Combo 6 counts the Ten, Jack, Queen, King, Ace and Two, because drawing the Nine
            // started a new combo after the Seven.
            Assert.Equal((CardValues.Two, 6), (Pile, Controller.ComboCollected));
        }

        [Fact]
        public void EveryThirdCardCollectedAddsACardToTheFieldAndTakesOneFromTheDeck_AKingChainOpensWhenTheComboReachesItsCount()
        {
            Deal(5);
            GameplayCard chained = Card(CardValues.King), adding = Card(CardValues.Two, CardSuits.Spades), removing = Card(CardValues.Queen, CardSuits.Clubs);
            Draw(CardValues.Two);
            int deck = Controller.CardsInDeck.Count;
            Click((CardValues.Three, CardSuits.Diamonds), (CardValues.Four, CardSuits.Clubs));
            // Two cards collected put both counters at 1, with the deck unchanged.
            Assert.Equal((1, 1, deck, 8), (adding.Effect.CurrentEffectParameter, removing.Effect.CurrentEffectParameter, Controller.CardsInDeck.Count, Controller.CardsOnThePlayingField.Count));

            Assert.NotNull(chained.Effect);

            Click((CardValues.Five, CardSuits.Hearts));
            // At the third card the removing effect takes one card from the deck, and both
            // counters start again at 3.
            Assert.Equal((3, 3, deck - 1, 8), (adding.Effect.CurrentEffectParameter, removing.Effect.CurrentEffectParameter, Controller.CardsInDeck.Count, Controller.CardsOnThePlayingField.Count));
            // The King chain opens when the combo reaches 3.
            Assert.Equal((null, true, 3), (chained.Effect, chained.IsActive, Controller.ComboCollected));
        }

        [Fact]
        public void ABurningCardBurnsAPileOfItsColour_OnAnotherColourItIsAMistake()
        {
            Deal(6);
            GameplayCard red = Card(CardValues.Seven), black = Card(CardValues.Nine, CardSuits.Clubs);
            Draw(CardValues.Five);
            Click((CardValues.Six, CardSuits.Diamonds));
            Click(red);
            // The red burning Seven on the red Six burns the Six, so the pile goes back to Five
            // and the Seven's effect is gone.
            Assert.Equal((CardValues.Five, null, true), (Pile, red.Effect, red.IsActive));

            Draw(CardValues.Six);
            Click((CardValues.Seven, CardSuits.Clubs), (CardValues.Eight, CardSuits.Hearts));
            Click(black);
            // The black Nine on a red Eight is a mistake: the pile stays at Eight and the effect
            // stays on the card.
            Assert.Equal((CardValues.Eight, CardEffects.BlackBurning), (Pile, black.Effect.Effect));

            Draw(CardValues.Nine);
            Click((CardValues.Eight, CardSuits.Spades));
            Click(black);
            // On the black Eight of Spades it burns that card, leaving the drawn Nine on top.
            Assert.Equal((CardValues.Nine, null), (Pile, black.Effect));
            Assert.Contains(black, Controller.CardsOnThePlayingField);
        }

        [Fact]
        public void ATempEffectComesOnAnOpenCardAndActsWhenTheCardIsCollected()
        {
            foreach (var (level, effect) in new[] { (2, CardTempEffects.Coins), (7, CardTempEffects.Disclose), (8, CardTempEffects.AddingCard) })
            {
                Deal(level);
                // The 30 s wait lets a temp effect appear on an open card.
                Play.Run("wait 30");
                GameplayCard card = Controller.CardsOnThePlayingField.First(c => c.TempEffect != null);
                Assert.Equal(effect, card.TempEffect.Effect);
                int faces = Controller.CardsOnThePlayingField.Count(c => !c.IsActive && ShowsItsFace(c));
                // Drawing the value one above the card makes it collectable.
                DrawFor(card);
                int deck = Controller.CardsInDeck.Count, coins = Controller.Currencies[0].Quantity;
                Click(card);
                Play.Run("wait 1");

                Assert.Equal(card.Value, Pile);
                if (effect == CardTempEffects.Coins)
                {
                    // Coins rise by 5 for the card plus 50 from the temp effect.
                    Assert.Equal(coins + 5 + 50, Controller.Currencies[0].Quantity);
                }
                else if (effect == CardTempEffects.Disclose)
                {
                    // Disclose turns two more covered cards face up.
                    Assert.Equal(faces + 2, Controller.CardsOnThePlayingField.Count(c => !c.IsActive && ShowsItsFace(c)));
                }
                else
                {
                    // AddingCard puts two cards into the deck.
                    Assert.Equal(deck + 2, Controller.CardsInDeck.Count);
                }
            }
        }

        [Fact]
        public void ACardMovesWhereItsLastMoveSendsIt_ARemovedTempEffectTakesItsTimerAlong()
        {
            Deal(2);
            GameplayCard card = Controller.GetAllActiveCardsOnThePlayingField().First(c => c.TempEffect == null);
            Vector3 first = card.transform.localPosition + Vector3.up * 100f, last = card.transform.localPosition + Vector3.left * 100f;
            card.MoveForTimeTest(first, 0.5f);
            // The second move starts before the first ends and wins; after a second, the card has
            // stopped within 1 unit of the left target.
            card.MoveForTimeTest(last, 0.5f);
            Play.Run("wait 1");
            Assert.False(card.IsMove);
            Assert.True(Vector3.Distance(last, card.transform.localPosition) < 1f);

            card.CreateTempEffect(CardTempEffects.Coins);
            // The new temp effect must outlast another 20 s, so the removed effect's timer did not
            // remove it.
            Play.Run("wait 20");
            card.RemoveTempEffect();
            card.CreateTempEffect(CardTempEffects.Coins);
            GameplayCardTempEffect second = card.TempEffect;
            Play.Run("wait 20");
            Assert.NotNull(second);
            Assert.Same(second, card.TempEffect);
        }

        [Fact]
        public void ACardKeepsItsEffectBesideAnExtraEffect_ACardWithNoEffectIsOpenWhenNothingLiesOnIt()
        {
            Deal(5);
            GameplayCard card = Controller.CreateCard(Vector3.zero, Quaternion.identity, CardSuits.Hearts, CardValues.Five, true, false, true, 1, effect: CardEffects.Coins, extraEffect: CardEffects.Block);
            // The card keeps its Coins effect alongside the Block extra effect.
            Assert.Equal((CardEffects.Coins, CardEffects.Block), (card.Effect.Effect, card.ExtraEffect.Effect));

            GameplayCard plain = Controller.CardsOnThePlayingField.First(c => c.Effect == null && c.TopLyingCards.Count == 0);
            // SetActive(false) on a card with no effect and nothing on top leaves it open.
            plain.SetActive(false);
            Assert.True(plain.IsActive);
        }

        [Fact]
        public void AnAddingCardWithNoOpenCardFreeOfEffectsAddsNone_AShuffleOfJokersAloneEnds()
        {
            Deal(5);
            // Closing every effect-free field card leaves the adding effect no card it can add
            // from.
            foreach (GameplayCard card in Controller.CardsOnThePlayingField.Where(c => c.Effect == null)) card.SetActive(false, true);
            int field = Controller.CardsOnThePlayingField.Count;
            GameplayCardEffect adding = Controller.Effects[CardEffects.AddingCard][0];
            adding.CurrentEffectParameter = 0;
            adding.Apply();
            // Apply with its counter at 0 changes nothing on the field when no candidate exists.
            Assert.Equal(field, Controller.CardsOnThePlayingField.Count);

            Deal(1);
            Draw(CardValues.Jack);
            // After the Jack is drawn, the run from the Queen clears every field card but the
            // joker.
            Click(LevelOneRun);
            while (Controller.CardsInDeck.Count > 0) Draw(CardValues.Five);
            Assert.True(Controller.CardsOnThePlayingField.All(c => c.IsWildCard));
            Play.Run("call GameplayController.ShuffleAllCards", "wait 1");
            // Shuffling a field of jokers alone must still finish and release the UI blocker.
            Assert.False(Controller.UIBlockerObject.activeInHierarchy);
        }
    }
}
