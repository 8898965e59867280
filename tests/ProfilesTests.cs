/*
 * Creates, selects, deletes and reloads profiles through the profiles menu, checks the rules on
 * new names and the limits on adding and deleting, and restarts the player on the same folder to
 * see what was saved.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace MelsaVo.Tests
{
    public class ProfilesTests
    {
        /// <summary>
        /// Create counts as enabled when the add-profile button of the create window is not in its
        /// disabled state.
        /// </summary>
        private static bool CreateEnabled => !ProfilesController.Instance.AddProfileButtonCreateProfileWindow.OnDisabled;

        [Fact]
        public void ProfilesAreCreatedSelectedDeletedAndLoadedAgain()
        {
            string folder = Play.Start();
            Play.Run("wait 10");
            Assert.Equal("Player", ProfilesController.Instance.ProfileNameInputField.text);
            Play.Run("click Name Field", "type Anna", "click Create", "wait 0.5");
            Assert.False(Play.IsShown("Create Profile Window"));
            // Each profile is saved in the data folder as a file named after the profile, followed
            // by ProfileData.
            Assert.True(File.Exists(Path.Combine(folder, "Anna ProfileData")));

            Play.Run("click Menu/Profiles", "click Add Profile", "click Name Field", "type Boris", "click Create", "wait 0.5");
            Assert.Equal("Boris", Play.Profile.ProfileData.Name);
            Assert.Contains("\"Anna\"", Play.Run("show"));

            // Profile 1 is the first button, here Anna, so selecting it makes Anna current.
            Play.Run("click Profile 1");
            Assert.Equal("Anna", Play.Profile.ProfileData.Name);
            Play.Run("click Delete Profile");
            Assert.Equal("Do you really want to delete the profile Anna?", ProfilesController.Instance.DeleteProfileWindowText.text);
            // Deleting the current profile removes its file and makes Boris, the one left,
            // current.
            Play.Run("click Yes Delete");
            Assert.False(File.Exists(Path.Combine(folder, "Anna ProfileData")));
            Assert.Equal("Boris", Play.Profile.ProfileData.Name);

            Play.Start(folder);
            Play.Run("wait 10");
            Assert.Equal("Boris", Play.Profile.ProfileData.Name);
            // With a saved profile, the restart loads it and opens no create window.
            Assert.False(Play.IsShown("Create Profile Window"));
        }

        [Fact]
        public void DeletingAProfileByNameLoadsTheOneThatBecomesCurrent()
        {
            string folder = Play.StartWithProfile();
            Play.Profile.AddCurrency(CurrencyTypes.Coins, 500);
            Play.Run("click Menu/Profiles", "click Add Profile", "click Name Field", "type Boris", "click Create", "wait 0.5");

            Play.Start(folder);
            // After the restart Boris, the last one created, is current; deleting it by name must
            // make Player current with the 500 coins added before.
            Play.Run("wait 10", "call ProfilesController.DeleteProfile Boris");
            Assert.Equal("Player", Play.Profile.ProfileData.Name);
            Assert.Equal(500, Play.Profile.GetCurrency(CurrencyTypes.Coins)?.Quantity);
        }

        [Fact]
        public void NamesThatAreEmptyHaveSpecialCharactersOrAreUsedCannotBeCreated()
        {
            Play.StartWithProfile();
            Play.Run("click Menu/Profiles", "click Add Profile");
            Assert.False(CreateEnabled);
            Assert.True(Play.IsShown("Name Used Text"));

            // A space counts as a special character; "Bo b" is four characters, so the four
            // backspaces empty the field, which also disables Create but hides the used-name text.
            Play.Run("click Name Field", "type Bo b");
            Assert.False(CreateEnabled);
            Play.Run("key Backspace", "key Backspace", "key Backspace", "key Backspace");
            Assert.False(CreateEnabled);
            Assert.False(Play.IsShown("Name Used Text"));
            Play.Run("type Bob");
            Assert.True(CreateEnabled);
        }

        [Fact]
        public void AddIsDisabledAtTheMaximumAndDeleteWithOneProfile()
        {
            Play.StartWithProfile();
            Play.Run("click Menu/Profiles");
            Assert.True(ProfilesController.Instance.DeleteProfileButtonState.OnDisabled);
            // Creating a profile closes the window, so Menu/Profiles is opened again after each
            // one; with Player these make four, the maximum.
            foreach (string name in new[] { "Bob", "Cid", "Dan" })
            {
                Play.Run("click Add Profile", "click Name Field", "type " + name, "click Create", "click Menu/Profiles");
            }
            Assert.Equal(4, ProfilesController.Instance.Profiles.Count);
            Assert.True(ProfilesController.Instance.AddProfileButtonState.OnDisabled);
            Assert.False(ProfilesController.Instance.DeleteProfileButtonState.OnDisabled);
            Assert.Equal(new[] { "Player", "Bob", "Cid", "Dan" }, ProfilesController.Instance.ProfilesButtons.Select(b => b.NameText.text));
        }
    }
}
