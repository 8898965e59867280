/*
 * Steps through the wallpapers in the extras menu, where locked ones show a lock and offer no Set
 * Wallpaper, and checks the desktop registry values written by Set Wallpaper.
 */
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace MelsaVo.Tests
{
    public class WallpaperTests
    {
        [Fact]
        public void TheBackgroundsOpenByLevelAndOneBecomesTheDesktopWallpaper()
        {
            Play.StartWithProfile();
            string screen = Play.Run("click Extras", "click Wallpapers", "show");
            Assert.Contains("Previous Wallpaper: button, disabled", screen);
            Assert.True(Play.IsShown("Set Wallpaper"));

            Play.Run("click Next Wallpaper");
            Assert.True(Play.IsShown("Wallpapers Window/Lock"));
            Assert.False(Play.IsShown("Set Wallpaper"));
            // Four more clicks reach the last wallpaper, where Next is disabled.
            Assert.Contains("Next Wallpaper: button, disabled", Play.Run(Enumerable.Repeat("click Next Wallpaper", 4).Append("show").ToArray()));

            using (RegistryKey desktop = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true))
            {
                // The values are removed first, without failing if absent, so the check reads what
                // Set Wallpaper writes.
                desktop.DeleteValue("WallpaperStyle", false);
                desktop.DeleteValue("TileWallpaper", false);
            }
            Play.Run(Enumerable.Repeat("click Previous Wallpaper", 4).Append("click Set Wallpaper").ToArray());
            // Opened after the click: under Mono a key opened before no longer reads what a key closed since wrote.
            using (RegistryKey desktop = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop"))
            {
                // Style 2 with tiling 0 are the values Set Wallpaper is expected to write.
                Assert.Equal("2", desktop.GetValue("WallpaperStyle"));
                Assert.Equal("0", desktop.GetValue("TileWallpaper"));
            }
        }
    }
}
