/*
 * Sells the gamer and master bundles. Init reveals the offer button once the player has
 * progressed. Closing the welcome-back panel opens the offer selection 1 s later, if ads are not
 * removed and DontShowForNextHours allows it. The select, pack and success panels fill their texts
 * from the GamerBundle and MasterBundle settings plus amounts computed at call time. Store
 * callbacks route each purchase to a GiveReward method, which shows the success panel, grants
 * X-Coins, coins, tickets and gun parts (tanks too for the master bundle) and removes ads.
 */
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
using UnityEngine;

namespace Purchase
{
    public class SpecialOffer : MonoBehaviour
    {
        /// <summary>
        /// Reward settings and pack texts. Values set in the Inspector replace the field defaults.
        /// </summary>
        public GamerBundle GamerBundle;
        public MasterBundle MasterBundle;
        public GameObject ButtonOnScene;

        [Space]
        [SerializeField]
        private GameObject selectOfferPanel;
        [SerializeField]
        private Animator selectOfferAnimator;

        [Space]
        [Header("Gamer_UI")]
        [SerializeField]
        private GameObject gamerPanel;
        [SerializeField]
        private Text gamerXCoinsText;
        [SerializeField]
        private Text gamerCoinsText;
        [SerializeField]
        private Text gamerTicketsText;
        [SerializeField]
        private Text gamerGunsPartsText;
        [SerializeField]
        private Text gamerTanksText;

        [Header("Master_UI")]
        [SerializeField]
        private GameObject masterPanel;
        [SerializeField]
        private Text masterXCoinsText;
        [SerializeField]
        private Text masterCoinsText;
        [SerializeField]
        private Text masterTicketsText;
        [SerializeField]
        private Text masterGunsPartsText;
        [SerializeField]
        private Text masterTanksText;

        [Header("Success_UI")]
        [SerializeField]
        private GameObject successPanel;
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text successXCoinsText;
        [SerializeField]
        private Text successCoinsText;
        [SerializeField]
        private Text successTicketsText;
        [SerializeField]
        private Text successGunsPartsText;
        [SerializeField]
        private Text successTanksText;

        /// <summary>
        /// Receives the tickets from both bundles.
        /// </summary>
        [SerializeField]
        private Tickets.Tickets tickets;

        private void Start()
        {
            Invoke("Init", 1.5f);
        }

        /// <summary>
        /// Runs 1.5 s after Start. The offer button appears once the last unlocked minion index is
        /// at least 5 (as on its discovery), or the player holds any gun parts or has any tank.
        /// </summary>
        private void Init()
        {
            if (MinionsManager.Instance.LastUnlockedMinion >= 5 || GameManager.Instance.TotalGold>0
                  || GameManager.Instance.TotalStars > 0)
            {
                ButtonOnScene.SetActive(true);
            }
        }

        /// <summary>
        /// Fills the two summary cards. ShowSelectOfferPanel also calls it, so the values reflect
        /// the current minions before the panel opens.
        /// </summary>
        public void OnClick_OpenSelectOfferPanel()
        {
            gamerXCoinsText.text = GamerBundle.XCoins.ToString();
            gamerCoinsText.text = Utilities.NiceCurrencyFormat(GetGamerBundleCoins(), 2);
            gamerTicketsText.text = GamerBundle.Tickets.ToString();
            gamerGunsPartsText.text = GetGamerBundleGunsPartsString();
            gamerTanksText.text = GamerBundle.Tanks.ToString();

            masterXCoinsText.text = MasterBundle.XCoins.ToString();
            masterCoinsText.text = Utilities.NiceCurrencyFormat(GetMasterBundleCoins(), 2);
            masterTicketsText.text = MasterBundle.Tickets.ToString();
            masterGunsPartsText.text = GetMasterBundleGunsPartsString();
            masterTanksText.text = MasterBundle.Tanks.ToString();
        }

        public void OnClick_OpenGamerPack()
        {
            // Each pack text is built when the pack opens, so coin amounts follow the minions
            // present at that time.
            GamerBundle.XCoinsText.text =  GamerBundle.XCoins.ToString() + " X-Coins";
            GamerBundle.CoinsText.text = Utilities.NiceCurrencyFormat(GetGamerBundleCoins(), 2) + " Coins";
            GamerBundle.TicketsText.text = GamerBundle.Tickets.ToString() + " Tickets";
            GamerBundle.GunsPartsText.text = GetGamerBundleGunsPartsString() + " Gun Parts";
            GamerBundle.TanksText.text = GamerBundle.Tanks.ToString();
        }

