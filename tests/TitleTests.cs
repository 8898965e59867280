/*
 * Opens and closes the title's extras windows, goes to the map and back, and clicks Exit, which
 * leaves the title scene active and records a quit request in the engine.
 */
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public class TitleTests
    {
        [Fact]
        public void TheMenuOpensItsWindowsThePlayMapAndExits()
        {
            Play.StartWithProfile();
            Play.Run("click Extras");
            Assert.True(Play.IsShown("Extras Window"));
            Play.Run("click Stories", "click Close Stories", "click Wallpapers", "click Close Wallpapers", "click Minigames");
            Assert.True(Play.IsShown("Minigames Window"));
            // Windows closed on the way are gone while Minigames stays open.
            Assert.False(Play.IsShown("Wallpapers Window"));
            Play.Run("click Close Minigames", "click Close Extras");
            Assert.False(Play.IsShown("Extras Window"));

            Play.Run("click Play", "wait 3");
            Assert.Equal(Scenes.Map, ScenesController.GetActiveSceneName());

            Play.Run("click Back To Title", "wait 3", "click Exit");
            Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
            Assert.True(Engine.QuitRequested);
        }
    }
}
