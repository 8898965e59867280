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
            Assert.Equal(TrophiesTypes.TrophiesType2, Assert.Single(TrophiesWindowsController.Instance.TrophiesQueue));

            Play.Run("wait 6");
            Assert.Equal("Spot The Difference", TrophiesWindowsController.Instance.TrophyWindow.Trophy.NameText.text);
            Play.Run("wait 6");
            Assert.False(Play.IsShown("Trophy Window"));
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType2).Showed);

            Play.Run("click Awards", "wait 3");
            Assert.Equal(Scenes.Trophies, ScenesController.GetActiveSceneName());
            Assert.False(Play.IsShown("Trophy 1/Trophy/Lock"));
            Assert.True(Play.IsShown("Trophy 3/Trophy/Lock"));
            Assert.Contains("Make a combo", Play.Run("show"));
            Play.Run("click Back", "wait 3");
            Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
        }
    }
}
