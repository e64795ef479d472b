/*
 * Trades current progress for guns parts, which are stored in GameManager.TotalGold.
 * CalculateGoldAfterPrestige derives the payout from the highest unlocked minion and two upgrades,
 * and UpdateUI shows it and enables the restart buttons past minion 6. OnClick_Prestige pays out,
 * wipes coins, income, minions and coin upgrades, and then blocks another prestige for 10 seconds.
 * The premium path spends 50 tickets to add the same payout with no reset. Start delays Init by
 * 0.5 s and the button check by 1.5 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Prestige
{
    public class GoldPrestige : MonoBehaviour
    {
        // UI
        [SerializeField] GameObject prestigeButton;
        [SerializeField] Text totalGoldText;
        [SerializeField] Text goldAfterPrestigeText;
        [SerializeField] Text currentBoostText;
        [SerializeField] Text boostAfterPrestigeText;
        [SerializeField] Text boostAfterPrestigeText2;
        [SerializeField] Text boostPerPrestigeText;
        [SerializeField] Image restartBtnImage;
        [SerializeField] Sprite restartBtnActiveSpr;
        [SerializeField] Sprite restarBtnUnactiveSpr;

        // Premium Restart
        [SerializeField] Image premiumPrestigeBtnImage;
        [SerializeField] Sprite premiumRestartBtnActiveSpr;
        [SerializeField] Sprite premiumRestartBtnUnactiveSpr;

        [SerializeField] Image spentTicketsBtnImage;
        [SerializeField] Sprite spentTicketsActiveSpr;
        [SerializeField] Sprite spentTicketsUnactiveSpr;

        [SerializeField] Text preminumGunsPartsText;
        [SerializeField] GameObject premiumPrestigePanel;
        [SerializeField] GameObject successPremiumPrestigePanel;
        [SerializeField] Text successPremiumPrestigeGunsPartsText;

        [SerializeField] GameObject areYouSurePanel;

        [SerializeField] GameObject exclamation;

        [SerializeField] Tickets.MagnetMerge magnetMerge;

        /// <summary>
        /// This holds the payout the next prestige would give, read by the texts, both prestige
        /// paths and the premium panel.
        /// </summary>
        int goldAfterPrestige;
        /// <summary>
        /// Captures the payout before the post-prestige recalculation sets goldAfterPrestige to 0,
        /// so the prestige effect can still show it.
        /// </summary>
        int lastPrestigeGoldAmount;

        [SerializeField] Text totalCoinsText;

        [SerializeField] GameObject prestigePanel;
        [SerializeField] Tickets.Tickets tickets;

        /// <summary>
        /// This is false during a prestige and for 10 seconds after it. While it is false, the
        /// payout calculates as 0 and OnClick_Prestige does nothing.
        /// </summary>
        bool canClickPrestigeButtonFlag = true;

        void Start()
        {
            Invoke("Init", 0.5f);
            Invoke("CheckPrestigeBtnAvailability", 1.5f);
        }

        void Init()
        {
            CalculateGoldAfterPrestige();
            UpdateUI();
        }

        public void UpdateUI()
        {
            totalGoldText.text = Utilities.NiceCurrencyFormat(GameManager.Instance.TotalGold);

            if (MinionsManager.Instance.LastUnlockedMinion > 0)
            {
                goldAfterPrestigeText.text = Utilities.NiceCurrencyFormat(goldAfterPrestige);
                boostAfterPrestigeText.text = Utilities.NiceCurrencyFormat(GameManager.Instance.TotalGold + goldAfterPrestige);
                boostAfterPrestigeText2.text = Utilities.NiceCurrencyFormat(goldAfterPrestige);
            }
            else
            {
                goldAfterPrestigeText.text = "0";
                boostAfterPrestigeText.text = Utilities.NiceCurrencyFormat(GameManager.Instance.TotalGold);
                boostAfterPrestigeText2.text = Utilities.NiceCurrencyFormat(goldAfterPrestige);
            }

            // Shows the upgrade-7 level plus one as a percent; for example, level 4 shows 5%.
            boostPerPrestigeText.text = "BOOST PER PRESTIGE: " + (Upgrades.UpgradesManager.Instance.Upgrades[7].CurrentLevel + 1).ToString() + "%";

            // This runs after the texts above are written, so those texts show the payout from the
            // previous calculation.
            CalculateGoldAfterPrestige();

            currentBoostText.text = Utilities.NiceCurrencyFormat(GameManager.Instance.TotalGold);

            // Both restart buttons use the same past-minion-6 threshold as
            // CalculateGoldAfterPrestige.
            if (MinionsManager.Instance.LastUnlockedMinion > 6)
            {
                restartBtnImage.sprite = restartBtnActiveSpr;
                restartBtnImage.GetComponent<Button>().enabled = true;

                premiumPrestigeBtnImage.sprite = premiumRestartBtnActiveSpr;
                premiumPrestigeBtnImage.GetComponent<Button>().enabled = true;
            }
            else
            {
                restartBtnImage.sprite = restarBtnUnactiveSpr;
                restartBtnImage.GetComponent<Button>().enabled = false;

                premiumPrestigeBtnImage.sprite = premiumRestartBtnUnactiveSpr;
                premiumPrestigeBtnImage.GetComponent<Button>().enabled = false;
            }
        }

        public void OnMinionDiscovered()
        {
            CalculateGoldAfterPrestige();
            UpdateUI();

            exclamation.SetActive(MinionsManager.Instance.LastUnlockedMinion > 6);

            if (MinionsManager.Instance.LastUnlockedMinion >= 9)
            {
                prestigeButton.SetActive(true);
            }
        }

        [ContextMenu("Calculate Gold After Prestige")]
        public void CalculateGoldAfterPrestige()
        {
            if (MinionsManager.Instance.LastUnlockedMinion > 6 && canClickPrestigeButtonFlag)
            {
                // Each of LastUnlockedMinion - 5 steps adds i times a multiplier that grows by
                // 0.015 per step. Example: minion 15 with a starting multiplier of 1 gives 10
                // steps, and the sum of i*(1 + 0.015i) for i from 0 to 9 is 45 + 4.275 = 49.275,
                // truncated to 49.
                float gunsParts = 0;
                float currentMultiplier = Upgrades.UpgradesManager.Instance.Upgrades[8].GetComponent<Upgrades.For_Gems.MoreGold>().GetGoldPrestigeMultiplier();

                for (int i = 0; i < MinionsManager.Instance.LastUnlockedMinion - 5; i++)
                {
                    gunsParts += (i * currentMultiplier);
                    currentMultiplier += 1.5f / 100;
                }

                goldAfterPrestige = (int)gunsParts;

                // The upgrade-7 level adds that many percent, truncated. At level 10, 49 gains
                // (int)(0.49 * 10) = 4, giving 53.
                if (Upgrades.UpgradesManager.Instance.Upgrades[7].CurrentLevel > 0)
                {
                    var _1_percent_amount = goldAfterPrestige / 100f;
                    var multiplier = Upgrades.UpgradesManager.Instance.Upgrades[7].CurrentLevel;
                    var boost = _1_percent_amount * multiplier;

                    goldAfterPrestige += (int)boost;
                }
            }
            else
            {
                goldAfterPrestige = 0;
            }
        }

        /// <summary>
        /// Prints the running payout for 100 steps from a multiplier of 1, labelling step i as
        /// minion i + 6. It changes no state.
        /// </summary>
        [ContextMenu("TEST Calculate Gold After Prestige")]
        public void Test_CalculateGoldAfterPrestige()
        {
            float gunsParts = 0;
            float currentMultiplier = 1;

            for (int i = 0; i < 100; i++)
            {
                gunsParts += (i * currentMultiplier);
                currentMultiplier += 1.5f / 100;

                print("MINION #" + (i+6).ToString() + " : guns parts: " + gunsParts);
            }
        }

        [ContextMenu("OnClick_Prestige")]
        public void OnClick_Prestige()
        {
            if (canClickPrestigeButtonFlag)
            {
                // Cleared first so repeat clicks are ignored. This also makes the recalculation
                // below return 0.
                canClickPrestigeButtonFlag = false;

                if (MinionsManager.Instance.LastUnlockedMinion > PlayerPrefs.GetInt("HighestMinionLevelEvenReached"))
                {
                    PlayerPrefs.SetInt("HighestMinionLevelEvenReached", MinionsManager.Instance.LastUnlockedMinion);
                }

                Invoke("ResetCanClickPrestigeButtonFlag", 10f);

                double minusCoins = GameManager.Instance.TotalCoins;
                // Coins and income are removed by adding their negatives, and ForceSetCoinsToZero
                // then keeps writing zero for 3 seconds.
                GameManager.Instance.AddCoins(-minusCoins);

                double minusCoinsSec = GameManager.Instance.CoinsSec;
                GameManager.Instance.AddCoinsSec(-minusCoinsSec);

                magnetMerge.SetMagnetToPauseAfterPrestige();

                // Removal runs at both 0.5 and 1 second. Each run destroys every Minion in the
                // scene after freeing its cell.
                Invoke("RemoveAllMinionsWithDelay", 0.5f);
                Invoke("RemoveAllMinionsWithDelay", 1f);

                MinionsManager.Instance.LastUnlockedMinion = 0;
                // The payout is added here, before CalculateGoldAfterPrestige below, because that
                // call returns 0 once the minion level is 0 and the flag is cleared.
                GameManager.Instance.TotalGold += goldAfterPrestige;
                lastPrestigeGoldAmount = goldAfterPrestige;
                Upgrades.UpgradesManager.Instance.ResetAllCoinsUpgrades();

                exclamation.SetActive(false);

                SoundManager.Instance.PlaySound(Sounds.SuccesfulPurchase);
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.ApplyPrestige);

                MinionsManager.Instance.Minions.Clear();
                PlayerPrefs.SetInt("GoldPrestigeWasActivated", 1);

                Clicker.Instance.ResetTimerAfterPrestige();

                CalculateGoldAfterPrestige();
                GameManager.Instance.ResetCoinsSec();
                Invoke("UpdateUI", 0.5f);
                StartCoroutine(ForceSetCoinsToZero());
                prestigePanel.SetActive(false);

                GetComponentInParent<PrestigeEffect>().ShowEffect(PrestigeType.Guns, lastPrestigeGoldAmount);

                // reset WeaponBox
                GameEvents.WeaponBox.WeaponBoxManager.Instance.StopSpawning();
            }
        }

        /// <summary>
        /// Writes zero to coins, income and the coins text six times, every 0.5 seconds, for 3
        /// seconds in all.
        /// </summary>
        System.Collections.IEnumerator ForceSetCoinsToZero()
        {
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(0.5f);
                GameManager.Instance.TotalCoins = 0;
                GameManager.Instance.CoinsSec = 0;
                totalCoinsText.text = "0";
            }
        }

        void RemoveAllMinionsWithDelay()
        {
            Minion[] minions = FindObjectsOfType<Minion>();

            for (int i = 0; i < minions.Length; i++)
            {
                minions[i].GetCell().HideNumber(minions[i].GetCell());
                minions[i].GetCell().IsEmpty = true;
                Destroy(minions[i].gameObject);
            }
        }

        void ResetCanClickPrestigeButtonFlag()
        {
            canClickPrestigeButtonFlag = true;
        }

        public void CheckPrestigeBtnAvailability()
        {
            // The button appears from minion 9, or from the start once any prestige has been made.
            // Nothing here hides it again.
            if (MinionsManager.Instance.LastUnlockedMinion >= 9)
            {
                prestigeButton.SetActive(true);
            }

            if (PlayerPrefs.GetInt("GoldPrestigeWasActivated") == 1)
            {
                prestigeButton.SetActive(true);
            }
        }

        // premium restart
        public void OnClick_OpenPremiumPrestigePanel()
        {
            premiumPrestigePanel.SetActive(true);
            preminumGunsPartsText.text = Utilities.NiceCurrencyFormat(goldAfterPrestige);
            spentTicketsBtnImage.sprite = tickets.GetTicketsCount() >= 50 ? spentTicketsActiveSpr : spentTicketsUnactiveSpr;
            spentTicketsBtnImage.GetComponent<Button>().enabled = tickets.GetTicketsCount() >= 50;
        }

        /// <summary>
        /// Adds the payout and takes 50 tickets without resetting minions, coins or upgrades. The
        /// ticket count is checked only when the panel opens, through the button state.
        /// </summary>
        public void OnClick_PremiumPrestige()
        {
            successPremiumPrestigeGunsPartsText.text = "YOUR GUNS PARTS: \n " + Utilities.NiceCurrencyFormat(goldAfterPrestige);
            tickets.DecreaseTicketsCount(50);
            GameManager.Instance.TotalGold += goldAfterPrestige;
            successPremiumPrestigePanel.SetActive(true);
        }

        public void OnClick_SuccessPremiumPrestige()
        {
            successPremiumPrestigePanel.SetActive(false);
            premiumPrestigePanel.SetActive(false);
            prestigePanel.SetActive(false);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Instant50TicketsPrestige);
        }

        public void OnClick_DestroyWeaponsWithBoost()
        {
            // A video is shown only when one is available, and the prestige runs right away either
            // way. OnVideoWatched records analytics only.
            if(AdsManager.Instance.IsVideoAvailable())
            {
                AdsManager.Instance.ShowRewardedVideo(VideoType.PrestigeBoost);
            }

            areYouSurePanel.SetActive(false);
            OnClick_Prestige();
        }

        public void OnVideoWatched()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_PrestigeBoost);

            Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_prestige");
        }
    }
}
