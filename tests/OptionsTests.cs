/*
 * Changes the suit, shirt, volumes, cursor and fullscreen options, then restarts on the same
 * profile folder to check that they were saved and that the music volume is applied again.
 */
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void OptionsApplyAndAreSavedInTheProfile()
        {
            string folder = Play.StartWithProfile();
            Play.Run("click Menu/Options", "click Suit 2", "click Shirt 3");
            Assert.True(Play.IsShown("Suit 2/Border"));
            Assert.False(Play.IsShown("Suit 1/Border"));

            string screen = Play.Run("slide Options Window/Music Slider 0.8", "slide Options Window/Sound Slider 0.2", "show");
            Assert.Contains("Music Slider: slider 0.8", screen);
            Assert.Contains("Audio: music \"Music\" playing, volume 0.8; sounds volume 0.2", screen);

            // Fullscreen is expected to be on before this click, which turns it off.
            Play.Run("click Cursor Toggle", "click Fullscreen Toggle");
            Assert.False(Screen.fullScreen);

            // Starting on the kept folder loads the saved profile; the 10-second wait takes the
            // player past the splash screens.
            Play.Start(folder);
            Play.Run("wait 10");
            ProfileData data = Play.Profile.ProfileData;
            Assert.Equal((2, 3, 0.8f, 0.2f, false, false), (data.SelectedSuitIndex, data.SelectedShirtIndex, data.MusicVolumeValue, data.SoundVolumeValue, data.IsCursorEnable, data.IsFullScreenEnable));
            Assert.Contains("Audio: music \"Music\" playing, volume 0.8;", Play.Run("show"));
        }
    }
}
