/*
 * Drives the game through the Play helper to check upgrade purchases end to end. Each test starts
 * a session, sets balances with relative AddCoins and AddGems deltas, and taps buttons by name
 * through Play.Run. It then asserts levels, balances, fields read with Play.Field, and label text.
 * The tests cover coin and gem purchases that persist across a restart, the video offer when coins
 * fall short, and max buying with the coin-only reset.
 */
using System.Linq;
using Upgrades;
using Xunit;

namespace Tests
{
    public class UpgradesTests
    {
        /// <summary>
        /// Returns the upgrade at a fixed index of the manager's list; in these tests
        /// UpgradeUIItemN is tapped to buy slot N.
        /// </summary>
        static UpgradeBase Upgrade(int slot)
        {
            return Play.Get<UpgradesManager>().Upgrades[slot];
        }

        [Fact]
        public void BuyingTakesThePriceRaisesTheLevelAndAppliesTheEffect()
        {
            Play.Start();
            var game = Play.Get<GameManager>();
            // AddCoins takes a delta, so adding 1000 minus the current total sets the balance to
            // exactly 1000, whatever the session started with.
            game.AddCoins(1000 - game.TotalCoins);
            float interval = Play.Field<float>(Play.Get<Clicker>(), "_destinationSeconds");

            Play.Run("tap UpgradeUIItem0 OnClick_Upgrade");

            Assert.Equal(1, Upgrade(0).CurrentLevel);
            // One level of slot 0 costs 100, so 1000 − 100 = 900.
            Assert.Equal(900, game.TotalCoins, 3);
            Assert.Equal(interval - 0.1f, Play.Field<float>(Play.Get<Clicker>(), "_destinationSeconds"), 3);
            // The test expects the label to read one more than CurrentLevel over the cap, so level
            // 1 shows 2/10.
            Assert.Equal("2/10", Upgrade(0).UIItem.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.name == "LevelText").text);

            game.AddGems(100);
            Play.Run("tap UpgradeUIItem8 OnClick_Upgrade");
            Assert.Equal(1, Upgrade(8).CurrentLevel);
            // Slot 8 is paid in gems: the 100 gems added are spent and the coin balance stays at
            // 900.
            Assert.Equal(0, game.TotalGems, 3);
            Assert.Equal(900, game.TotalCoins, 3);

            Play.Restart();
            Assert.Equal(1, Upgrade(0).CurrentLevel);
            Assert.Equal(1, Upgrade(8).CurrentLevel);
            Play.NoExceptions();
        }

        [Fact]
        public void NotEnoughCoinsTakesNothingAndOffersTheCoinsForAVideo()
        {
            Play.Start();
            var game = Play.Get<GameManager>();
            // Sets the balance to 50, which is below the price of slot 1.
            game.AddCoins(50 - game.TotalCoins);
            var offer = Play.Get<UpgradesManager>().UpgradeForVideoIfNotEnoughCoins;
            offer.FeatureEnabled = true;

            Play.Run("tap UpgradeUIItem1 OnClick_Upgrade");
            Assert.Equal(0, Upgrade(1).CurrentLevel);
            Assert.Equal(50, game.TotalCoins, 3);
            Assert.True(Play.Field<UnityEngine.GameObject>(offer, "panel").activeSelf);

            // Watching the video and waiting 5 seconds credits 100 coins (50 → 150), while slot 1
            // stays unbought.
            Play.Run("tap UpgradeForVideoIfNotEnoughCoins OnClick_WatchVideo", "wait 5");
            Assert.Equal(150, game.TotalCoins, 3);

            // Shown again once its pacing ran out; the upgrades panel's close closes it too.
            Play.Run("wait " + (offer.FrequencySec + 1));
            game.AddCoins(-game.TotalCoins);
            Play.Run("tap UpgradeUIItem1 OnClick_Upgrade");
            Assert.True(Play.Field<UnityEngine.GameObject>(offer, "panel").activeSelf);
            Play.Run("tap UpgradesCloseButton");
            Assert.False(Play.Field<UnityEngine.GameObject>(offer, "panel").activeSelf);
            Play.NoExceptions();
        }

        [Fact]
        public void MaxBuysWhatTheCoinsAllowUpToTheCapAndPrestigeResetsOnlyCoinUpgrades()
        {
            Play.Start();
            var game = Play.Get<GameManager>();
            // Sets coins to 476, one more than the first three prices 100, 150 and 225, each 1.5
            // times the last; with the buy factor switched to max, three levels are bought and 1
            // coin is left.
            game.AddCoins(100 + 150 + 225 - game.TotalCoins + 1);
            Play.Run("tap BuyingFactor OnClick_SwitchBuyFactor", "tap UpgradeUIItem3 OnClick_Upgrade");
            Assert.Equal(3, Upgrade(3).CurrentLevel);
            Assert.Equal(1, game.TotalCoins, 3);

            game.AddCoins(1e12);
            game.AddGems(1e12);
            // With near-unlimited funds, max buying stops one below MaxLevel for both slot 3 and
            // slot 9.
            Play.Run("tap UpgradeUIItem3 OnClick_Upgrade", "tap UpgradeUIItem9 OnClick_Upgrade");
            Assert.Equal(Upgrade(3).MaxLevel - 1, Upgrade(3).CurrentLevel);
            Assert.Equal(Upgrade(9).MaxLevel - 1, Upgrade(9).CurrentLevel);

            // The reset zeroes slot 3 but leaves slot 9 at its level.
            Play.Get<UpgradesManager>().ResetAllCoinsUpgrades();
            Assert.Equal(0, Upgrade(3).CurrentLevel);
            Assert.Equal(Upgrade(9).MaxLevel - 1, Upgrade(9).CurrentLevel);
            Play.NoExceptions();
        }
    }
}
