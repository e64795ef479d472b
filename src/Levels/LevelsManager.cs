/*
 * Tracks the player's level and the points earned toward the next one. Start builds a list of
 * point thresholds, one per level index, and AddPoints fills the progress bar until the current
 * threshold is reached. The manager then locks into a tap-to-level-up state that ignores new
 * points. Tapping opens a reward panel, and both collecting and watching a video, which triples
 * the rewards, go through IncreaseLevel. That clears the points and advances the level. While
 * levels are disabled, points are ignored and the getters return 0, but the stored values are
 * kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook;

namespace Levels 
{
    public class LevelsManager : MonoBehaviour
    {
        public static LevelsManager Instance;

        [Header("UI")]
        [SerializeField] private Image progressbar;
        [SerializeField] private Text levelText;
        [SerializeField] private GameObject badge;
        [SerializeField] private GameObject badgeAnimObj;
        [SerializeField] private GameObject levelUpPanel;
        [SerializeField] private Text coinsRewardText;
        [SerializeField] private Text xCoinsRewardText;
        [SerializeField] private Sprite rewardIconSpr;
        [SerializeField] private GameObject levelsOnMainScreen;
        [SerializeField] private Text levelText2;
        [SerializeField] private GameObject fingerHelper;
        [SerializeField] private Upgrades.UpgradeUIItem betterBoxesUpgrade;
        [SerializeField] private RewardEffect coinsRewardEffect;
        [SerializeField] private Text coinsRewardEffectText;
        [SerializeField] private RewardEffect xCoinsRewardEffect;
        [SerializeField] private Text xCoinsRewardEffectText;
        [SerializeField] private Features.VideoNotAvailableBadge videoNotAvailableBadge;

        [Space]
        [Header("Settings")]
        [SerializeField] private double basePoints = 5000;
        [SerializeField] private double multiplier = 3.2f;

        private int currentLevel;
        private double currentPoints;
        private List<double> points = new List<double>();

        private double rewardCoins;
        private int rewardXCoins;
        /// <summary>
        /// True while a reached threshold waits for the player's tap; AddPoints ignores input while
        /// it is set.
        /// </summary>
        private bool allowLevelUp;
        private bool fingerHelperTimerStarted;

        private bool levelsEnabled = true;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            if (levelsEnabled)
            {
                InitPointsList();
            }
            // Runs 0.1 s later, so it reads currentLevel and the unlocked minion as they stand
            // then, not as they were during Start.
            Invoke("SetLevelForOldUser", 0.1f);
        }

        public void DisableLevels()
        {
            // Only hides the UI and flips the flag; the level, the points and the threshold list
            // stay as they are.
            levelsEnabled = false;
            levelsOnMainScreen.SetActive(false);
        }

        public void EnableLevels()
        {
            levelsEnabled = true;
            levelsOnMainScreen.SetActive(true);
            // Start fills the list only while levels are enabled.
            if (points.Count == 0)
            {
                InitPointsList();
            }
        }

        public void SetCurrentPoints(double currPoints)
        {
            currentPoints = currPoints;
        }

        public void SetCurrentLevel(int currLevel)
        {
            currentLevel = currLevel;
        }

        public double GetCurrentPoints()
        {
            // Returns 0 while disabled without clearing currentPoints, so enabling levels again
            // brings the value back.
            if (levelsEnabled)
            {
                return currentPoints;
            }
            else
            {
                return 0;
            }
        }

        public int GetCurrentLevel()
        {
			if (levelsEnabled)
			{
				return currentLevel;
			}
			else
			{
                return 0;
			}			
        }

        private void InitPointsList()
        {
            points.Add(basePoints);

            int prevPointsIndex = 0;
            // 550 steps after the base give 551 thresholds, valid for level indices 0 to 550;
            // prevPointsIndex always equals i, so each entry is the previous one times multiplier.
            for (int i = 0; i < 550; i++)
            {
                double pts = points[prevPointsIndex] * multiplier;
                points.Add(pts);
                prevPointsIndex = prevPointsIndex + 1;
            }
        }

        public void AddPoints(double pointsValue)
        {
            // Zero or negative values, a pending level-up and disabled levels all leave the points
            // untouched.
            if (!allowLevelUp && pointsValue > 0 && levelsEnabled)
            {
                // Overshoot is not carried over: at 4800 of 5000, adding 500 gives 5300 and locks,
                // and IncreaseLevel later sets the points back to 0.
                currentPoints = currentPoints + pointsValue;
                // currentLevel must stay below the list length or this index throws. The list is
                // filled at Start or, if levels were disabled then, when they are enabled.
                if (currentPoints >= points[currentLevel])
                {
                    progressbar.fillAmount = 1;
                    levelText.text = "TAP TO LEVEL UP!";
                    badgeAnimObj.SetActive(true);
                    badge.SetActive(false);
                    allowLevelUp = true;
                    // The flag keeps repeated threshold hits from stacking hint invokes; LevelUp
                    // clears it again.
                    if (!fingerHelperTimerStarted)
                    {
                        fingerHelperTimerStarted = true;
                        Invoke("ShowFingerHelper", 10);
                    }
                    // A DOFillAmount tween from an earlier call can still be moving the bar toward
                    // a lower value for up to 0.25 s; these later sets put it back at full.
                    Invoke("MakeProgressbarFull", 0.5f);
                    Invoke("MakeProgressbarFull", 1f);
                    Invoke("MakeProgressbarFull", 1.5f);
                }
                else
                {
                    // For example, 2500 of a 5000 threshold tweens the bar to 0.5 over 0.25 s; the
                    // label shows the index plus one, so index 0 reads LEVEL 1.
                    progressbar.DOFillAmount(System.Convert.ToSingle(currentPoints / points[currentLevel]), 0.25f);
                    levelText.text = "LEVEL " + (currentLevel + 1).ToString();
                }
            }
        }

        private void MakeProgressbarFull()
        {
            progressbar.fillAmount = 1;
        }

        private void ShowFingerHelper()
        {
            if (allowLevelUp && !levelUpPanel.activeSelf && levelsEnabled)
            {
                fingerHelper.SetActive(true);
            }
        }

        public void OnClick_TapToLevelUp()
        {
            if (allowLevelUp && levelsEnabled)
            {
                LevelUp();
            }
        }

        /// <summary>
        /// Opens the reward panel and computes the rewards but leaves the level unchanged; the
        /// level rises in IncreaseLevel after Collect or a watched video.
        /// </summary>
        private void LevelUp()
        {
            levelUpPanel.SetActive(true);
            levelText2.text = (currentLevel + 1).ToString();

            // Thirty percent of the current upgrade cost: a cost of 1000 gives 300 coins.
            rewardCoins = betterBoxesUpgrade.GetCurrentUpgradeCost() / 100 * 30;
            // X-coins equal the shown level number, so index 2 gives 3; the guard keeps a negative
            // stored level from giving fewer than 1.
            rewardXCoins = currentLevel + 1;
            if (rewardXCoins <= 0)
            {
                rewardXCoins = 1;
            }

            coinsRewardText.text = "+" + Utilities.NiceCurrencyFormat(rewardCoins, 2);
            xCoinsRewardText.text = "+" + rewardXCoins.ToString();

            fingerHelperTimerStarted = false;
            fingerHelper.SetActive(false);
            badgeAnimObj.SetActive(false);
            badge.SetActive(true);
            SoundManager.Instance.PlaySound(Sounds.NewMinionDiscovered);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.userLevelUpHudAppear);

            StartCoroutine(PlayLevelTextBounceAnimation());
        }

        private IEnumerator PlayLevelTextBounceAnimation()
        {
            levelText2.GetComponent<Animator>().SetTrigger("Start");
            yield return new WaitForSeconds(0.75f);
            // After the bounce starts, the panel's number moves to the next level, for example
            // from 3 to 4 at index 2.
            levelText2.text = (currentLevel + 2).ToString();
        }

        public void OnClick_Collect()
        {
            IncreaseLevel();
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);

            coinsRewardEffectText.text = Utilities.NiceCurrencyFormat(rewardCoins, 2);
            coinsRewardEffect.PlayRewardEffect(rewardCoins);

            xCoinsRewardEffectText.text = rewardXCoins.ToString();
            xCoinsRewardEffect.PlayRewardEffectXCoins(rewardXCoins);
            videoNotAvailableBadge.CloseAnyPanelWithVideoButton();

            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.userLevelUpHudCollect);
        }

        public void OnClick_Watch()
        {
            AdsManager.Instance.ShowRewardedVideo(VideoType.LevelUp);
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }

        public void OnVideoWatched()
        {
            // Triples the stored rewards, so 300 coins and 3 X-coins become 900 and 9; their
            // effects play later in OnVideoEffectClose, which is passed as the effect's close
            // callback.
            rewardCoins = rewardCoins * 3;
            rewardXCoins = rewardXCoins * 3;
            IncreaseLevel();

            FacebookAnalyticsManager.TrackEvent("rewardedVideo_shown_player_level_up", currentLevel);

            Features.VideoWatchedEffect.Instance.ShowEffect("YOU GOT <color=#facc2e>" + Utilities.NiceCurrencyFormat(rewardCoins , 2) + "</color> COINS BOOST! NICE!", rewardIconSpr, OnVideoEffectClose);
            videoNotAvailableBadge.CloseAnyPanelWithVideoButton();

            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.userLevelUpHudCollectVideo);
        }

        private void IncreaseLevel()
        {
            // Clearing allowLevelUp lets AddPoints count again, now against points[currentLevel]
            // for the new level.
            allowLevelUp = false;
            levelUpPanel.SetActive(false);
            currentPoints = 0;
            currentLevel = currentLevel + 1;
            progressbar.fillAmount = 0;
            levelText.text = levelText.text = "LEVEL " + (currentLevel + 1).ToString(); ;

            FacebookAnalyticsManager.TrackEvent("player_level_up", currentLevel);
            GiftBox.Instance.StartIfAvailable();
        }

        private void OnVideoEffectClose()
        {
            coinsRewardEffectText.text = Utilities.NiceCurrencyFormat(rewardCoins, 2);
            coinsRewardEffect.PlayRewardEffect(rewardCoins);

            xCoinsRewardEffectText.text = rewardXCoins.ToString();
            xCoinsRewardEffect.PlayRewardEffectXCoins(rewardXCoins);
        }

		private void SetLevelForOldUser()
		{
			// Runs only when the stored level is 0 and LastUnlockedMinion is at least 4; a value
			// of 8 gives 8 / 1.3 ≈ 6.15, truncated to level index 6 and shown as LEVEL 7.
			if (currentLevel == 0 && MinionsManager.Instance.LastUnlockedMinion >= 4 && levelsEnabled)
			{
                float level = MinionsManager.Instance.LastUnlockedMinion / 1.3f;
                SetCurrentLevel((int)level);
                levelText.text = levelText.text = "LEVEL " + (currentLevel + 1).ToString();
                currentPoints = 0;
			}
		}
    } 
}
