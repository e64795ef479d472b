/*
 * Grants a free-coin reward worth three minutes of current coin income, gated by the Timer
 * component on the same GameObject. Three seconds after Start, the entry button appears once the
 * player has unlocked minion 7 or higher. Opening the panel computes the reward. Claiming it pays
 * out, stores a flag and asks Timer to restart a two-hour countdown. When the countdown runs out,
 * Timer calls OnTimerEnded, which makes the claim available again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Features.FreeCoinsWithTimer
{
	public class FreeCoinsWithTimer : MonoBehaviour
	{
		[SerializeField]
		private GameObject button;

		[SerializeField]
		private GameObject panel;

		[SerializeField]
		private GameObject claimButton;

		[SerializeField]
		private GameObject rewardCoin;

		[SerializeField]
		private Text rewardText;

		[SerializeField]
		private Text rewardOnSceneText;

		private bool isAvailable;

		private double reward;

		[ContextMenu("Display Button")]
		public void DisplayButton()
		{
			button.SetActive(true);
			// With no stored flag the player has never claimed, so the first reward is offered at
			// once without waiting for the timer.
			if (!PlayerPrefs.HasKey("UserGotFreeCoinsAtLeastOnce"))
			{
				isAvailable = true;
			}
			if (isAvailable)
			{
				rewardOnSceneText.text = "FREE!";
			}
		}

		private void Start()
		{
			Invoke("Init", 3f);
		}

		private void Init()
		{
			if (MinionsManager.Instance.LastUnlockedMinion >= 7)
			{
				DisplayButton();
			}
		}

		public void OnClick_OpenPanel()
		{
			panel.SetActive(true);
			SoundManager.Instance.PlaySound(Sounds.ButtonClick);
			rewardCoin.SetActive(isAvailable);
			claimButton.SetActive(isAvailable);
			if (isAvailable)
			{
				// Reward is income per second times 180 s, so 2 coins/s gives 360 coins; the field
				// keeps it so the claim pays exactly the amount shown.
				reward = GameManager.Instance.CoinsSec * 180.0;
				rewardText.text = Utilities.NiceCurrencyFormat(reward);
			}
			else
			{
				rewardText.text = string.Empty;
			}
			if (isAvailable)
			{
				rewardOnSceneText.text = "FREE!";
			}
		}

		public void OnTimerEnded()
		{
			isAvailable = true;
			claimButton.SetActive(true);
			rewardCoin.SetActive(true);
			rewardOnSceneText.text = "FREE!";
		}

		public void OnClick_GetReward()
		{
			PlayerPrefs.SetInt("UserGotFreeCoinsAtLeastOnce", 1);
			GetComponent<Timer>().Add2HoursToTimer();
			GameManager.Instance.TotalCoins += reward;
			claimButton.SetActive(false);
			rewardCoin.SetActive(false);
			rewardText.text = string.Empty;
			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.GetFreeCoinsWithTimer);
			SoundManager.Instance.PlaySound(Sounds.OnLevelUp);
			isAvailable = false;
		}
	}
}
