/*
 * Walks a fresh profile from the title's Play button into the first comic and pages through its
 * frames. It then passes levels with the cheat button to reach the next comics, and checks after
 * each one that the profile records it as shown.
 */
using Xunit;

namespace MelsaVo.Tests
{
    public class ComicsTests
    {
        [Fact]
        public void TheComicOfTheReachedLevelOpensOnceAndItsFramesAdvance()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 3");
            Assert.True(Play.IsShown("Comics 1(Clone)"));
            Assert.Contains("Once upon a time", Play.Run("show"));
            Play.Run("click Next Frame");
            Assert.True(Play.IsShown("Comics 1(Clone)/Frame 2"));
            Assert.Contains("cards come alive", Play.Run("show"));
            Play.Run("click Next Frame", "wait 0.1");
            Assert.False(Play.IsShown("Comics 1(Clone)"));
            Assert.True(Play.Profile.GetComicsShowedStateWithId(1).Achieved);

            // Passing level 1 brings level 2's comic over the map. Closing it and waiting three
            // seconds returns to the Map scene.
            Play.Run("click Cheat Pass Level", "wait 1");
            Assert.True(Play.IsShown("Comics 2(Clone)"));
            Play.Run("click Close Comics", "wait 3");
            Assert.Equal(Scenes.Map, ScenesController.GetActiveSceneName());
            Assert.False(Play.IsShown("Comics 2(Clone)"));
            Assert.True(Play.Profile.GetComicsShowedStateWithId(2).Achieved);

            // The last comic waits for the completion of world 1's last level before the next world's (39).
            for (int level = 2; level <= 39; level++) Play.Profile.SetLevelData(level, level < 39 ? 3 : 0, true, true, level < 39);
            // The loop gives levels 2 to 38 three stars and true for the last flag, and leaves 39
            // with no stars and false. The cheat then passes 39, and world 1's closing text
            // appears.
            Assert.Contains("Comics Text: \"The Green Valley was saved.\"", Play.Run("click Cheat Pass Level", "wait 1", "show"));
        }
    }
}
