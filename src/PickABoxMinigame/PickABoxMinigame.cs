/*
 * Runs the pick-a-box minigame: CoinsReward gives the boxes coin amounts, scaled by GameManager's
 * coins per second, in random order, and each Box holds its amount hidden until picked. Picking a
 * box calls the IReward on its parent, which shrinks all boxes, reveals every amount with the
 * chosen one larger, and offers a rewarded video that triples the prize. Closing hands the current
 * amount, tripled or not, to RewardEffect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace PickABoxMinigame
{
	public class Box : MonoBehaviour, IBox
	{
		[SerializeField] private GameObject rewardGameObject;
		
		// VARIABLES
		private double coinsReward;

		public void SetReward(object reward)
		{
			// The reward must be a boxed double, because this cast unboxes and throws for any
			// other boxed type.
			coinsReward = (double)reward;
			rewardGameObject.GetComponentInChildren<Text>().text = Utilities.NiceCurrencyFormat(coinsReward, 2);
		}

		public void OnGameStart()
		{
			// The amount stays hidden at zero scale until the pick reveals it, and the bounce
			// animation starts after 0.5 s.
			rewardGameObject.transform.localScale = Vector3.zero;
			Invoke("BounceWithDelay",0.5f);
		}

		private void BounceWithDelay()
		{
			gameObject.GetComponent<Animator>().enabled = true;
			gameObject.GetComponent<Animator>().SetTrigger("Start");
		}

		public void OnPick()
		{
			// The parent object must carry an IReward component.
			transform.parent.GetComponent<IReward>().GiveRewardToUser(this);

			SoundManager.Instance.PlaySound(Sounds.BoxOpen);
		}

		public GameObject GetRewardGO()
		{
			return rewardGameObject.gameObject;
		}

		public GameObject GetBoxGO()
		{
			return gameObject;
		}

		public object GetRewardValue()
		{
			return coinsReward;
		}
	}


	public class CoinsReward : MonoBehaviour, IReward
	{
		[SerializeField]
		private Text _watchAdText;
		[SerializeField]
		private GameObject _watchBtnGo;
		[SerializeField]
		private GameObject _closeBtnGo;
		[SerializeField]
		private Sprite glowCoinsSpr;
		[SerializeField]
		private Sprite defaultCoinsSpr;
		[SerializeField]
		private Text rewardAmountText;
		[SerializeField]
		private GameObject rewardCoinGO;
		[SerializeField]
		private RewardEffect rewardEffect;

		private double currReward;
		private List<IBox> boxesLst = new List<IBox>();

		public void SetRewardsToBoxes(List<IBox> boxesList)
		{
			// Amounts rise with list position after the shuffle: with CoinsSec at 10 and three
			// boxes they are 400, 500 and 600, in random box order.
			boxesLst = boxesList;
			Utilities.Shuffle(boxesLst);
			var coinsAmountFactor = 40d;
			for (var i = 0; i < boxesLst.Count; i++)
			{
				double coinsReward = GameManager.Instance.CoinsSec * coinsAmountFactor;

				boxesLst[i].SetReward(coinsReward);
				coinsAmountFactor += 10d;
			}
		}
		
		public void NullifySettings()
		{
			_watchAdText.gameObject.SetActive(false);
			for (int i = 0; i < boxesLst.Count; i++)
			{
				boxesLst[i].GetRewardGO().GetComponent<Image>().sprite = defaultCoinsSpr;
			}
			rewardAmountText.gameObject.SetActive(false);
			_watchBtnGo.SetActive(false);
			_closeBtnGo.SetActive(false);
			rewardCoinGO.SetActive(false);
		}

		public void GiveRewardToUser(IBox box)
		{
			currReward = Convert.ToDouble(box.GetRewardValue());
			StartCoroutine(GiveRewardToUserCoroutine(box));
		}

		private IEnumerator GiveRewardToUserCoroutine(IBox box)
		{
			box.GetRewardGO().GetComponent<Image>().sprite = glowCoinsSpr;
			for (int i = 0; i < boxesLst.Count; i++)
			{
				// The animators are switched off so they stop driving the boxes while the tweens
				// scale them.
				boxesLst[i].GetBoxGO().GetComponent<Animator>().enabled = false;
				boxesLst[i].GetBoxGO().transform.DOScale(0f, 0.5f);
				GameObject reward = boxesLst[i].GetRewardGO();
				if(boxesLst[i] == box)
				{
					reward.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1f);
				}
				else
				{
					reward.transform.DOScale(new Vector3(0.45f, 0.45f, 0.45f), 1f);
				}
			}

			SoundManager.Instance.PlaySound(Sounds.AchievementGetReward);

			// Waits out the 0.5 s box shrink before showing the triple offer.
			yield return new WaitForSeconds(0.5f);
			_watchAdText.gameObject.SetActive(true);
			_watchAdText.text = "WOULD YOU LIKE TO TRIPLE?";

			rewardAmountText.gameObject.SetActive(true);
			rewardAmountText.text = Utilities.NiceCurrencyFormat(currReward, 2);
			_watchBtnGo.SetActive(true);
			_closeBtnGo.SetActive(true);
			rewardCoinGO.SetActive(true);
		}
        
		public void OnClick_Watch()
		{
			AdsManager.Instance.ShowRewardedVideo(VideoType.PickABoxMinigame);
		}

		public void OnVideoWatched()
		{
			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_PickABoxMinigame);
			_watchBtnGo.SetActive(false);
			_watchAdText.text = "HERE ARE YOUR COINS!";
			// Tripled in place, so OnClick_Close later passes the tripled amount.
			currReward *= 3;
			rewardAmountText.text = Utilities.NiceCurrencyFormat(currReward, 2);

			for (var i = 0; i < boxesLst.Count; i++)
			{
				boxesLst[i].GetRewardGO().transform.DOScale(Vector3.zero, 0.4f);
			}
		}
		
		[ContextMenu("OnCLick_Close")]
		public void OnClick_Close()
		{
			// Pays out whatever currReward holds: the picked amount, or three times it after a
			// video.
			rewardEffect.PlayRewardEffect(currReward);
		}
	}
}
