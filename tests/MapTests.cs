/*
 * Takes a new profile from the title to the map and checks which level groups are open, what the
 * map cheats pay and open, the first-visit dialog and tutorial page, and the fill of the next
 * world's gate.
 */
using System.Linq;
using Xunit;

namespace MelsaVo.Tests
{
    public class MapTests
    {
        private static void ToMap()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 3");
        }

        /// <summary>
        /// Groups are kept eight to a world in one flat list: world 1 level 2 is index 1, and world
        /// 2 level 1 is index 8.
        /// </summary>
        private static MapLevelGroup Group(int world, int id) => MapController.Instance.MapLevelGroups[(world - 1) * 8 + id - 1];

        [Fact]
        public void TheMapShowsTheOpenLevelsAndPlaysTheChosenOne()
        {
            ToMap();
            string screen = Play.Run("show");
            Assert.Contains("World Name: \"Green Valley\"", screen);
            Assert.True(Group(1, 1).IsOpen);
            Assert.False(Group(1, 2).IsOpen);
            Assert.True(Play.IsShown("Continue"));

            // Level 2 is closed, so clicking it leaves the map scene active.
            Play.Run("click World 1/Level 2", "wait 3");
            Assert.Equal(Scenes.Map, ScenesController.GetActiveSceneName());

            Play.Run("click World 1/Level 1", "wait 3");
            Assert.Equal(1, Play.Profile.GetCurrentLevel());
            Assert.Equal(Scenes.Gameplay, ScenesController.GetActiveSceneName());
        }

        [Fact]
        public void CheatsPayCoinsAndPassTheLastLevel()
        {
            ToMap();
            Assert.Contains("Coins Text: \"5000\"", Play.Run("click Cheat Coins", "show"));
            Play.Run("click Cheat Pass Level", "wait 1");
            Assert.True(Group(1, 2).IsOpen);
            Assert.Equal(3, Play.Profile.GetLevelData(1).StarsCount);
            Assert.Contains("World Stars: \"3\"", Play.Run("show"));
        }

        [Fact]
        public void TheFirstDialogThenTheTutorialPageShowOncePerProfile()
        {
            ToMap();
            Assert.True(Play.IsShown("Dialog Background"));
            // The dialog is expected gone after three clicks on its background, with 1.2 seconds
            // waited between them.
            Play.Run("click Close Comics", "click Dialog Background", "wait 1.2", "click Dialog Background", "wait 1.2", "click Dialog Background");
            Assert.False(Play.IsShown("Dialog Background"));
            Assert.True(Play.IsShown("Tutorial Page 1"));
            Play.Run("click Next Step", "click Next Step");
            Assert.False(Play.IsShown("Tutorial Page 1"));
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Achieved);

            // Returning to the map with the same profile must show neither the dialog nor the
            // tutorial page again.
            Play.Run("click Back To Title", "wait 3", "click Play", "wait 3");
            Assert.False(Play.IsShown("Dialog Background"));
            Assert.False(Play.IsShown("Tutorial Page 1"));
        }

        [Fact]
        public void TheNextWorldsGateFillsWithTheLevelsOpened()
        {
            ToMap();
            for (int i = 0; i < 20; i++) Play.Run("click Cheat Pass Level", "wait 0.3");
            Play.Run("wait 1");
            UnityEngine.UI.Image progress = Play.Find("Open World 2/Progress").GetComponent<UnityEngine.UI.Image>();
            // Level 1 starts open and each of the 20 passes opens one more, so 21 levels are open;
            // the fill is 21 steps of 0.023, compared to three decimal places.
            Assert.Equal(0.023f * 21, progress.fillAmount, 3);
        }
    }
}
