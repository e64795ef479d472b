/*
 * Runs a two-hour countdown to the next free coins and saves its end time in PlayerPrefs as a
 * DateTime binary value, so it survives restarts. While active, Update refreshes both labels and
 * the fill image each frame. When time runs out, OnTimerEnd hands control to the
 * FreeCoinsWithTimer component on the same GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Features.FreeCoinsWithTimer
{
	public class Timer : MonoBehaviour
	{
		[SerializeField]
		private Text timer1Text;

		[SerializeField]
		private Text timer2Text;

		[SerializeField]
		private Image timerSliderImage;

		private bool isActivated;

		private DateTime timeToEnd;

		private void Start()
		{
			if (PlayerPrefs.HasKey("TimeToNextFreeCoins"))
			{
				long dateData = Convert.ToInt64(PlayerPrefs.GetString("TimeToNextFreeCoins"));
				timeToEnd = DateTime.FromBinary(dateData);
				// A saved end time that has already passed ends the timer at once, so the reward
				// is offered on launch.
				if ((DateTime.FromBinary(dateData) - DateTime.Now).TotalSeconds > 0.0)
				{
					isActivated = true;
				}
				else
				{
					OnTimerEnd();
				}
			}
		}

		public void Add2HoursToTimer()
		{
			isActivated = true;
			timeToEnd = DateTime.Now.AddHours(2.0);
			PlayerPrefs.SetString("TimeToNextFreeCoins", timeToEnd.ToBinary().ToString());
		}

		private void Update()
		{
			if (isActivated)
			{
				TimeSpan timeSpan = timeToEnd - DateTime.Now;
				timer1Text.text = "free in: " + Utilities.NiceReadableHoursMinutes(timeSpan);
				timer2Text.text = Utilities.NiceReadableHoursMinutes(timeSpan);
				// Fill is the remaining share of 7200 s (two hours): one hour left gives 3600 /
				// 7200 = 0.5.
				timerSliderImage.fillAmount = (float)timeSpan.TotalSeconds / 7200f;
				if (timeSpan.TotalSeconds < 0.0)
				{
					OnTimerEnd();
				}
			}
		}

		private void OnTimerEnd()
		{
			isActivated = false;
			GetComponent<FreeCoinsWithTimer>().OnTimerEnded();
			timer1Text.text = string.Empty;
			timer2Text.text = "FREE!";
		}

		[ContextMenu("Test_ReduceTimerTo1Hour")]
		public void Test_ReduceTimerTo1Hour()
		{
			timeToEnd = timeToEnd.AddHours(-1.0);
		}
	}
}
