/*
 * Gets past the map's comics and dialog to the tutorial page, then checks the step order, the hint
 * arrow after a time with no input, and the Skip button.
 */
using Xunit;

namespace MelsaVo.Tests
{
    public class TutorialTests
    {
        private static void ToMapTutorial()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 4", "click Close Comics", "click Skip Dialog");
        }

        [Fact]
        public void TheMapPageStepsAdvanceAndAHintShowsAfterTheNoActionTime()
        {
            ToMapTutorial();
            Assert.True(Play.IsShown("Tutorial Step 1"));
            Assert.False(Play.IsShown("Tutorial Step 1/Hint Arrow"));
            // 10.5 seconds without input bring up the hint arrow on the current step.
            Play.Run("wait 10.5");
            Assert.True(Play.IsShown("Tutorial Step 1/Hint Arrow"));
            Play.Run("click Next Step");
            Assert.True(Play.IsShown("Tutorial Step 2"));
            Assert.False(Play.IsShown("Tutorial Step 1"));
        }

        [Fact]
        public void SkipClosesThePageWithItsEvent()
        {
            ToMapTutorial();
            Play.Run("click Skip Tutorial");
            Assert.False(Play.IsShown("Tutorial Page 1"));
            Assert.False(TutorialController.Instance.TutorialIsActive());
            // Skipping achieves the same trophy as finishing the page.
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType1).Achieved);
        }
    }
}
