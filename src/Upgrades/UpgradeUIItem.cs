/*
 * Binds one upgrade's data to a row in the upgrades UI and handles buying it with coins or gems.
 * The price for level n is BasePrice multiplied by PriceMultiplier n times, and each cost method
 * recomputes it. UpdateUI(UpgradeBase) must run first because it stores the upgrade every other
 * method reads. A purchase spends currency, notifies the upgrade, and asks UpgradesManager to
 * refresh every row, which rebinds through UpdateUI. The last level that can be bought is MaxLevel
 * - 2; from MaxLevel - 1 the row shows MAX with a gray button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    public class UpgradeUIItem : MonoBehaviour
    {
        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Image iconImg;
        [SerializeField] private Text priceText;
        [SerializeField] private Text levelText;
        [SerializeField] private Image buyButtonImg;
        /// <summary>
        /// Picks which balance is checked and spent, and which sprite set is used.
        /// </summary>
        [SerializeField] private Currency currency;
        /// <summary>
        /// When set, a purchase also notifies an OfflineProductionCurrentPercents component on the
        /// same object, which must be present.
        /// </summary>
        [SerializeField] private bool isOfflineProduction;

        private UpgradeBase upgrade;
        /// <summary>
        /// Lets outside code stop UpdateUI from recoloring the button by affordability.
        /// </summary>
        private bool canSetColorToBuyButton = true;

        public void UpdateUI()
        {
            UpdateUI(upgrade);
        }

        public void AllowSetColorToBuyButton(bool allow)
        {
            canSetColorToBuyButton = allow;
        }
        public void UpdateUI(UpgradeBase upgrade)
        {
            this.upgrade = upgrade;

            // Levels above the cap are clamped back, which changes the upgrade object itself.
            if (upgrade.CurrentLevel > upgrade.MaxLevel)
            {
                upgrade.CurrentLevel = upgrade.MaxLevel;
            }

            titleText.text = upgrade.Name;
            descriptionText.text = upgrade.Description;

            if (canSetColorToBuyButton)
            {
                SetColorToBuyButton();
            }

            // For level 0 the loop below would give the same price; BasePrice is used directly.
            if (upgrade.CurrentLevel == 0)
            {
                priceText.text = upgrade.BasePrice.NiceCurrencyFormat();
            }
            else if (upgrade.CurrentLevel < upgrade.MaxLevel - 1)
            {
                // Example: BasePrice 100, multiplier 1.5 and level 2 give 100 × 1.5 × 1.5 = 225.
                double levelUpPrice = upgrade.BasePrice;
                for (int l = 0; l < upgrade.CurrentLevel; l++)
                {
                    levelUpPrice *= upgrade.PriceMultiplier;
                }
                priceText.text = levelUpPrice.NiceCurrencyFormat();
            }
            else if (upgrade.CurrentLevel >= upgrade.MaxLevel - 1)
            {
                // With MaxLevel 10, the row shows MAX from level 9 on.
                priceText.text = "MAX";

                if (currency == Currency.Coins)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.CoinsGrayBuyBtn;
                }
                else if (currency == Currency.Gems)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.GemGrayBuyBtn;
                }
                // Turning off raycastTarget stops the image from receiving clicks.
                buyButtonImg.raycastTarget = false;
            }

            // The level is shown from 1, so level 0 of 10 reads "1/10" and the capped level reads
            // "10/10".
            levelText.text = (upgrade.CurrentLevel + 1) + "/" + upgrade.MaxLevel;
        }

        private void SetColorToBuyButton()
        {
            if (currency == Currency.Coins)
            {
                // The green sprite means affordable and the gray one means not.
                buyButtonImg.sprite = (EnoughCoinsToMakeUpgrade()) ? UpgradesManager.Instance.CoinsGreenBuyBtn : UpgradesManager.Instance.CoinsGrayBuyBtn;
            }
            else if (currency == Currency.Gems)
            {
                buyButtonImg.sprite = (EnoughCoinsToMakeUpgrade()) ? UpgradesManager.Instance.GemsGreenBuyBtn : UpgradesManager.Instance.GemGrayBuyBtn;
            }

            //Checks for MAX level
            if (upgrade.CurrentLevel >= upgrade.MaxLevel - 1)
            {
                if (currency == Currency.Coins)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.CoinsGrayBuyBtn;
                }
                else if (currency == Currency.Gems)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.GemGrayBuyBtn;
                }
            }
        }

        /// <summary>
        /// Returns false if there is no bound upgrade or the currency is neither coins nor gems.
        /// Otherwise it compares the matching balance with the current-level price.
        /// </summary>
        public bool EnoughCoinsToMakeUpgrade()
        {
            if (upgrade != null)
            {
                double levelUpPrice = upgrade.BasePrice;

                if (currency == Currency.Coins)
                {
                    if (upgrade.CurrentLevel == 0)
                    {
                        return (GameManager.Instance.TotalCoins >= upgrade.BasePrice);
                    }
                    else
                    {
                        for (int l = 0; l < upgrade.CurrentLevel; l++)
                        {
                            levelUpPrice *= upgrade.PriceMultiplier;
                        }

                        return (GameManager.Instance.TotalCoins >= levelUpPrice);
                    }
                }
                else if (currency == Currency.Gems)
                {
                    if (upgrade.CurrentLevel == 0)
                    {
                        return (GameManager.Instance.TotalGems >= upgrade.BasePrice);
                    }
                    else
                    {
                        for (int l = 0; l < upgrade.CurrentLevel; l++)
                        {
                            levelUpPrice *= upgrade.PriceMultiplier;
                        }

                        return (GameManager.Instance.TotalGems >= levelUpPrice);
                    }
                }
            }
            return (false);
        }

        /// <summary>
        /// Supports only coins; a gem row or a missing upgrade throws.
        /// </summary>
        public double CoinsToNextUpgrade()
        {
            if (upgrade != null)
            {
                double levelUpPrice = upgrade.BasePrice;

                if (currency == Currency.Coins)
                {
                    if (upgrade.CurrentLevel == 0)
                    {
                        return (upgrade.BasePrice);
                    }
                    else
                    {
                        for (int l = 0; l < upgrade.CurrentLevel; l++)
                        {
                            levelUpPrice *= upgrade.PriceMultiplier;
                        }

                        return levelUpPrice;
                    }
                }
            }
            throw new Exception("coins to make upgrade: wrong format");
        }

        /// <summary>
        /// Same price formula as the other cost methods. It returns 0 for a currency that is
        /// neither coins nor gems.
        /// </summary>
        public double GetNextUpgradeCost()
        {
            double levelUpPrice = upgrade.BasePrice;

            if (currency == Currency.Coins)
            {
                if (upgrade.CurrentLevel == 0)
                {
                    return upgrade.BasePrice;
                }
                for (int l = 0; l < upgrade.CurrentLevel; l++)
                {
                    levelUpPrice *= upgrade.PriceMultiplier;
                }

                return levelUpPrice;
            }
            else if (currency == Currency.Gems)
            {
                if (upgrade.CurrentLevel == 0)
                {
                    return upgrade.BasePrice;
                }
                for (int l = 0; l < upgrade.CurrentLevel; l++)
                {
                    levelUpPrice *= upgrade.PriceMultiplier;
                }

                return levelUpPrice;
            }

            return 0;
        }

        /// <summary>
        /// Editor test: adds 1E19 coins, then makes 40 purchase attempts. In Max buy mode each
        /// attempt may itself recurse.
        /// </summary>
        [ContextMenu("Test_OnClickUpgrade40Times")]
        public void Test_OnClickUpgrade40Times()
        {
            double testSum = 1E19;
            GameManager.Instance.AddCoins(testSum);
            for (int i = 0; i < 40; i++)
            {
                OnClick_Upgrade();
            }
        }

        public void OnClick_Upgrade()
        {
            // Level MaxLevel - 2 is the last one that can be bought, since the next level shows as
            // MAX.
            if (upgrade.CurrentLevel <= (upgrade.MaxLevel - 2))
            {
                if (EnoughCoinsToMakeUpgrade())
                {
                    double levelUpPrice = upgrade.BasePrice;

                    for (int l = 0; l < upgrade.CurrentLevel; l++)
                    {
                        levelUpPrice *= upgrade.PriceMultiplier;
                    }

                    if (currency == Currency.Coins)
                    {
                        // Spending is done by adding a negative amount to the balance.
                        GameManager.Instance.AddCoins(-levelUpPrice);
                    }
                    else if (currency == Currency.Gems)
                    {
                        GameManager.Instance.AddGems(-levelUpPrice);
                    }

                    upgrade.OnUpgradeBought();
                    Achievements.Instance.Increase(AchievementsEnum.TinySpender);
                    // Refreshes every row, including this one, so prices and button colors match
                    // the new level.
                    UpgradesManager.Instance.UpdateUpgradesUI();

                    SoundManager.Instance.PlaySound(Sounds.OnMinionBuy);

                    if (isOfflineProduction)
                    {
                        this.GetComponent<OfflineProductionCurrentPercents>().OnLevelUp(upgrade.CurrentLevel);
                    }

                    // In Max buy mode the method calls itself and keeps buying until the level
                    // check or the funds check fails. Each pass recomputes the price.
                    if (UpgradesManager.Instance.BuyingFactor.GetBuyFactor() == BuyFactor.Max)
                    {
                        OnClick_Upgrade();
                    }
                }
                else if (currency == Currency.Coins && UpgradesManager.Instance.UpgradeForVideoIfNotEnoughCoins.FeatureEnabled)
                {
                    // The offer is made only for coin rows, and it receives the full next-level
                    // price.
                    UpgradesManager.Instance.UpgradeForVideoIfNotEnoughCoins.NotEnoughCoins(CoinsToNextUpgrade());
                }
            }
        }

        public double GetCurrentUpgradeCost()
        {
            double levelUpPrice = upgrade.BasePrice;

            for (int l = 0; l < upgrade.CurrentLevel; l++)
            {
                levelUpPrice *= upgrade.PriceMultiplier;
            }

            return levelUpPrice;
        }
        /// <summary>
        /// A level of 0 or below skips the loop and returns BasePrice.
        /// </summary>
        public double GetUpgradeCostAtLevel(int level)
        {
            double levelUpPrice = upgrade.BasePrice;

            for (int l = 0; l < level; l++)
            {
                levelUpPrice *= upgrade.PriceMultiplier;
            }

            return levelUpPrice;
        }

        public Currency GetCurrency()
        {
            return currency;
        }

        public int GetCurrentLevel()
        {
            return upgrade.CurrentLevel;
        }
    }

}
