/*
 * Takes focus away on the map and checks that the game pauses with a single pause window, holding
 * the music and the dialog until Resume is clicked.
 */
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public class PauseTests
    {
        [Fact]
        public void LosingTheFocusPausesTheGameUntilTheWindowCloses()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 3");
            AudioSource music = AudioController.Instance.MusicSource;
            string text = DialogsController.Instance.DialogText.text;

            // Losing focus twice must still leave only one pause window.
            Play.Run("focus false", "wait 0.5", "focus false");
            Assert.Single(Object.FindObjectsOfType<WindowPause>());
            Assert.True(music.isPaused);
            Assert.True(Game.Instance.AnyWindowActive);
            // A click on the dialog while paused must not move it on to the next text.
            Play.Run("click Dialog Background", "wait 1.2");
            Assert.Equal(text, DialogsController.Instance.DialogText.text);

            Play.Run("focus true", "click Resume", "wait 0.5");
            Assert.False(Play.IsShown("Pause Window(Clone)"));
            Assert.True(music.isPlaying);
            Assert.True(DialogsController.Instance.IsClickAvailable);
        }
    }
}
