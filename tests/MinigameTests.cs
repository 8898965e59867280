/*
 * Plays minigame 2 from the extras menu through to its end: a found difference, a hint, the payout
 * and trophy, and the return to the minigames window.
 */
using MelsaVo.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MelsaVo.Tests
{
    public class MinigameTests
    {
        [Fact]
        public void FindingTheDifferencesPaysTheCoinsMarksTheMinigameAndGoesBackToExtras()
        {
            Play.StartWithProfile();
            int coins = Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity;
            Play.Run("click Extras", "click Minigames", "click Minigame 2", "wait 3");
            Assert.Equal(Scenes.Minigame, ScenesController.GetActiveSceneName());
            // Differences is indexed from zero, so [1][2] is the third difference of minigame 2.
            Assert.Equal((Vector3)MinigameScene.Differences[1][2], Play.Find("Right Picture/Difference 3").transform.localPosition);

            string screen = Play.Run("click Left Picture/Difference 1", "wait 1", "click Right Picture/Difference 1", "wait 1", "show");
            Assert.Contains("Found Counter: \"1/5\"", screen);
            Assert.Contains("Coins: \"10\"", screen);
            Assert.Equal(1f, Play.Find("Right Picture/Label 1").GetComponent<Image>().fillAmount);

            // While a hint runs, the button is disabled and its text shows a number; six seconds
            // later it reads Hint again, and the stars mark the second difference, the next one
            // not yet found.
            screen = Play.Run("click Hint", "wait 1.5", "show");
            Assert.Contains("Hint: button, disabled", screen);
            Assert.Contains("Hint Text: \"5\"", screen);
            Assert.Equal((Vector3)MinigameScene.Differences[1][1], Play.Find("Left Picture/Stars Explosion").transform.localPosition);
            Assert.Contains("Hint Text: \"Hint\"", Play.Run("wait 6", "show"));

            for (int i = 2; i <= MinigameScene.DifferenceCount; i++) Play.Run("click Left Picture/Difference " + i, "wait 1");
            Assert.True(Play.IsShown("Fanfare"));
            // Each difference pays 10 coins, as the counter shows after the first one, so all five
            // add 50.
            Assert.Equal(coins + 50, Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity);
            Assert.True(Play.Profile.GetComliteStatusMiniGameWithIndex(2));
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType2).Achieved);

            Play.Run("wait 5");
            Assert.True(Play.IsShown("Minigames Window/Minigame 2"));
            Play.Run("click Minigame 2", "wait 3");
            // A completed minigame is played again without the coins panel.
            Assert.False(Play.IsShown("Coins Panel"));
        }
    }
}
