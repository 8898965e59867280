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

            Play.Run("call OptionsController.MusicSliderValueChanged 0.8", "call OptionsController.SoundSliderValueChanged 0.2");
            Assert.Equal(0.8f, AudioController.Instance.MusicSource.volume);
            Assert.Equal(0.2f, AudioController.Instance.SoundSource.volume);

            Play.Run("click Cursor Toggle", "click Fullscreen Toggle");
            Assert.False(Screen.fullScreen);

            Play.Start(folder);
            Play.Run("wait 10");
            ProfileData data = Play.Profile.ProfileData;
            Assert.Equal((2, 3, 0.8f, 0.2f, false, false), (data.SelectedSuitIndex, data.SelectedShirtIndex, data.MusicVolumeValue, data.SoundVolumeValue, data.IsCursorEnable, data.IsFullScreenEnable));
            Assert.Equal(0.8f, AudioController.Instance.MusicSource.volume);
        }
    }
}
