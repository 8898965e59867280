/*
 * Buys store items on the map with the profile's coins: a lack of coins, the confirmation, item
 * prices and states, the page buttons, and the trophy for buying every skill item.
 */
using Xunit;

namespace MelsaVo.Tests
{
    public class StoreTests
    {
        private static int Coins => Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity;

        [Fact]
        public void ItemsAreBoughtWithCoinsAfterAConfirmation()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 3", "click Map Menu/Store");
            // Skill 1 shows its Opens In label and a disabled Buy, and Previous Page is disabled
            // on the first page.
            Assert.True(Play.IsShown("Skill 1 Item/Opens In"));
            Assert.True(Play.Find("Skill 1 Item/Buy").GetComponent<ButtonState>().OnDisabled);
            Assert.True(Play.Find("Previous Page").GetComponent<ButtonState>().OnDisabled);

            Play.Run("click Card Counter Item/Buy");
            Assert.True(Play.IsShown("No Coins Window"));
            Play.Run("click Close No Coins");

            // The balance reads 500 after this, so the new profile starts with no coins, too few
            // for the item.
            Play.Profile.AddCurrency(CurrencyTypes.Coins, 500);
            Play.Run("click Card Counter Item/Buy");
            Assert.Equal("Do you want to buy it for 100 coins?", StoreController.Instance.ConfirmWindowText.text);
            Play.Run("click No Buy");
            Assert.Equal(500, Coins);

            // Confirming takes the 100-coin price: 500 - 100 = 400.
            Play.Run("click Card Counter Item/Buy", "click Yes Buy");
            Assert.Contains("Coins Text: \"400\"", Play.Run("show"));
            Assert.True(Play.IsShown("Card Counter Item/Purchased"));
            Assert.True(Play.Profile.GetItemStateWithId(0).Achieved);

            // The wild card costs 50: 400 - 50 = 350.
            Play.Run("click Wild Card Item/Buy", "click Yes Buy");
            Assert.Equal(350, Coins);
            Assert.Single(Play.Profile.ProfileData.CollectedWildCards);

            Play.Run("click Next Page", "wait 1");
            Assert.False(Play.Find("Next Page").GetComponent<ButtonState>().OnDisabled);
            Assert.False(Play.Find("Previous Page").GetComponent<ButtonState>().OnDisabled);
            // One click enables both page buttons and the second disables Next, so the store has
            // three pages.
            Play.Run("click Next Page", "wait 1");
            Assert.True(Play.Find("Next Page").GetComponent<ButtonState>().OnDisabled);
        }

        [Fact]
        public void BuyingEverySkillItemGivesTheCollectorTrophy()
        {
            Play.StartWithProfile();
            Play.Profile.AddCurrency(CurrencyTypes.Coins, 5000);
            // Levels 1 to 8 are set in the profile and skills 1 to 4 are marked as emerged before
            // the store opens, so the skill items can be bought.
            for (int level = 1; level <= 8; level++) Play.Profile.SetLevelData(level, 0, true, true, false);
            for (int id = 1; id <= 4; id++) Play.Profile.SetSkillEmergedStateWitId(id, true);
            Play.Run("click Play", "wait 3", "click Map Menu/Store");
            for (int id = 1; id <= 4; id++)
            {
                Play.Run("click Skill " + id + " Item/Buy", "click Yes Buy");
                Assert.Equal(2, Play.Profile.GetCurrentSkillCountWithId(id));
            }
            Assert.True(Play.Profile.GetTrophy(TrophiesTypes.TrophiesType11).Achieved);
            Assert.True(Play.IsShown("Trophy Window"));
        }
    }
}
