/*
 * Counts down to the next daily reward and stores the end time in PlayerPrefs under
 * "TimeToNextDailyReward" as a DateTime.ToBinary string. Claiming calls Add24HoursToTimer, and
 * Update then refreshes the texts, slider and video button every frame. When the time runs out,
 * OnTimerEnd tells the DailyReward component on the same GameObject that the reward is available.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DailyReward
{
    public class Timer : MonoBehaviour
    {
        [SerializeField] private Text timer1Text;
        [SerializeField] private Text timer2Text;
        [SerializeField] private Image timerSliderImage;
        [SerializeField] private GameObject watchVideoBtn;
        [SerializeField] private GameObject reduceTimerLabel;

        private bool isActivated;
        private DateTime timeToEnd;

        private void Start()
        {
            // A stored end time still in the future resumes the countdown. One already past ends
            // the timer at once, so a reward that came due while the app was closed is offered.
            // With no stored key, the timer stays inactive.
            if (PlayerPrefs.HasKey("TimeToNextDailyReward"))
            {
                long binary = Convert.ToInt64(PlayerPrefs.GetString("TimeToNextDailyReward"));
                timeToEnd = DateTime.FromBinary(binary);
                
                if ((DateTime.FromBinary(binary) - DateTime.Now).TotalSeconds > 0)
                {
                    isActivated = true;
                }
                else
                {
                    //Turn off timer
                    OnTimerEnd();
                }
            }
        }

        public void Add24HoursToTimer()
        {
            isActivated = true;
            timeToEnd = DateTime.Now.AddHours(24);
            PlayerPrefs.SetString("TimeToNextDailyReward", timeToEnd.ToBinary().ToString());

        }
        
        private void Update()
        {
            if (isActivated)
            {
                TimeSpan timeToNextReward = timeToEnd - DateTime.Now;
                
                timer1Text.text = Utilities.NiceReadableHoursMinutes(timeToNextReward);
                timer2Text.text = Utilities.NiceReadableHoursMinutes(timeToNextReward);
                // The fill is the share of a day left: 12 hours remaining gives 43200 / 86400 =
                // 0.5.
                timerSliderImage.fillAmount = (float)timeToNextReward.TotalSeconds / 86400;
                // TimeSpan.Hours is only the hours component: 4 h 59 min gives 4 and hides the
                // button, while 5 h 0 min gives 5 and shows it.
                watchVideoBtn.SetActive((timeToNextReward.Hours > 4));
                reduceTimerLabel.SetActive((timeToNextReward.Hours > 4));

                if (timeToNextReward.TotalSeconds < 0)
                {
                    OnTimerEnd();
                }
            }
        }

        private void OnTimerEnd()
        {
            isActivated = false;
            GetComponent<DailyReward>().OnTimerEnded();
            timer1Text.text = "REWARD";
        }

        public void OnClick_WatchVideo()
        {
            AdsManager.Instance.ShowRewardedVideo(VideoType.ReduceDailyTimer);
        }
        
        public void OnVideoWatched()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_ReduceDailyTime);
            // Moves the end time 4 hours earlier in memory only. It reaches PlayerPrefs through
            // SaveDate on pause or quit, unless the next Add24HoursToTimer replaces it first.
            timeToEnd = timeToEnd.AddHours(-4);
        }
        
        public DateTime GetTimeToEnd()
        {
            return timeToEnd;
        }
        
        private void OnApplicationQuit()
        {
            SaveDate();
        }
        
        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                SaveDate();
            }
        }
        
        private void SaveDate()
        {
            if (isActivated)
            {
                PlayerPrefs.SetString("TimeToNextDailyReward", timeToEnd.ToBinary().ToString());
            }
        }
    }
}
