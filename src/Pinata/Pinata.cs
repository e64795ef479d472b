/*
 * Runs the piñata bonus. Timer sends a start request, and Update starts the effect only once
 * UIManager reports all panels closed. Taps one to six swap the sprite, bounce the piñata and fire
 * confetti, and the seventh tap plays the explosion and deals two cards. Closing grants double
 * game speed for 20 real seconds and 10 gems, while the rewarded-video path grants 40 seconds and
 * 20 gems. EndTimeSpeed resets Timer so it counts toward the next piñata.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GameEvents.WeaponBox;
using DG.Tweening;
using Tickets;
using Features;

namespace Pinata
{
    public class Pinata : MonoBehaviour
    {
        [SerializeField] private GameObject pinataParent;
        [SerializeField] private GameObject darkBackground;
        [SerializeField] private Animator imageAnimator;
        [SerializeField] private Animator pinataTextAnimator;
        [SerializeField] private Animator tapTextAnimator;
        [SerializeField] private GameObject explosion;
        [SerializeField] private Text timerText;
        [SerializeField] private Image pinataImage;
        [SerializeField] private Sprite[] pinataSprites;
        [SerializeField] private Animator[] confettiAnimators;
        [SerializeField] private RectTransform pinataParentRectTransform;
        [SerializeField] private GameObject card1;
        [SerializeField] private GameObject card2;
        [SerializeField] private GameObject tapToContinue;
        [SerializeField] private Sprite xCoins10Spr;
        [SerializeField] private Sprite x2TimeSpr;
        [SerializeField] private Sprite backCardSpr;
        [SerializeField] private GameObject doublePinataParent;
        [SerializeField] private GameObject finger;
        [SerializeField] private GameObject xCoinsIconVideoResult;
        [SerializeField] private GameObject xCoinsTextVideoResult;
        [SerializeField] private GameObject tapToContinueInvisibleBtn;
        [SerializeField] private GameObject closeButton;
        [SerializeField] private FasterWeaponDrop fasterWeaponDropTicket;
        [SerializeField] private Animator eventStartedAnimator;
        [SerializeField] private VideoNotAvailableBadge videoNotAvailableBadge;

        [SerializeField] private RectTransform rewardedVideoButtonRT;

        /// <summary>
        /// Reset to 0 in StartEffect, this counts the taps and is both the finish test and the
        /// index into pinataSprites.
        /// </summary>
        private int tapCounter;
        private bool canTap;
        /// <summary>
        /// Set 1.5 seconds after the final tap and cleared on either close, so tap-to-continue does
        /// nothing before the reward is ready.
        /// </summary>
        private bool canCloseEffect;
        private bool isActivated;
        private float timer;

        /// <summary>
        /// Holds a start request from AllowToStartEffect until Update finds all panels closed.
        /// </summary>
        private bool allowToStartEffect;

        private int gameSessionsPinataCount;

        [ContextMenu("StartEffect")]
        public void AllowToStartEffect()
        {
            allowToStartEffect = true;
        }

        /// <summary>
        /// Puts the piñata back in its starting state: first sprite, zero taps, clickable image and
        /// hidden closing controls, so each piñata starts the same way.
        /// </summary>
        private void StartEffect()
        {
            SoundManager.Instance.PlaySound(Sounds.AchievementUnlocked);

            pinataParent.SetActive(true);
            darkBackground.SetActive(true);

            imageAnimator.gameObject.SetActive(true);
            imageAnimator.enabled = true;
            imageAnimator.SetTrigger("Start");

            //Show Tutorial
            finger.SetActive(true);

            pinataTextAnimator.gameObject.SetActive(true);
            pinataTextAnimator.SetTrigger("Start");

            tapTextAnimator.gameObject.SetActive(true);
            tapTextAnimator.SetTrigger("Start");

            // The final tap turns raycasts off, so they must be turned back on here or the new
            // piñata could not be tapped.
            imageAnimator.GetComponent<Image>().raycastTarget = true;

            tapCounter = 0;
            pinataImage.sprite = pinataSprites[0];

            tapToContinueInvisibleBtn.SetActive(false);
            closeButton.SetActive(false);

            canTap = true;

            gameSessionsPinataCount++;
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.PinataOpen, gameSessionsPinataCount);
        }

        public void OnTap_Pinata()
        {
            if (canTap)
            {
                // Taps 1 to 6 show pinataSprites[1] to [6] and the seventh tap finishes, so the
                // array needs at least seven entries.
                tapCounter++;

                // Smooth end
                if (tapCounter == 7)
                {
                    // Clearing canTap makes further taps do nothing until the next StartEffect.
                    canTap = false;

                    imageAnimator.GetComponent<Image>().raycastTarget = false;
                    imageAnimator.enabled = true;
                    imageAnimator.SetTrigger("SmoothEnd");

                    pinataTextAnimator.gameObject.SetActive(false);
                    tapTextAnimator.gameObject.SetActive(false);

                    SoundManager.Instance.PlaySound(Sounds.OnLevelUp);

                    explosion.SetActive(true);
                    explosion.GetComponent<Animator>().SetTrigger("Start");

                    finger.SetActive(false);

                    // These Invoke calls name methods by string, so renaming ShowEffectObjects or
                    // AllowToCloseEffect without updating these strings stops them from running.
                    Invoke("ShowEffectObjects", 0.5f);
                    Invoke("AllowToCloseEffect", 1.5f);
                }
                // Into progress...
                else
                {
                    // The first tap restores the first sprite on the animated image. The animator
                    // is then disabled for the remaining taps, and the seventh tap enables it
                    // again for the end animation.
                    if (tapCounter == 1)
                    {
                        imageAnimator.GetComponent<Image>().sprite = pinataSprites[0];
                    }
                    imageAnimator.GetComponent<Animator>().enabled = false;

                    pinataImage.sprite = pinataSprites[tapCounter];

                    finger.SetActive(false);

                    SoundManager.Instance.PlaySound(Sounds.Clicker);

                    // Scales to 1.1 in 0.1 s and then back to 1 in another 0.1 s, a 0.2 s bounce
                    // on each tap.
                    pinataParentRectTransform
                        .DOScale(1.1f, 0.1f)
                        .OnComplete(() => pinataParentRectTransform.DOScale(1f, 0.1f));

                    StartCoroutine(SpawnConfetti());
                }
            }
        }
        /// <summary>
        /// Picks three confetti animators at random, shows them for 0.5 seconds and hides them. The
        /// same animator can be picked more than once. The int Random.Range excludes its upper
        /// bound, so indices run from 0 to Length - 1.
        /// </summary>
        IEnumerator SpawnConfetti()
        {
            var confetti_1 = confettiAnimators[Random.Range(0, confettiAnimators.Length)];
            var confetti_2 = confettiAnimators[Random.Range(0, confettiAnimators.Length)];
            var confetti_3 = confettiAnimators[Random.Range(0, confettiAnimators.Length)];

            confetti_1.gameObject.SetActive(true);
            confetti_2.gameObject.SetActive(true);
            confetti_3.gameObject.SetActive(true);

            confetti_1.SetTrigger("Start");
            confetti_2.SetTrigger("Start");
            confetti_3.SetTrigger("Start");

            yield return new WaitForSeconds(0.5f);

            confetti_1.gameObject.SetActive(false);
            confetti_2.gameObject.SetActive(false);
            confetti_3.gameObject.SetActive(false);
        }
        /// <summary>
        /// Runs 0.5 seconds after the final tap. It deals both cards face down and starts the flip
        /// sequence.
        /// </summary>
        void ShowEffectObjects()
        {
            card1.SetActive(true);
            card2.SetActive(true);

            card1.GetComponent<Image>().sprite = backCardSpr;
            card2.GetComponent<Image>().sprite = backCardSpr;

            tapToContinue.SetActive(true);

            card1.GetComponent<Animator>().SetTrigger("Start");
            card2.GetComponent<Animator>().SetTrigger("Start");

            SoundManager.Instance.PlaySound(Sounds.SuccesfulPurchase);

            StartCoroutine(Flip2DefaultCardsCoroutine());
        }

        /// <summary>
        /// Counted from when the cards appear: the flip starts at 1 s, the face sprites are swapped
        /// at 1.33 s, floating starts at 1.63 s, and the double-video offer and close controls show
        /// at 1.83 s.
        /// </summary>
        IEnumerator Flip2DefaultCardsCoroutine()
        {
            yield return new WaitForSeconds(1f);

            card1.GetComponent<Animator>().SetTrigger("Flip");
            card2.GetComponent<Animator>().SetTrigger("Flip");

            yield return new WaitForSeconds(0.33f);

            card1.GetComponent<Image>().sprite = xCoins10Spr;
            card2.GetComponent<Image>().sprite = x2TimeSpr;

            yield return new WaitForSeconds(0.3f);

            card1.GetComponent<Animator>().SetTrigger("Floating");
            card2.GetComponent<Animator>().SetTrigger("Floating");

            yield return new WaitForSeconds(0.2f);

            doublePinataParent.SetActive(true);

            tapToContinueInvisibleBtn.SetActive(true);
            closeButton.SetActive(true);
        }

        void AllowToCloseEffect()
        {
            canCloseEffect = true;
        }

        private void Update()
        {
            if (allowToStartEffect)
            {
                if (UIManager.Instance.AllPanelsClosed())
                {
                    // The flag is cleared before StartEffect so one request opens exactly one
                    // piñata.
                    allowToStartEffect = false;

                    StartEffect();
                }
            }

            if (isActivated)
            {
                // Time.deltaTime is scaled and timeScale is 2 during the speed-up, so halving it
                // makes the display fall by one per real second. With period 20 it reaches zero
                // after about 20 real seconds, when EndTimeSpeed fires.
                timer -= Time.deltaTime / 2;
                timerText.text = "Piñata x2: " + Utilities.FloatToTime(timer, "00.00");
            }
        }

        public void OnClick_TapToContinue()
        {
            if (canCloseEffect)
            {
                OnCloseInterstitial();
                videoNotAvailableBadge.CloseAnyPanelWithVideoButton();
            }
        }

        /// <summary>
        /// Standard reward. Invoke counts scaled time, so 40 at timeScale 2 is about 20 real
        /// seconds, which matches the 20 shown on the timer.
        /// </summary>
        public void OnCloseInterstitial()
        {
            HideObjects();

            StartTimeSpeed(20);
            Invoke("EndTimeSpeed", 40);
            GameManager.Instance.AddGems(10);

            pinataParent.SetActive(false);

            SoundManager.Instance.PlaySound(Sounds.GotGift);

            canCloseEffect = false;

            eventStartedAnimator.gameObject.SetActive(true);
            eventStartedAnimator.SetTrigger("Start");

            // Three scaled seconds is about 1.5 real seconds while double speed runs.
            Invoke("HideEventStartedObjectWithDelay", 3f);
        }

        void HideEventStartedObjectWithDelay()
        {
            eventStartedAnimator.gameObject.SetActive(false);
        }

        void HideObjects()
        {
            card1.SetActive(false);
            card2.SetActive(false);
            tapToContinue.SetActive(false);
            darkBackground.SetActive(false);
            doublePinataParent.SetActive(false);
        }

        /// <summary>
        /// GameObject.Find needs an active object named Music that has an AudioSource. Timer's
        /// blinking stops again in ResetTimer, which EndTimeSpeed calls.
        /// </summary>
        void StartTimeSpeed(float period)
        {
            Time.timeScale = 2;
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1.5f;

            // Miscelaneous
            GetComponent<Timer>().StartBlinking();
            isActivated = true;
            timer = period;
        }

        /// <summary>
        /// Undoes StartTimeSpeed. Resetting Timer restarts its count toward the next piñata, and
        /// the upgrade at index 10 is told the storm ended.
        /// </summary>
        void EndTimeSpeed()
        {
            // Miscelaneous end
            GetComponent<Timer>().ResetTimer();
            Upgrades.UpgradesManager.Instance.Upgrades[10].GetComponent<Upgrades.For_Gems.MoreStorms>().OnStormEnded();
            isActivated = false;
            Time.timeScale = 1;

            // NOTE: decrease music speed only if FasterWeaponDrop is not activated
            if (!fasterWeaponDropTicket.IsActivated())
            {
                GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1f;
            }
        }

        public bool IsActivated()
        {
            return isActivated;
        }

        /// <summary>
        /// This only requests the video; the reward is applied when VideoWatched is called.
        /// </summary>
        public void OnClick_WatchVideoToDoublePinata()
        {
            AdsManager.Instance.ShowRewardedVideo(VideoType.DoublePinata);
        }

        /// <summary>
        /// Grants the reward at once through OnCloseVideoWatchedEffect, then hides the result icons
        /// and the piñata one scaled second later.
        /// </summary>
        public void VideoWatched()
        {
            GetComponent<VideoWatchedEffect>().PlayEffect();

            xCoinsIconVideoResult.SetActive(true);
            xCoinsIconVideoResult.GetComponent<Animator>().SetTrigger("Start");

            xCoinsTextVideoResult.SetActive(true);
            xCoinsTextVideoResult.GetComponent<Animator>().SetTrigger("Start");

            Invoke("HideObjectsAfterVideoWatching", 1f);
            OnCloseVideoWatchedEffect();

            Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_pinata");
            videoNotAvailableBadge.CloseAnyPanelWithVideoButton();
        }

        void HideObjectsAfterVideoWatching()
        {
            xCoinsIconVideoResult.SetActive(false);
            xCoinsTextVideoResult.SetActive(false);

            pinataParent.SetActive(false);
        }

        /// <summary>
        /// Video reward: 40 shown seconds of double speed, which is 80 scaled seconds at timeScale
        /// 2, plus 20 gems.
        /// </summary>
        public void OnCloseVideoWatchedEffect()
        {
            HideObjects();

            StartTimeSpeed(40);
            Invoke("EndTimeSpeed", 80);
            GameManager.Instance.AddGems(20);

            SoundManager.Instance.PlaySound(Sounds.GotGift);

            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_DoublePinata);

            canCloseEffect = false;
        }

        public void SetRVButtonSize(bool moreVisibleRVButton)
        {
            rewardedVideoButtonRT.localScale = moreVisibleRVButton ? new Vector3(1.25f, 1.25f, 1f) : Vector3.one;
        }
    }
}
