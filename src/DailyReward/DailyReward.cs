using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DailyReward
{
    /// <summary>
    /// Daily reward that grants the last unlocked minion once per 24h timer. The day index and each
    /// day's minion are kept in PlayerPrefs.
    /// </summary>
    public class DailyReward : MonoBehaviour
    {
        [SerializeField] private GameObject rewardAvailable;
        [SerializeField] private GameObject rewardNotAvailable;
        [SerializeField] private List<Reward> rewardsLst;
        
        [SerializeField] private GameObject dailyRewardButton; //should be turned on later
        [SerializeField] private Image rewardMinionImage;
        [SerializeField] private Text rewardMinionNameText;
        [SerializeField] private Text currentDayText1;
        [SerializeField] private Text currentDayText2;

        private bool isAvailable;
        private int currentDay;
        
        private void Start()
        {
            // Delayed by 3 seconds, likely so MinionsManager has loaded LastUnlockedMinion before
            // it is read.
            Invoke("Init", 3f);
        }

        /*
         * If player closed the app, we should display current reward and last unlocked minion
         */
        private void Init()
        {
            currentDay = PlayerPrefs.GetInt("DailyRewardCurrentDay");
            DisplayCurrentDay();

            // The button appears only once the minion at index 6 or higher has been unlocked.
            if (MinionsManager.Instance.LastUnlockedMinion >= 6)
            {
                DisplayRewardButton();
            }
        }

        /*
         * This function will be called when 6th minion will be unlocked
         */
        [ContextMenu("Display Reward Button")]
        public void DisplayRewardButton()
        {
            dailyRewardButton.SetActive(true);
            // On day 0 the first reward is available at once, without waiting for the timer.
            if (currentDay == 0)
            {
                isAvailable = true;
                DisplayAvailableReward();
                DisplayCurrentDay();
            }
        }
        
        /*
         * Set sprites for reward items depend on which day player currently is on
         * Example: current day = 3, so player can get minion on 3rd day. So on the panel we should
         * Set reward sprite on index = 3. Days with index < 3 should be grayed out
         */
        public void RearrangeDaysItems(bool userJustWasRewarded)
        {
            // Each item below currentDay shows the minion saved when that day was claimed. The
            // current item shows the next reward. Later items show the minion after the last
            // unlocked one, or the last one when no later minion exists.
            for (int i = 0; i < rewardsLst.Count; i++)
            {
                // Mark items corresponding to previous days as "reward was given"
                if (i < currentDay)
                {
                    // Written by OnClick_Claim under the same key; a day that was never saved
                    // reads index 0.
                    string key = "DailyRewardMinion" + i;
                    int minionIndex = PlayerPrefs.GetInt(key);
                    rewardsLst[i].MarkRewardWasGiven(MinionsManager.Instance.Sprites[minionIndex]);

                }
                else if (i == currentDay)
                {
                    // Set reward items as available
                    if (!userJustWasRewarded)
                    {
                        rewardsLst[i].SetReward(MinionsManager.Instance.Sprites[MinionsManager.Instance.LastUnlockedMinion]);
                    }
                    else
                    {
                        rewardsLst[i].SetReward(MinionsManager.Instance.Sprites[Mathf.Min(MinionsManager.Instance.LastUnlockedMinion + 1, MinionsManager.Instance.Sprites.Count - 1)]);
                    }
                }
                else
                {
                    if (MinionsManager.Instance.LastUnlockedMinion < MinionsManager.Instance.Sprites.Count - 1)
                    {
                        rewardsLst[i].SetReward(MinionsManager.Instance.Sprites[MinionsManager.Instance.LastUnlockedMinion + 1]);
                    }
                    else
                    {
                        rewardsLst[i].SetReward(MinionsManager.Instance.Sprites[MinionsManager.Instance.LastUnlockedMinion]);
                    }
                }
            }
            
            if (isAvailable)
            {
                DisplayAvailableReward();
            }
        }
        
        /*
         * If player have collected today reward, then when he reopen panel
         * he should see "No rewards available" image
         */
        public void OnPanelOpen()
        {
            if (isAvailable)
            {
                DisplayAvailableReward();
            }
            else
            {
                rewardAvailable.SetActive(false);
                rewardNotAvailable.SetActive(true);
                RearrangeDaysItems(false);
            }
        }

        private void DisplayCurrentDay()
        {
            // Shows the day of the next reward, counted from 1: day index 0 shows "1", and after the
            // first claim index 1 shows "2".
            int day = 0;
            if (currentDay == 0)
            {
                day = 1;
            }
            else
            {
                day = currentDay + 1;
            }

            currentDayText1.text = day.ToString();
            currentDayText2.text = day.ToString();
        }
        
        /*
         * If timer has end, we allow to get reward
         * Display minion which we can get today
         * Name of minion
         */
        public void OnTimerEnded()
        {
            isAvailable = true;
            DisplayAvailableReward();
        }
        
        private void DisplayAvailableReward()
        {
            rewardNotAvailable.SetActive(false);
            rewardAvailable.SetActive(true);

            rewardMinionImage.sprite = MinionsManager.Instance.Sprites[MinionsManager.Instance.LastUnlockedMinion];
            rewardMinionNameText.text = "#" + MinionsManager.Instance.LastUnlockedMinion;
        }

        /// <summary>
        /// The order matters: the minion is saved under the old day index before currentDay is
        /// incremented, because RearrangeDaysItems looks up past days by that index.
        /// </summary>
        public void OnClick_Claim()
        {
            //Reset daily reward timer +24h
            GetComponent<Timer>().Add24HoursToTimer();
            
            //Prohibit player to get this reward until timer ends
            isAvailable = false;
            
            //Display image "no rewards available"
            rewardAvailable.SetActive(false);
            rewardNotAvailable.SetActive(true);

            // Save => Because we should rearrange items later
            string key = "DailyRewardMinion" + currentDay;
            int minionIndex = MinionsManager.Instance.LastUnlockedMinion;
            PlayerPrefs.SetInt(key, minionIndex);
            
            // Increase reward day
            currentDay++;
            
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.DailyReward_Day, currentDay);
            SoundManager.Instance.PlaySound(Sounds.AchievementUnlocked);
            // Spawning is deferred to MinionSpawner, which waits for a free map cell.
            GetComponent<MinionSpawner>().AllowToSpawn(MinionsManager.Instance.LastUnlockedMinion);
            
            RearrangeDaysItems(true);
            DisplayCurrentDay();
            
            // Saved last, so the stored day changes only after the claim has fully gone through.
            PlayerPrefs.SetInt("DailyRewardCurrentDay", currentDay);
        }
    }
}
