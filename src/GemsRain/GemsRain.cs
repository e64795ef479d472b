/*
 * Runs a repeating countdown that ends in a shower of collectible gems. Half a second after Start,
 * the interval is replaced by the value from an upgrade. Update fills the slider and shows the
 * time left until the interval is reached. StartRain then drops fifteen gems and resets the
 * countdown when it is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GemsRain 
{
    public class GemsRain : MonoBehaviour
    {
        [SerializeField] private Text timerText;
        [SerializeField] private Image sliderImg;
        [SerializeField] private GameObject gemPrefab;
        [SerializeField] private Transform canvasTransform;
        [SerializeField] private GameObject darkBackground;
        [SerializeField] private float timer = 30;

        private float currTimer;
        private bool rainActivated;

        private void Start()
        {
            Invoke("SetTimer", 0.5f);
        }

        private void SetTimer()
        {
            timer = Upgrades.UpgradesManager.Instance.Upgrades[10].GetComponent<Upgrades.For_Gems.MoreStorms>().GetTimeBetweenStorms();
        }

        private void Update()
        {
            if (currTimer < timer)
            {
                timerText.text = "X-COINS STORM IN " + TimeFormatFromFloat(timer - currTimer);
                currTimer = currTimer + Time.deltaTime;
                sliderImg.fillAmount = currTimer / timer;
            }
            else
            {
                // currTimer stays at the limit during the rain, so this flag keeps a new coroutine
                // from starting each frame.
                if (!rainActivated)
                {
                    StartCoroutine(StartRain());
                } 
            }
        }

        string TimeFormatFromFloat(float value)
        {
            // For example, 75.6 gives "01:15": seconds are floored like the minutes, so 59.7
            // shows "00:59", not ":60".
            string seconds = System.Math.Floor(value % 60).ToString("00");
            string minutes = (System.Math.Floor(value / 60) % 60).ToString("00");

            return minutes + ":" + seconds;
        }

        private IEnumerator StartRain()
        {
            rainActivated = true;
            darkBackground.SetActive(true);
            for (int i = 0; i < 15; i++)
            {
                GameObject gem = Instantiate(gemPrefab);
                gem.transform.SetParent(canvasTransform);
                RectTransform gemRT = gem.GetComponent<RectTransform>();
                // The integer overload excludes the maximum, so x runs from -190 to 189.
                gemRT.anchoredPosition = new Vector3(Random.Range(-190, 190), 500, 0);
                // Integer arguments give 5, 6 or 7 seconds; the gem is destroyed just as its fall
                // tween ends.
                float rndDestroyTime = Random.Range(5, 8);
                gemRT.DOMoveY(-500, rndDestroyTime);
                Destroy(gem, rndDestroyTime);
                yield return new WaitForSeconds(0.25f);
            }
            // Fifteen gems at 0.25 s each take 3.75 s, so the background hides and the countdown
            // restarts about 4.75 s after the rain began.
            yield return new WaitForSeconds(1);
            darkBackground.SetActive(false);
            currTimer = 0;
            rainActivated = false;
        }
    } 
}
