/*
 * Drives the game from a cold start through the Play helper's scripted commands and checks the
 * boot path: splash screens, then the loading screen, then the Title scene with its profile window
 * and logo. Two tests point Application.dataPath at a fresh temp folder that holds only the files
 * they copy or write, so the game reads that folder's Game.xml, texts and logo instead of the
 * project's. Each of those tests restores the path, and the UI culture where it changed it, in
 * finally, because these are process-wide settings that later tests read.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public class BootTests
    {
        [Fact]
        public void SplashScreensSkipByKeyThenTheLoadingScreenLoadsTheTitle()
        {
            Play.Start();
            Play.Run("wait 0.5");
            // Half a second after start, the language is set, music is playing and the first
            // splash is up.
            Assert.Equal("en", Game.Instance.Language);
            Assert.True(AudioController.Instance.MusicSource.isPlaying);
            Assert.True(Play.IsShown("Splash 1"));

            // Each Space press skips one splash; the 0.2 s wait gives the next screen time to
            // appear before the check.
            Play.Run("key Space", "wait 0.2");
            Assert.True(Play.IsShown("Splash 2"));
            Play.Run("key Space", "wait 0.2");
            Assert.True(Play.IsShown("Loading Screen/Loading"));

            // Three more seconds let the loading screen finish loading Title and hide itself, and
            // the profile window appears.
            Play.Run("wait 3");
            Assert.Equal(Scenes.Title, ScenesController.GetActiveSceneName());
            Assert.False(Play.IsShown("Loading Screen/Loading"));
            Assert.True(Play.IsShown("Create Profile Window"));
            // With the project's own data the logo is the sprite named for English; the next test
            // shows a file in the localization folder taking its place.
            Assert.Equal("Logo en", Play.Find("Logo").GetComponent<UnityEngine.UI.Image>().sprite.name);
        }

        [Fact]
        public void AnEmptyLogoFolderLeavesTheSplashScreensOfTheSceneAndTheLogoFileOfTheLanguageShows()
        {
            string dataPath = Application.dataPath;
            // A new GUID folder per run keeps repeated runs from sharing files. The logo folder
            // sits beside Data, not inside it, and is left empty.
            string folder = Path.Combine(Path.GetTempPath(), "solvolia-tests", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "logo"));
            Directory.CreateDirectory(Path.Combine(folder, "Data", "Resources", "Localization", "en"));
            File.Copy(Path.Combine(dataPath, "Resources", "Game.xml"), Path.Combine(folder, "Data", "Resources", "Game.xml"));
            File.Copy(Path.Combine(dataPath, "Resources", "Localization", "en", "Texts.xml"), Path.Combine(folder, "Data", "Resources", "Localization", "en", "Texts.xml"));
            // These bytes, written as gameLogo.png in the English localization folder, are the
            // logo the title screen is then expected to show.
            File.WriteAllBytes(Path.Combine(folder, "Data", "Resources", "Localization", "en", "gameLogo.png"),
                System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            try
            {
                // From here on the game reads the temp copy; the finally block puts the real path
                // back even if an assertion fails.
                Application.dataPath = Path.Combine(folder, "Data");
                Play.Start();
                Play.Run("wait 0.5");
                Assert.True(Play.IsShown("Splash 1"));
                // No key is pressed, so the 10 s wait lets the splash screens and the loading run
                // out on their own.
                Play.Run("wait 10");
                Assert.True(Play.IsShown("Create Profile Window"));
                Assert.Equal("gameLogo", Play.Find("Logo").GetComponent<UnityEngine.UI.Image>().sprite.name);
            }
            finally
            {
                Application.dataPath = dataPath;
            }
        }

        [Fact]
        public void AutoLocalizationTakesTheSystemLanguage()
        {
            string dataPath = Application.dataPath;
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string folder = Path.Combine(Path.GetTempPath(), "solvolia-tests", System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Resources", "Localization", "en"));
            // A one-line Game.xml with English as the language but autoLocalization on, so the
            // system UI culture is expected to win.
            File.WriteAllText(Path.Combine(folder, "Resources", "Game.xml"), "<game language=\"en\" autoLocalization=\"true\" />");
            File.Copy(Path.Combine(dataPath, "Resources", "Localization", "en", "Texts.xml"), Path.Combine(folder, "Resources", "Localization", "en", "Texts.xml"));
            try
            {
                Application.dataPath = folder;
                // The culture is set before Play.Start so the game sees German when it boots; only
                // an en texts folder exists.
                CultureInfo.CurrentUICulture = new CultureInfo("de");
                Play.Start();
                Play.Run("wait 0.1");
                Assert.Equal("de", Game.Instance.Language);
                Assert.True(Play.IsShown("Splash 1"));
                // No texts for German here: the English ones stand in.
                Assert.Contains("Name Field: input \"Player\"", Play.Run("wait 10", "show"));
            }
            finally
            {
                Application.dataPath = dataPath;
                CultureInfo.CurrentUICulture = culture;
            }
        }
    }
}
