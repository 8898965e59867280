/*
 * Checks that trophies reached together pop up one at a time, that the Trophies scene shows which
 * ones are unlocked, and that a trophy still queued when the player stops pops up on the next
 * start.
 */
using Xunit;

namespace MelsaVo.Tests
{
    public class TrophiesTests
    {
        [Fact]
        public void AchievedTrophiesPopUpOneAfterAnotherAndShowInTheTrophiesScene()
        {
            Play.StartWithProfile();
            Play.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
            Play.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType2, 1);
            Assert.True(Play.IsShown("Trophy Window"));
            Assert.Equal("Good Student", TrophiesWindowsController.Instance.TrophyWindow.Trophy.NameText.text);
            // The first trophy is on screen while the second waits alone in the queue.
            Assert.Equal(TrophiesTypes.TrophiesType2, Assert.Single(TrophiesWindowsController.Instance.TrophiesQueue));

            // Each pop-up stays under six seconds: after one wait the second shows, and after two
            // none does and it is marked as shown.
            Play.Run("wait 6");
            Assert.Equal("Spot The Difference", TrophiesWindowsController.Instance.TrophyWindow.Trophy.NameText.text);
            Play.Run("wait 6");
            Assert.False(Play.IsShown("Trophy Window"));
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType2).Showed);

            Play.Run("click Awards", "wait 3");
            Assert.Equal(Scenes.Trophies, ScenesController.GetActiveSceneName());
            // Trophy 1 is reached and unlocked; trophy 3 was not, so it keeps its lock.
            Assert.False(Play.IsShown("Trophy 1/Trophy/Lock"));
            Assert.True(Play.IsShown("Trophy 3/Trophy/Lock"));
            Assert.Contains("Make a combo", Play.Run("show"));
            Play.Run("click Back", "wait 3");
            Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
        }

        [Fact]
        public void OnceEveryItemIsBoughtATrophyLeftInTheQueuePopsUpAtTheNextStart()
        {
            string folder = Play.StartWithProfile();
            Play.Profile.AddCurrency(CurrencyTypes.Coins, 5000);
            for (int level = 1; level <= 8; level++) Play.Profile.SetLevelData(level, 0, true, true, false);
            for (int id = 1; id <= 4; id++) Play.Profile.SetSkillEmergedStateWitId(id, true);
            Play.Run("click Play", "wait 3", "click Map Menu/Store", "click Card Counter Item/Buy", "click Yes Buy");
            for (int id = 1; id <= 4; id++) Play.Run("click Skill " + id + " Item/Buy", "click Yes Buy");
            // Buying everything brings up its own trophy window, so trophy 1 waits in the queue
            // and is not yet shown.
            Play.Profile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType1, 1);
            Assert.False(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Showed);

            // On the restart the trophy is shown within the 10-second wait.
            Play.Start(folder);
            Play.Run("wait 10");
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Showed);
        }
    }
}
