/*
 * Offers the player a rewarded video that lengthens a running bonus when it is close to expiring.
 * The magnet and faster-box components call ShowPanel and DisplaySecondsLeft every frame once
 * their timer drops under SecondsLeftToDisplayOffer. ShowPanel opens the panel at most once per
 * cooldown, the text follows only the bonus that opened it, and a finished video extends that
 * bonus. Closing the panel, or the count reaching zero, restarts a FrequencyTimerSec cooldown that
 * Update counts down while FeatureEnabled is set.
 */
using Facebook;
using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    public class ExtendBonusForVideo : MonoBehaviour
    {
        /// <summary>
        /// When false, Update never counts the cooldown down, so after the first showing
        /// readyToShow stays false and no later offer appears.
        /// </summary>
        public bool FeatureEnabled;

        public int FrequencyTimerSec;
        /// <summary>
        /// Remaining bonus seconds below which the bonus components start requesting the offer.
        /// </summary>
        public int SecondsLeftToDisplayOffer;

        [SerializeField] private GameObject panel;
        [SerializeField] private Text descriptionText;
        [SerializeField] private MagnetMerge magnetMerge;
        [SerializeField] private FasterWeaponDrop fasterWeaponDrop;
        [SerializeField] private DoubleCoinsProduction doubleCoinsProduction;
        [SerializeField] private Image iconImage;
        [SerializeField] private Sprite magnetSpr;
        [SerializeField] private Sprite fasterBoxesSpr;
        [SerializeField] private Sprite doubleProductionSpr;

        private float timer = 0;

        private BonusType bonusToExtend;
        /// <summary>
        /// Cleared when the panel is shown or closed, and set again by Update once timer runs out.
        /// </summary>
        private bool readyToShow = true;

        public enum BonusType
        {
            Magnet,
            FasterBoxes,
            DoubleCoinsProduction
        }

        public void ShowPanel(BonusType bonus)
        {
            if(CanShowPanel())
            {
                readyToShow = false;
                // Starting the cooldown here means that, with FrequencyTimerSec 60, no second
                // offer can open for 60 seconds of scaled game time after this one.
                timer = FrequencyTimerSec;
                bonusToExtend = bonus;
                panel.SetActive(true);
                panel.GetComponent<Animator>().SetTrigger("Appear");
            }
        }

        public void DisplaySecondsLeft(int seconds, BonusType bonus)
        {
            // Ignores calls for a different bonus, so two bonuses expiring together cannot
            // overwrite the text of the one on screen.
            if (bonusToExtend == bonus)
            {
                switch (bonusToExtend)
                {
                    case BonusType.Magnet:
                        descriptionText.text = "MAGNET WILL END IN: <color=#FB2020>" + seconds + " SECONDS</color>";
                        iconImage.sprite = magnetSpr;
                        break;
                    case BonusType.FasterBoxes:
                        descriptionText.text = "FASTER BOXES WILL END IN: <color=#FB2020>" + seconds + " SECONDS</color>";
                        iconImage.sprite = fasterBoxesSpr;
                        break;
                    case BonusType.DoubleCoinsProduction:
                        descriptionText.text = "X2 BOOST WILL END IN: <color=#FB2020>" + seconds + " SECONDS</color>";
                        iconImage.sprite = doubleProductionSpr;
                        break;
                }

                // Closes the offer once the bonus has run out, which also starts the cooldown.
                if (seconds <= 0)
                {
                    OnClick_Close();
                }
            }
        }

        private bool CanShowPanel()
        {
            // Requires the panel to be hidden, the cooldown to be over and more than 20 seconds
            // since the level loaded.
            if(!panel.activeInHierarchy && readyToShow && Time.timeSinceLevelLoad > 20)
            {
                return true;
            }

            return false;
        }

        private void Update()
        {
            if(FeatureEnabled && !readyToShow)
            {
                timer -= Time.deltaTime;
                if(timer <= 0)
                {
                    readyToShow = true;
                }
            }
        }

        /// <summary>
        /// Nothing happens when no video is available; the extension is applied in OnVideoWatched,
        /// not here.
        /// </summary>
        public void OnClick_WatchVideo()
        {
            if (AdsManager.Instance.IsVideoAvailable())
            {
                AdsManager.Instance.ShowRewardedVideo(VideoType.ExtendBonus);
            }
        }

        public void OnVideoWatched()
        {
            // Hides the panel without restarting the cooldown, unlike OnClick_Close; readyToShow
            // is still false from ShowPanel, and Update keeps counting down the timer set there.
            panel.SetActive(false);

            switch (bonusToExtend)
            {
                case BonusType.Magnet:
                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_ExtendMagnetBonus);
                    FacebookAnalyticsManager.TrackEvent("video_extend_magnet_bonus");
                    magnetMerge.ExtendBonus();
                    break;
                case BonusType.FasterBoxes:
                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_ExtendFasterBoxesBonus);
                    FacebookAnalyticsManager.TrackEvent("video_extend_faster_boxes_bonus");
                    fasterWeaponDrop.ExtendBonus();
                    break;
                case BonusType.DoubleCoinsProduction:
                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_ExtendX2BoostBonus);
                    FacebookAnalyticsManager.TrackEvent("video_extend_x2_boost_bonus");
                    doubleCoinsProduction.ExtendBonus();
                    break;
            }
        }
        public void OnClick_Close()
        {
            // Only acts on an open panel, so repeated calls from DisplaySecondsLeft with zero
            // seconds do not keep resetting the cooldown.
            if (panel.activeInHierarchy)
            {
                panel.SetActive(false);
                readyToShow = false;
                timer = FrequencyTimerSec; 
            }
        }
    }
}
