/*
 * Singleton that owns the list of upgrades and the shared buy-button sprites that rows read. It
 * refreshes every row's UI, resets coin upgrades, and keeps some fixed buttons and exclamation
 * markers in step with affordability. Buttons map to fixed list positions: index 1 drives the
 * exclamation markers and the weapon button, and indices 0, 2, 3 and 4 drive the panel buttons.
 * The list therefore needs at least five entries, with UIItem set at those positions. While the
 * panel is open, the panel buttons refresh once a second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    public class UpgradesManager : SingletonBehaviour<UpgradesManager>
    {
        /// <summary>
        /// Order matters: the fixed indices used below tie entries to specific buttons.
        /// </summary>
        public List<UpgradeBase> Upgrades;

        public Sprite CoinsGreenBuyBtn;
        public Sprite CoinsGrayBuyBtn;
        public Sprite GemsGreenBuyBtn;
        public Sprite GemGrayBuyBtn;
        public Sprite CoinsGreenDarkBuyBtn;
        public Sprite GemsGreenDarkBuyBtn;
        public Sprite CoinsGrayPressedBtn;
        public Sprite GemsGrayPressedBtn;

        public BuyingFactor BuyingFactor;
        public UpgradeForVideoIfNotEnoughCoins UpgradeForVideoIfNotEnoughCoins;

        /// <summary>
        /// Two markers shown together when the upgrade at index 1 is affordable.
        /// </summary>
        [SerializeField] private GameObject exclamationInScene;

        [SerializeField] private GameObject exclamationInPanel;
        [SerializeField] private Image upgradeWeaponLevelButton;
        [SerializeField] private Image fasterBoxesLevelButton;
        [SerializeField] private Image moreXCoinsLevelButton;
        [SerializeField] private Image doubledWeaponLevelButton;
        [SerializeField] private Image extraWeaponLevelButton;

        private void Start()
        {
            // The short delays let other objects finish their own startup before rows and markers
            // read state.
            Invoke("UpdateUpgradesUI", 0.1f);
            Invoke("ShowExclamationIfEnoughCoins", 2f);
        }

        public void UpdateUpgradesUI()
        {
            // Upgrades without a UI row are skipped.
            for (int i = 0; i < Upgrades.Count; i++)
            {
                if (Upgrades[i].UIItem != null)
                {
                    Upgrades[i].UIItem.UpdateUI(Upgrades[i]);
                }
            }
        }

        public void ResetAllCoinsUpgrades()
        {
            for (int i = 0; i < Upgrades.Count; i++)
            {
                if (Upgrades[i].Currency == Currency.Coins)
                {
                    // Only coin upgrades are reset; gem upgrades keep their level.
                    Upgrades[i].ResetUpgrade();
                }
            }
        }

        public void ShowExclamationIfEnoughCoins()
        {
            // Uses the same MaxLevel - 1 cutoff as the row's MAX state, so a capped upgrade shows
            // no marker.
            if (Upgrades[1].CurrentLevel < (Upgrades[1].MaxLevel-1))
            {
                bool enoughCoinsToUpgrade = Upgrades[1].UIItem.EnoughCoinsToMakeUpgrade();
                exclamationInScene.SetActive(enoughCoinsToUpgrade);
                exclamationInPanel.SetActive(enoughCoinsToUpgrade);
                // Coin sprites are used no matter which currency the row has.
                upgradeWeaponLevelButton.sprite = (enoughCoinsToUpgrade) ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                exclamationInScene.SetActive(false);
                exclamationInPanel.SetActive(false);
                upgradeWeaponLevelButton.sprite = CoinsGrayBuyBtn;
            }
        }

        public void OnClick_OpenUpgradesPanel()
        {
            // Runs at once and then every second. CancelInvoke by name stops every repeat
            // scheduled this way, even if opening happened more than once.
            InvokeRepeating("UpdateAvailabilitySprites", 0f, 1f);
        }

        public void OnClick_CloseUpgradesPanel()
        {
            CancelInvoke("UpdateAvailabilitySprites");
        }

        private void UpdateAvailabilitySprites()
        {
            // Each button turns gray at the cap, or green or gray by affordability below it, using
            // the same rule at every index.
            if (Upgrades[0].CurrentLevel < (Upgrades[0].MaxLevel-1))
            {
                fasterBoxesLevelButton.sprite = (Upgrades[0].UIItem.EnoughCoinsToMakeUpgrade()) ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                fasterBoxesLevelButton.sprite = CoinsGrayBuyBtn;
            }
            if (Upgrades[2].CurrentLevel < (Upgrades[2].MaxLevel-1))
            {
                moreXCoinsLevelButton.sprite = (Upgrades[2].UIItem.EnoughCoinsToMakeUpgrade()) ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                moreXCoinsLevelButton.sprite = CoinsGrayBuyBtn;
            }
            if (Upgrades[3].CurrentLevel < (Upgrades[3].MaxLevel-1))
            {
                doubledWeaponLevelButton.sprite = (Upgrades[3].UIItem.EnoughCoinsToMakeUpgrade()) ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                doubledWeaponLevelButton.sprite = CoinsGrayBuyBtn;
            }
            if (Upgrades[4].CurrentLevel < (Upgrades[4].MaxLevel-1))
            {
                extraWeaponLevelButton.sprite = (Upgrades[4].UIItem.EnoughCoinsToMakeUpgrade()) ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                extraWeaponLevelButton.sprite = CoinsGrayBuyBtn;
            }
        }
    }
}