        public void OnClick_OpenMasterPack()
        {
            MasterBundle.XCoinsText.text = MasterBundle.XCoins.ToString() + " X-Coins";
            MasterBundle.CoinsText.text = Utilities.NiceCurrencyFormat(GetMasterBundleCoins(), 2) + " Coins";
            MasterBundle.TicketsText.text = MasterBundle.Tickets.ToString() + " Tickets";
            MasterBundle.GunsPartsText.text = GetMasterBundleGunsPartsString() + " Gun Parts";
            MasterBundle.TanksText.text = MasterBundle.Tanks.ToString() + " Tank";
        }

        /// <summary>
        /// Sums GetProduceCoinsValue over every Minion in the scene and scales the total. For
        /// example, minions producing 10 and 30 give 2400 with the default multiplier 60, and 12000
        /// with the master's 300. The sum is recomputed on each call, so shown and granted amounts
        /// follow the minions at that moment.
        /// </summary>
        private double GetGamerBundleCoins()
        {
            double coinsToGive = 0;
            Minion[] minions = FindObjectsOfType<Minion>();
            for (int i = 0; i < minions.Length; i++)
            {
                coinsToGive += minions[i].GetProduceCoinsValue();
            }
            return coinsToGive * GamerBundle.CoinsMultiplier;
        }

        /// <summary>
        /// Fixed at 25000. GetGamerBundleGunsPartsString returns the matching text "25k", and the
        /// two must stay equal.
        /// </summary>
        private double GetGamerBundleGunsParts()
        {
            return 25000;
        }

        private string GetGamerBundleGunsPartsString()
        {
            return "25k";
        }

        private double GetMasterBundleCoins()
        {
            double coinsToGive = 0;
            Minion[] minions = FindObjectsOfType<Minion>();
            for (int i = 0; i < minions.Length; i++)
            {
                coinsToGive += minions[i].GetProduceCoinsValue();
            }
            return coinsToGive * MasterBundle.CoinsMultiplier;
        }

        /// <summary>
        /// At least 100000, otherwise double the current gun parts. For example, 80000 gives 100000
        /// and 150000 gives 300000.
        /// </summary>
        private double GetMasterBundleGunsParts()
        {
            double gunsParts = 0;
            if (GameManager.Instance.TotalGold <= 100000)
                gunsParts = 100000;
            else
                gunsParts = GameManager.Instance.TotalGold * 2;

            return gunsParts;
        }

        /// <summary>
        /// Repeats the GetMasterBundleGunsParts rule. Only the 100000 floor is shown as "100k";
        /// larger values use NiceCurrencyFormat.
        /// </summary>
        private string GetMasterBundleGunsPartsString()
        {
            double gunsParts = 0;
            if (GameManager.Instance.TotalGold <= 100000)
                gunsParts = 100000;
            else
                gunsParts = GameManager.Instance.TotalGold*2;

            if (gunsParts <= 100000)
            {
                return "100k";
            }
            else
            {
                return Utilities.NiceCurrencyFormat(gunsParts, 2);
            }
        }

        /// <summary>
        /// Shows the success panel with the gamer amounts, then grants them. The tanks row is
        /// hidden because this reward adds no stars.
        /// </summary>
        public void GiveRewardForGamerBundle()
        {
            successPanel.SetActive(true);
            titleText.text = "GAMER BUNDLE PURCHASED SUCCESSFULLY!";
            // Closes the gamer pack panel 1 s after the success panel opens.
            Invoke("HideGamerPanelWithDelay", 1f);
            SoundManager.Instance.PlaySound(Sounds.GotGift);
            successXCoinsText.text = GamerBundle.XCoins.ToString() + " X-Coins";
            successCoinsText.text = Utilities.NiceCurrencyFormat(GetGamerBundleCoins(), 2) + " Coins";
            successTicketsText.text = GamerBundle.Tickets.ToString() + " Tickets";
            successGunsPartsText.text = GetGamerBundleGunsPartsString() + " Gun Parts";
            successTanksText.transform.parent.gameObject.SetActive(false);
            GameManager.Instance.AddGems(GamerBundle.XCoins);
            // Coins are recomputed here from the same minions as the text above, so both match
            // within this call.
            GameManager.Instance.AddCoins(GetGamerBundleCoins());
            tickets.AddTickets(GamerBundle.Tickets);
            // TotalGold holds gun parts. The 25000 is cast to int before adding.
            GameManager.Instance.TotalGold += (int)GetGamerBundleGunsParts();
            AdsManager.Instance.RemoveAdsOnMakeAnyPurchase();
        }

