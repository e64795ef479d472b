/*
 * Offers a rewarded video when a coin upgrade can't be afforded, then holds back further offers
 * for a cooldown. NotEnoughCoins stores the amount and opens the panel. OnClick_WatchVideo asks
 * the ad manager for a video, and OnVideoWatched grants the stored amount through the reward
 * effect and closes the panel. Update counts the cooldown down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    public class UpgradeForVideoIfNotEnoughCoins : MonoBehaviour
    {
        /// <summary>
        /// The cooldown only runs while this is true. If it is false after an offer, readyToShow
        /// stays false and no further offers appear.
        /// </summary>
        public bool FeatureEnabled;

        [SerializeField] private GameObject panel;
        [SerializeField] private Text description;
        [SerializeField] private Text rewardEffectText;
        [SerializeField] private RewardEffect rewardEffect;

        /// <summary>
        /// Minimum seconds between two offers.
        /// </summary>
        public float FrequencySec = 60;
        private bool readyToShow = true;
        private float timer;
        private double reward;

        public void NotEnoughCoins(double notEnoughCoinsToUpgrade)
        {
            if (readyToShow)
            {
                // The flag is cleared before display, so repeat calls during the cooldown are
                // ignored even after the panel is closed.
                readyToShow = false;
                timer = FrequencySec;
                reward = notEnoughCoinsToUpgrade;
                DisplayPanel(reward);
            }
        }

        private void Update()
        {
            if (FeatureEnabled)
            {
                if (!readyToShow)
                {
                    // With FrequencySec 60, the next offer is allowed once about 60 seconds of
                    // frame time have passed.
                    timer -= Time.deltaTime;
                    if (timer <= 0f)
                    {
                        readyToShow = true;
                    }
                }
            }
        }

        private void DisplayPanel(double notEnoughCoinsToUpgrade)
        {
            panel.SetActive(true);
            panel.GetComponent<Animator>().SetTrigger("Appear");
            // The amount shown is whatever the caller passes. UpgradeUIItem passes the full
            // next-level price, not the shortfall.
            description.text = $"<color=#FFCE44>OUT OF MONEY?</color> GET INSTANT <color=#FFCE44>{notEnoughCoinsToUpgrade.NiceCurrencyFormat()}</color> FOR A VIDEO";
            SoundManager.Instance.PlaySound(Sounds.DoubleProductionWatched);
        }

        public void OnClick_WatchVideo()
        {
            if (AdsManager.Instance.IsVideoAvailable())
            {
                AdsManager.Instance.ShowRewardedVideo(VideoType.NotEnoughCoinsUpgrade);
            }
        }

        /// <summary>
        /// Grants the reward stored by the most recent NotEnoughCoins call.
        /// </summary>
        public void OnVideoWatched()
        {
            rewardEffectText.text = reward.NiceCurrencyFormat();
            rewardEffect.PlayRewardEffect(reward);
            panel.SetActive(false);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_NotEnoughCoinsUpgrade);
            Facebook.FacebookAnalyticsManager.TrackEvent("not_enough_coins_upgrade_for_rv");
        }

        public void OnCloseUpgradesPanel()
        {
            panel.SetActive(false);
        }

    }
}
