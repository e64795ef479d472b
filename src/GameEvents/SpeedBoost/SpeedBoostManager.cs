/*
 * Grants a temporary double game speed after a rewarded video. OnVideoWatched shows the shared
 * reward panel with onVideoEffectClose, which Start wires to OnVideoEffectClosed. Closing the
 * panel logs the click, sets Time.timeScale to 2 and schedules the return to 1. BoxesSpawner only
 * offers a speed box at timeScale 1, so no second one appears while a boost runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents.SpeedBoost
{
    public class SpeedBoostManager : MonoBehaviour
    {
        public System.Action onVideoEffectClose;
        [SerializeField]
        private Sprite rewardSprite;

        /// <summary>
        /// Seconds of boost. The same number goes into the panel text and the Invoke delay.
        /// </summary>
        private int speedBoostDuration = 120;

        void Start()
        {
            onVideoEffectClose += OnVideoEffectClosed;
        }

        [ContextMenu("On Video Watched")]
        public void OnVideoWatched()
        {
            Features.VideoWatchedEffect.Instance.ShowEffect("YOU GOT " + speedBoostDuration +" SECONDS X2 BOOST! Nice!", rewardSprite, onVideoEffectClose);
            Facebook.FacebookAnalyticsManager.TrackEvent("speedboostbox_shown");
        }

        public void OnVideoEffectClosed()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.speedBoxBoosterVideoClicked);

            StartSpeedBoost();
        }

        private void StartSpeedBoost()
        {
            Time.timeScale = 2;
            // Invoke counts scaled time, so the delay is scaled too: at timeScale 2 the boost lasts
            // the promised 120 real seconds.
            Invoke("StopSpeedBoost", speedBoostDuration * Time.timeScale);
        }

        private void StopSpeedBoost()
        {
            // Setting 1 also ends any other timeScale change made in the meantime, such as a
            // pause.
            Time.timeScale = 1;
        }
    }
}