        private void HideGamerPanelWithDelay()
        {
            gamerPanel.SetActive(false);
        }

        /// <summary>
        /// Follows the same flow as the gamer reward, but also shows the gun-parts and tanks rows
        /// and adds tanks to TotalStars.
        /// </summary>
        public void GiveRewardForMasterBundle()
        {
            successPanel.SetActive(true);
            titleText.text = "MASTER BUNDLE PURCHASED SUCCESSFULLY!";
            Invoke("HideMasterPanelWithDelay", 1f);
            SoundManager.Instance.PlaySound(Sounds.GotGift);
            successXCoinsText.text = MasterBundle.XCoins.ToString() + " X-Coins";
            successCoinsText.text = Utilities.NiceCurrencyFormat(GetMasterBundleCoins(), 2) + " Coins";
            successTicketsText.text = MasterBundle.Tickets.ToString() + " Tickets";
            successGunsPartsText.transform.parent.gameObject.SetActive(true);
            successGunsPartsText.text = GetMasterBundleGunsPartsString() + " Gun Parts";
            successTanksText.transform.parent.gameObject.SetActive(true);
            successTanksText.text = MasterBundle.Tanks.ToString() + " Tank";
            GameManager.Instance.AddGems(MasterBundle.XCoins);
            GameManager.Instance.AddCoins(GetMasterBundleCoins());
            tickets.AddTickets(MasterBundle.Tickets);
            GameManager.Instance.TotalGold += (int)GetMasterBundleGunsParts();
            // Adds MasterBundle.Tanks while TotalStars is below the tank list length minus 2,
            // otherwise exactly the levels left. With 20 levels and the default 3 tanks, 17 stars
            // become 20, 18 become 20 and 20 stay 20.
            if (GameManager.Instance.TotalStars < Prestige.StarsPrestige.Instance.GetTanksListCount() - 2)
            {
                GameManager.Instance.TotalStars += MasterBundle.Tanks;
            }
            else
            {
                int tanks = Prestige.StarsPrestige.Instance.GetTanksListCount() - GameManager.Instance.TotalStars;
                GameManager.Instance.TotalStars += tanks;
            }
            AdsManager.Instance.RemoveAdsOnMakeAnyPurchase();
        }

        private void HideMasterPanelWithDelay()
        {
            masterPanel.SetActive(false);
        }

        /// <summary>
        /// Store callback. The reward depends only on which of the two methods is bound, not on the
        /// Product passed in.
        /// </summary>
        public void OnSuccessfulPurchaseGamerBundle(Product p)
        {
            GiveRewardForGamerBundle();
        }

        public void OnSuccessfulPurchaseMasterBundle(Product p)
        {
            GiveRewardForMasterBundle();
        }

        public void OnClick_CloseWelcomeBackPanel()
        {
            // Delays the offer by 1 s after the welcome-back panel closes.
            Invoke("ShowSelectOfferPanel", 1f);
        }

        private void ShowSelectOfferPanel()
        {
            // GetInt returns 0 for a missing key, so players without the RemoveAds key also
            // qualify.
            if(PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                // Expects a DontShowForNextHours on this GameObject. Show afterwards sets its note
                // and mark from the same state.
                if (GetComponent<DontShowForNextHours>().CanShow())
                {
                    OnClick_OpenSelectOfferPanel();
                    selectOfferPanel.SetActive(true);
                    selectOfferAnimator.SetTrigger("Forward");
                    GetComponent<DontShowForNextHours>().Show();
                }
            }
        }
    }

    /// <summary>
    /// Tanks is read only for the pack text. GiveRewardForGamerBundle adds no stars.
    /// </summary>
    [Serializable]
    public class GamerBundle
    {
        [Header("UI")]
        public Text XCoinsText;
        public Text CoinsText;
        public Text TicketsText;
        public Text GunsPartsText;
        public Text TanksText;

        [Space]
        [Header("Reward")]
        public int XCoins = 500;
        public double CoinsMultiplier = 60;
        public int Tickets = 150;
        public int Tanks = 1;
    }

    /// <summary>
    /// Tanks is added to TotalStars by GiveRewardForMasterBundle while enough tank levels remain.
    /// </summary>
    [Serializable]
    public class MasterBundle
    {
        public Text XCoinsText;
        public Text CoinsText;
        public Text TicketsText;
        public Text GunsPartsText;
        public Text TanksText;

        [Space]
        [Header("Reward")]
        public int XCoins = 2500;
        public double CoinsMultiplier = 300;
        public int Tickets = 500;
        public int Tanks = 3;
    }
}
