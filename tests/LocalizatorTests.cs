/*
 * Checks text lookup against the English language file, with the engine reset and a Game set to
 * "en" before Localizator.Initialize runs for each test.
 */
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public class LocalizatorTests
    {
        public LocalizatorTests()
        {
            Engine.Reset();
            new GameObject("Game").AddComponent<Game>().Language = "en";
            Localizator.Initialize();
        }

        [Fact]
        public void TextsComeFromTheLanguageFile()
        {
            Assert.Equal("Player", Localizator.GetText("profile_default_name"));
            // A key with no entry comes back as the key itself.
            Assert.Equal("world_99_name", Localizator.GetText("world_99_name"));
        }

        [Fact]
        public void RegexTextReplacesThePattern()
        {
            Assert.Equal("Do you really want to delete the profile Anna?", Localizator.GetRegexText("profile_delete_txt", " %s", " Anna"));
        }
    }
}
