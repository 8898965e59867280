/*
 * Enters the first level through its comic and checks the opening dialog. It is recorded as shown
 * and each step sets the character's expression. A click or about 6.5 s moves it forward, Back
 * moves it back, and Skip ends it so the tutorial follows.
 */
using Xunit;

namespace MelsaVo.Tests
{
    public class DialogsTests
    {
        private static string DialogText => DialogsController.Instance.DialogText.text;

        [Fact]
        public void TheLevelsDialogPlaysOnceStepsAdvanceByClickOrTimeAndGoBack()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 4", "click Close Comics");
            Assert.Contains("I am Melsa", DialogText);
            Assert.True(Play.Profile.GetDialogsShowedStateWithId(1).Achieved);
            Assert.True(Play.IsShown("Dialog Background/Character 1/Normal"));

            Play.Run("click Dialog Background");
            Assert.Contains("Collect the cards", DialogText);
            Assert.True(Play.IsShown("Dialog Background/Character 1/Happy"));
            Play.Run("click Back Dialog");
            Assert.Contains("I am Melsa", DialogText);
            // With no click, the step advances on its own within 6.5 s.
            Play.Run("wait 6.5");
            Assert.Contains("Collect the cards", DialogText);
            Play.Run("click Skip Dialog");
            Assert.False(Play.IsShown("Dialog Background"));
            Assert.True(Play.IsShown("Tutorial Page 1"));
        }

        [Fact]
        public void AClickDuringTheLockTimeDoesNotAdvance()
        {
            Play.StartWithProfile();
            // The second click comes right after the first, inside the lock time, so only one step
            // is taken.
            Play.Run("click Play", "wait 4", "click Close Comics", "click Dialog Background", "click Dialog Background");
            Assert.Contains("Collect the cards", DialogText);
        }
    }
}
