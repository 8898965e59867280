/*
 * Plays the Gameplay scene through the Play helper and the live GameplayController. It checks
 * collecting cards onto the pile, effect counters, level completion and rewards, undo, buying
 * jokers, and how the profile opens levels at a world's end. The helpers find a card by value and
 * suit among those neither in the deck nor on the pile. They click it the way a player would, by
 * the name and index that show prints. They can also force the deck's last card to a chosen value
 * before drawing it, so the pile holds a known card. The other part of this partial class reuses
 * these helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public partial class GameplayTests
    {
        private static GameplayController Controller => GameplayController.Instance;

        /// <summary>A new profile, the level chosen as the map chooses it, and the deal.</summary>
        private static void Deal(int level)
        {
            // Each deal starts from a fresh profile, so coins and collected jokers do not carry
            // over between deals or rounds.
            Play.StartWithProfile();
            Play.Profile.SetCurrentLevel(level);
            ScenesController.LoadSceneAsync(Scenes.Gameplay);
            // The wait lets the scene load and deal its cards before the first click.
            Play.Run("wait 6");
        }

        /// <summary>
        /// Takes the first matching card that is neither in the deck nor on the pile; the suit is
        /// ignored for jokers. First throws when nothing matches, so naming a card that was already
        /// collected fails the test at once.
        /// </summary>
        private static GameplayCard Card(CardValues value, CardSuits suit = CardSuits.Hearts) =>
            Controller.Cards.First(c => c.Value == value && (value == CardValues.Joker || c.Suit == suit) && !c.IsInDeck && !Controller.CardsInCollection.Contains(c));

        /// <summary>A click on a card through the player, by its place in the list that `show` prints ("Card(Clone)#N").</summary>
        private static void Click(GameplayCard card)
        {
            // Counts the active siblings with the same object name that come before this card,
            // then adds one. With three active Card(Clone) objects and this card the second,
            // number is 2, and the command is click Cards/Card(Clone)#2.
            int number = card.transform.parent.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.name == card.name).TakeWhile(t => t != card.transform).Count() + 1;
            // The 1 s wait after each click lets the move settle before the caller checks the
            // result.
            Play.Run("click Cards/" + card.name + "#" + number, "wait 1");
        }

        private static void Click(params (CardValues value, CardSuits suit)[] cards)
        {
            // Each card is looked up just before its click, so a card uncovered by an earlier
            // click in the list can be named.
            foreach (var (value, suit) in cards) Click(Card(value, suit));
        }

        /// <summary>The deck's last card takes that value, as a tutorial sets it, and is drawn onto the pile.</summary>
        private static void Draw(CardValues value)
        {
            // The value goes to the call command as its enum integer.
            Play.Run("call GameplayController.SetCardValueForLastCardInDeck " + (int)value);
            // Clicking the deck's last card is what draws it onto the pile.
            Click(Controller.CardsInDeck.Last());
        }

        /// <summary>
        /// The top of the pile is the last card in the collection.
        /// </summary>
        private static CardValues Pile => Controller.CardsInCollection.Last().Value;

        /// <summary>
        /// The suit only fills the tuple: Card ignores it for jokers.
        /// </summary>
        private static readonly (CardValues, CardSuits) Joker = (CardValues.Joker, CardSuits.Hearts);

        /// <summary>Level 1 played in order once the joker is on the pile: each card one above or below the last, Ace and King meeting.</summary>
        private static readonly (CardValues, CardSuits)[] LevelOneRun =
        {
            (CardValues.Queen, CardSuits.Hearts), (CardValues.King, CardSuits.Diamonds), (CardValues.Ace, CardSuits.Spades),
            (CardValues.King, CardSuits.Clubs), (CardValues.Ace, CardSuits.Clubs), (CardValues.Two, CardSuits.Diamonds),
        };

        [Fact]
        public void PlaysLevelOneFromTheMapToItsFinishWindow()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 3", "click World 1/Level 1", "wait 6");
            // Level 1 deals 4 cards into the deck, 7 onto the field and 1 onto the pile.
            Assert.Equal((4, 7, 1), (Controller.CardsInDeck.Count, Controller.CardsOnThePlayingField.Count, Controller.CardsInCollection.Count));

            // The joker takes two clicks. After the first, the profile holds one collected wild
            // card; the second puts the joker on the pile, and the run goes on from there.
            Click(Joker);
            Assert.Single(Play.Profile.ProfileData.CollectedWildCards);
            Click(Joker);
            Click(LevelOneRun.Take(5).ToArray());
            // The joker and five run cards make a combo of 6, and 1 + (6 - 3) / 10 gives 1.3.
            Assert.Contains("Combo Multiplier: \"1.3\"", Play.Run("show"));
            // Skill 1 is used before the last card; afterwards the profile reports a cooldown of 2
            // for it.
            Play.Run("click Skill 1", "wait 1");
            Click(LevelOneRun.Last());
            Play.Run("wait 6");

            // All seven field cards are collected (the joker and the six of the run), and three
            // stars show.
            Assert.True(Play.IsShown("Finish Window/Stars/Star 3"));
            Assert.Contains("Earned Text: \"105\"", Play.Run("show"));
            Assert.Equal(105, Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);
            Assert.Equal((3, true), (Play.Profile.GetLevelData(1).StarsCount, Play.Profile.GetLevelData(2).IsAvailable));
            Assert.Equal(1, Play.Profile.GetTrophy(TrophiesTypes.TrophiesType7).CurrentQuantity);
            Assert.Equal(2, Play.Profile.GetCurrentSkillCooldonwTimeWithId(1));

            // Next Level goes straight into level 2 without the map.
            Play.Run("click Next Level", "wait 6");
            Assert.Contains("Level Text: \"Level 2\"", Play.Run("show"));
        }

        [Fact]
        public void ACardOneAboveOrBelowThePileIsCollected_AceAndKingMeet_AnythingGoesOnAJoker_ACoveredCardWaits()
        {
            Deal(1);
            GameplayCard queen = Card(CardValues.Queen), covered = Card(CardValues.King, CardSuits.Clubs), ace = Card(CardValues.Ace, CardSuits.Spades);
            // The covered King of Clubs lies under the Queen and the Ace of Spades. OrderBy on a
            // bool puts false first, so the Queen comes before the Ace.
            Assert.Equal(new[] { queen, ace }, covered.TopLyingCards.OrderBy(c => c.Value == CardValues.Ace));
            // Each row sets the pile value directly and asks CanBeCollected. On a Jack or a King
            // the Queen goes, on a Ten it does not. The Ace goes on a King or a Two, since Ace and
            // King meet, but not on a Queen. A joker goes on a Five, and anything goes on a Joker
            // pile.
            foreach (var (pile, card, collected) in new[] { (CardValues.Jack, queen, true), (CardValues.King, queen, true), (CardValues.Ten, queen, false),
                (CardValues.King, ace, true), (CardValues.Two, ace, true), (CardValues.Queen, ace, false), (CardValues.Five, Card(CardValues.Joker), true), (CardValues.Joker, queen, true) })
            {
                Controller.CurrentCardValue = pile;
                Assert.Equal(collected, Controller.CanBeCollected(card));
            }

            Draw(CardValues.Jack);
            Click(queen);
            // The Queen on the drawn Jack starts the combo at 1 and adds 5 coins to the level's
            // first currency.
            Assert.Equal((CardValues.Queen, 1, 5), (Pile, Controller.ComboCollected, Controller.Currencies[0].Quantity));
            Click(covered);
            Assert.False(covered.IsActive);
            // The Ace of Clubs is not next to a Queen. The pile stays unchanged and show marks the
            // card as the last mistake.
            Click(Card(CardValues.Ace, CardSuits.Clubs));
            Assert.Equal(CardValues.Queen, Pile);
            Assert.Contains(", last Mistake", Play.Run("show"));
            Click((CardValues.King, CardSuits.Diamonds), (CardValues.Ace, CardSuits.Spades));
            Assert.True(covered.IsActive);
            Click(covered);
            // Combo 4 counts the Queen, King of Diamonds, Ace of Spades and King of Clubs: the
            // mistake did not reset it.
            Assert.Equal((CardValues.King, 4), (Pile, Controller.ComboCollected));
        }

        [Fact]
        public void TheLevelsTutorialStepWaitsForTheGameplayEventItsParametersName()
        {
            Deal(1);
            Assert.True(Play.IsShown("Tutorial Step 2"));
            Draw(CardValues.Jack);
            // Drawing a card is the event that step 2 waits for; step 3 replaces it.
            Assert.True(Play.IsShown("Tutorial Step 3"));
            Assert.False(Play.IsShown("Tutorial Step 2"));
        }

        [Fact]
        public void EffectCountersCountDownAndTheEffectsGoWhenTheyAreDone()
        {
            Deal(2);
            GameplayCard stamped = Card(CardValues.King, CardSuits.Spades), blocked = Card(CardValues.Queen, CardSuits.Clubs);
            // The stamped King starts with a counter of 2, and both cards start closed.
            Assert.Equal((2, false, false), (stamped.Effect.CurrentEffectParameter, stamped.IsActive, blocked.IsActive));

            Draw(CardValues.Four);
            Click(Card(CardValues.Three));
            Assert.Equal(1, stamped.Effect.CurrentEffectParameter);
            Draw(CardValues.Six);
            Click(Card(CardValues.Five, CardSuits.Spades));
            // The Five of Spades, a black card, leaves the red stamp's counter at 1.
            Assert.Equal(1, stamped.Effect.CurrentEffectParameter);
            Draw(CardValues.Eight);
            Click(Card(CardValues.Nine));
            // The Nine of Hearts brings the counter to zero, so the effect is removed and the card
            // opens.
            Assert.Equal((null, true), (stamped.Effect, stamped.IsActive));
            // Once no card carries the effect, the controller drops its RedStamp entry.
            Assert.False(Controller.Effects.ContainsKey(CardEffects.RedStamp));

            Draw(CardValues.Ten);
            Click(Card(CardValues.Jack));
            // Collecting the Jack opens the blocked Queen of Clubs and removes its effect, and the
            // Block entry is dropped.
            Assert.Equal((null, true, CardValues.Jack), (blocked.Effect, blocked.IsActive, Pile));
            Assert.False(Controller.Effects.ContainsKey(CardEffects.Block));
        }

        [Fact]
        public void WithNoMoveLeftTheLevelCompletesWithStarsByTheCardsLeft_CoinsGetTheComboMultiplier()
        {
            // Coins: the joker and the cards played, 5 each, times 1 + (the longest combo - 3) / 10; none when no star is won.
            foreach (var (played, stars, coins) in new[] { (5, 2, 39), (4, 1, 30), (0, 0, 0) })
            {
                // Each round deals level 1 anew; playing 5, 4 or 0 run cards leaves 1, 2 or 7
                // field cards, which give 2, 1 or 0 stars.
                Deal(1);
                Click(Joker);
                if (played > 0) Click(Joker);
                Click(LevelOneRun.Take(played).ToArray());
                while (Controller.CardsInDeck.Count > 0) Draw(CardValues.Five);
                // Drawing Fives empties the deck while no field card can follow, and the Complete
                // Level button appears.
                Assert.True(Play.IsShown("Complete Level"));
                Play.Run("click Complete Level", "wait 3");

                Assert.Equal(stars, Controller.StarsObjects.Count(s => s.activeInHierarchy));
                Assert.Equal(stars, Play.Profile.GetLevelData(1).StarsCount);
                Assert.Equal(stars == 0, Play.IsShown("Finish Window/Not Passed"));
                // With five played, the joker and five cards give 30 coins and combo 6 gives 1.3,
                // so 39. With four played, 25 times 1.2 gives 30. With no star, no coins.
                Assert.Equal(coins, Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);
            }
            Play.Run("click Finish Window/Restart", "wait 3");
            // Restart replays level 1 with its full field of 7.
            Assert.Equal((1, 7), (Controller.CurrentLevel, Controller.CardsOnThePlayingField.Count));
            Play.Run("click Pause", "click Pause Window/To Map", "wait 4");
            Assert.Equal(Scenes.Map, ScenesController.GetActiveSceneName());
        }

        [Fact]
        public void UndoPutsEverythingBackAsItWas_AndAnotherUndoCanBeBought()
        {
            Deal(1);
            // 40 coins: 30 pay for the extra undo and 10 remain.
            Play.Profile.AddCurrency(CurrencyTypes.Coins, 40);
            Click(Joker);
            Click(Joker);
            Click(Card(CardValues.Queen));
            Assert.Equal((CardValues.Queen, 2, 10), (Pile, Controller.ComboCollected, Controller.Currencies[0].Quantity));

            Play.Run("click Undo", "wait 1");
            // Undo takes the Queen back off the pile. The pile shows the joker again, combo is 1,
            // coins are 5, and the field is one short of 7 because the joker is still off it.
            Assert.Equal((CardValues.Joker, 1, 5, 7 - 1), (Pile, Controller.ComboCollected, Controller.Currencies[0].Quantity, Controller.CardsOnThePlayingField.Count));
            Assert.True(Card(CardValues.Queen).IsActive);
            // Only one undo is free; after it the button is disabled until another is bought.
            Assert.Contains("Undo: button, disabled", Play.Run("show"));

            Play.Run("click Buy Undo");
            Assert.Contains("Question: \"Do you want to buy it for 30 coins?\"", Play.Run("show"));
            Play.Run("click Yes Receive Undo", "wait 1");
            Assert.Equal(10, Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);
            // The bought undo acts at once, taking the joker off the pile back into the wild deck.
            Assert.Single(Controller.CardsInWildDeck);
            Assert.Single(Play.Profile.ProfileData.CollectedWildCards);
            Assert.NotEqual(CardValues.Joker, Pile);
        }

        [Fact]
        public void AJokerIsBoughtForItsPriceWhenTheProfileHoldsEnough()
        {
            Deal(1);
            // With no coins, Yes gives no joker and still closes the window.
            Play.Run("click Buy Joker", "click Yes Receive Joker");
            Assert.Empty(Controller.CardsInWildDeck);
            Assert.False(Play.IsShown("Receive Joker Window"));

            Play.Profile.AddCurrency(CurrencyTypes.Coins, 60);
            Play.Run("click Buy Joker", "click No Receive Joker");
            Assert.Equal(60, Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);
            Play.Run("click Buy Joker", "click Yes Receive Joker");
            // Yes with 60 coins costs 50 and adds one collected wild card.
            Assert.Equal((10, 1), (Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity, Play.Profile.ProfileData.CollectedWildCards.Count));
            Assert.Single(Controller.CardsInWildDeck);
        }

        [Fact]
        public void AtAWorldsEndALevelCompletedOpensTheNextWorldsFirst_OnceEveryLevelOfTheWorldIsCompleted()
        {
            Play.StartWithProfile();
            Profile profile = Play.Profile;
            // Levels 1 to 40 get three stars and true flags, except level 20, which gets no stars
            // and false for the last flag.
            for (int level = 1; level <= 40; level++) profile.SetLevelData(level, level == 20 ? 0 : 3, true, true, level != 20);
            profile.SetCurrentLevel(40);
            profile.IncreaseLevel();
            // With level 20 unfinished, increasing from 40 opens level 41 but leaves it
            // unavailable, and the current level stays at 40.
            Assert.Equal((40, true, false), (profile.GetCurrentLevel(), profile.GetLevelData(41).IsOpen, profile.GetLevelData(41).IsAvailable));

            profile.SetLevelData(20, 3, true, true, true);
            profile.IncreaseLevel();
            // With every level of the world done, the current level moves to 41 and it becomes
            // available, while 42 stays closed.
            Assert.Equal((41, true, true, false), (profile.GetCurrentLevel(), profile.GetLevelData(41).IsOpen, profile.GetLevelData(41).IsAvailable, profile.GetLevelData(42).IsOpen));
        }
    }
}
