/*
 * Runs the tank prestige. TotalStars counts tanks built, and tankPrestigesList holds each tank
 * level's gun-parts cost and boost multiplier, so index TotalStars-1 is the current level and
 * index TotalStars the next one. UpdateUI, first run 0.5 s after Start, shows the star count and
 * the current and next boost, and enables the build button only when TotalGold covers the next
 * cost. OnClick_CompletelyRestartGame spends that cost, wipes coins, coin upgrades and minions,
 * advances TotalStars and plays PrestigeEffect. GetXFactor exposes the current multiplier through
 * the static Instance.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace Prestige
{
    public class StarsPrestige : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. If several instances exist, the last Awake to run wins.
        /// </summary>
        public static StarsPrestige Instance;

        [SerializeField]
        private Text starsCountText;
        [SerializeField]            // UPGRADES TEXTS:
        private Text currentBoostText;
        [SerializeField]
        private Text nextBoostText;
        [SerializeField]
        private Image completelyRestartButtonImage;
        [SerializeField]
        private Sprite activeRestartBtnSprite;
        [SerializeField]
        private Sprite unactiveRestartBtnSprite;

        [SerializeField]
        private List<TankPrestige> tankPrestigesList;

        [SerializeField]
        private Text completelyRestartPriceText;

        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private Text useXGunsPartsToBuildATank;

        /// <summary>
        /// Blocks repeat prestige clicks for 2 s after each one.
        /// </summary>
        private bool canClickPrestigeButtonFlag = true;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            Invoke("UpdateUI", 0.5f);
        }

        public void UpdateUI()
        {
            starsCountText.text = GameManager.Instance.TotalStars.ToString() + "/" + 20;
            if (GameManager.Instance.TotalStars == 0)
            {
                currentBoostText.text = "x1";
            }
            else
            {
                // Example: TotalStars 3 shows tankPrestigesList[2].Xfactor as the current boost.
                // With no tanks the boost is x1.
                currentBoostText.text = "x" + Utilities.NiceCurrencyFormat(tankPrestigesList[GameManager.Instance.TotalStars-1].Xfactor, 2);
            }

            if (GameManager.Instance.TotalStars == 0)
            {
                // With no tanks, the next boost and cost are fixed texts, not read from
                // tankPrestigesList[0].
                nextBoostText.text = "x10";
                useXGunsPartsToBuildATank.text = "USE <color=#FFD88E>1000 GUN PARTS</color> TO BUILD A TANK";
            }
            else if (GameManager.Instance.TotalStars < tankPrestigesList.Count)
            {
                nextBoostText.text = "x" + Utilities.NiceCurrencyFormat(tankPrestigesList[GameManager.Instance.TotalStars].Xfactor, 2);
                useXGunsPartsToBuildATank.text = "USE <color=#FFD88E>" + Utilities.NiceCurrencyFormat(tankPrestigesList[GameManager.Instance.TotalStars].GunsPartCost, 2) + " GUN PARTS</color> TO BUILD A TANK";
            }
            else
            {
                // TotalStars at or past the list length means every tank level is built.
                nextBoostText.text = "MAX";
                useXGunsPartsToBuildATank.text = string.Empty;
            }

            // UPGRADE RESTART COST BUTTON:
            if (GameManager.Instance.TotalStars < tankPrestigesList.Count)
            {
                completelyRestartButtonImage.gameObject.SetActive(true);
                // The sprite, raycast target and Button all share one test, TotalGold >= next
                // cost. For example, a cost of 5000 with 4000 gold gives the inactive sprite and a
                // button that ignores clicks.
                completelyRestartButtonImage.sprite = GameManager.Instance.TotalGold >= tankPrestigesList[GameManager.Instance.TotalStars].GunsPartCost ? activeRestartBtnSprite : unactiveRestartBtnSprite;
                completelyRestartButtonImage.raycastTarget = GameManager.Instance.TotalGold >= tankPrestigesList[GameManager.Instance.TotalStars].GunsPartCost;
                completelyRestartButtonImage.GetComponent<Button>().interactable = GameManager.Instance.TotalGold >= tankPrestigesList[GameManager.Instance.TotalStars].GunsPartCost;
                completelyRestartPriceText.text = Utilities.NiceCurrencyFormat(tankPrestigesList[GameManager.Instance.TotalStars].GunsPartCost, 2);
            }
            else
            {
                completelyRestartButtonImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// ContextMenu lets this run from the Inspector as well as from the button.
        /// </summary>
        [ContextMenu("Completely Restart Game")]
        public void OnClick_CompletelyRestartGame()
        {
            if (canClickPrestigeButtonFlag)
            {
                canClickPrestigeButtonFlag = false;
                Invoke("ResetCanClickPrestigeFlag", 2f);
                // Must run before TotalStars++ so that the cost charged is the one for the tank
                // being built. Coins are then zeroed by adding their negative, coins per second
                // reset (AddCoinsSec would only halve it).
                GameManager.Instance.TotalGold -= tankPrestigesList[GameManager.Instance.TotalStars].GunsPartCost;        // SUBTRACT GOLD
                double coins = GameManager.Instance.TotalCoins;
                GameManager.Instance.AddCoins(-coins);  // SUBTRACT COINS
                GameManager.Instance.ResetCoinsSec();  // SUBTRACT COINS/SEC
                GameManager.Instance.TotalStars++;
                // Minions are removed twice, at 0.5 s and at 1 s. The second pass removes any
                // Minion that exists at that moment.
                Invoke("RemoveAllMinionsWithDelay", 0.5f);
                Invoke("RemoveAllMinionsWithDelay", 1f);
                MinionsManager.Instance.LastUnlockedMinion = 0;
                Upgrades.UpgradesManager.Instance.ResetAllCoinsUpgrades();
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.RestartTheGameFor1000Gold);
                Clicker.Instance.ResetTimerAfterPrestige();
                GameEvents.WeaponBox.WeaponBoxManager.Instance.StopSpawning();
                UpdateUI();
                panel.SetActive(false);
                // Needs a PrestigeEffect on this object or a parent. The tank result ignores the
                // gun-parts argument.
                GetComponentInParent<PrestigeEffect>().ShowEffect(PrestigeType.Tanks);
            }
        }

        /// <summary>
        /// Frees each minion's cell, hiding its number and marking it empty, before destroying the
        /// minion object.
        /// </summary>
        private void RemoveAllMinionsWithDelay()
        {
            Minion[] minions = FindObjectsOfType<Minion>();
            for (int i = 0; i < minions.Length; i++)
            {
                minions[i].GetCell().HideNumber(minions[i].GetCell());
                minions[i].GetCell().IsEmpty = true;
                Destroy(minions[i].gameObject);
            }
        }

        private void ResetCanClickPrestigeFlag()
        {
            canClickPrestigeButtonFlag = true;
        }

        /// <summary>
        /// Returns the multiplier of the latest tank built, or 1 when no tank exists. For example,
        /// TotalStars 3 returns tankPrestigesList[2].Xfactor.
        /// </summary>
        public double GetXFactor()
        {
            if(GameManager.Instance.TotalStars > 0)
            {
                return tankPrestigesList[GameManager.Instance.TotalStars - 1].Xfactor;
            }
            else
            {
                return 1;
            }
        }

        public double GetGunsPartsCost()
        {
            // Returns the cost of the latest tank built. Expects TotalStars to be at least 1.
            return tankPrestigesList[GameManager.Instance.TotalStars - 1].GunsPartCost;
        }

        public int GetTanksListCount()
        {
            // The number of tank levels, which is the TotalStars value the UI treats as MAX.
            return tankPrestigesList.Count;
        }
    }

    /// <summary>
    /// One tank level: its gun-parts price and the boost multiplier shown and returned once it is
    /// built.
    /// </summary>
    [Serializable]
    public class TankPrestige
    {
        public int GunsPartCost;
        public double Xfactor;
    }
}
