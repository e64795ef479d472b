/*
 * Upgrade currencies, Coins or Gems, and a buy amount of x1 or Max.
 */
namespace Upgrades {
    public enum Currency {
        Coins,
        Gems
    }

    public enum BuyFactor {
        x1,
        Max
    }
}
