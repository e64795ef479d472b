/*
 * Counts up toward the next piñata, filling the slider and showing the time left. When the limit
 * is reached, it asks Pinata to start its effect once. The count then stays frozen until Pinata
 * calls ResetTimer after the speed-up, which also stops the random colours that StartBlinking
 * began.
 */
using UnityEngine;
using UnityEngine.UI;
using GameEvents.WeaponBox;
using DG.Tweening;

namespace Pinata
{
    public class Timer : MonoBehaviour
    {
        [SerializeField] private Text timerText;
        [SerializeField] private Image sliderImg;
        [SerializeField] private Color greenSliderColor;

        private float currTimer;
        private bool effectActivated;
        private bool botStoppingTimer;

        /// <summary>
        /// This is the default limit in seconds, replaced 0.5 seconds after Start by the storm
        /// interval from the upgrade at index 10.
        /// </summary>
        private float timer = 300f;

        private void Start()
        {
            Invoke("SetTimer", 0.5f);
        }

        void SetTimer()
        {
            timer = Upgrades.UpgradesManager.Instance.Upgrades[10].GetComponent<Upgrades.For_Gems.MoreStorms>().GetTimeBetweenStorms();
        }

        private void Update()
        {
            if (botStoppingTimer)
            {
                return;
            }

            // With a 300 s limit and 120 s counted, the text shows 03:00 left and the slider is
            // 0.4 full.
            if (currTimer < timer)
            {
                if (!effectActivated)
                {
                    timerText.text = "Piñata time " + TimeFormatFromFloat(timer - currTimer);

                    currTimer += Time.deltaTime;
                    sliderImg.fillAmount = currTimer / timer;
                }
            }
            else
            {
                if(!effectActivated)
                {
                    // Set before calling Pinata so the request goes out once, not on every frame.
                    effectActivated = true;
                    GetComponent<Pinata>().AllowToStartEffect();
                }
            }
        }

        /// <summary>
        /// Example: 125.4 gives "02:05"; minutes wrap at 60. Seconds are floored like the minutes,
        /// so 59.6 seconds shows as "00:59".
        /// </summary>
        string TimeFormatFromFloat(float value)
        {
            string time_sec = System.Math.Floor(value % 60).ToString("00");
            string time_min = (System.Math.Floor((value / 60)) % 60).ToString("00");

            return time_min + ":" + time_sec;
        }

        public void ResetTimer()
        {
            currTimer = 0;
            effectActivated = false;

            CancelInvoke("SetRandomColor");
            sliderImg.color = greenSliderColor;
        }

        public void StartBlinking()
        {
            InvokeRepeating("SetRandomColor", 0.25f, 0.25f);
        }

        private void SetRandomColor()
        {
            sliderImg.color = new Color(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f));
        }

        /// <summary>
        /// While this flag is set, Update returns early, so neither the count nor the display
        /// changes.
        /// </summary>
        public void StopTimerFromBot()
        {
            botStoppingTimer = true;
        }

        public void StartTimerFromBot()
        {
            botStoppingTimer = false;
        }
    }
}
