/*
 * Drives the first-session tutorial as a step machine, saving the current step to PlayerPrefs
 * under TutorialStep after most transitions. Start restores the saved step and replays the
 * matching handler, so a relaunch resumes near where the player left. Game events such as a merge,
 * the animation, the shop or a minion purchase call the public handlers to advance. Update runs a
 * 10-second idle timer on early steps and advances them automatically, including merging the first
 * two minions for the player. Several checks compare steps with < and >, so they depend on the
 * declared order of TutorialStep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : SingletonBehaviour<TutorialManager>
{
	public TutorialStep currentStep;

	public GameObject[] stepsGO;

	public GameObject UpgradesButtonGO;

	public GameObject TopUI;

	public GameObject MergeFinger;

	private float _timer;

	private bool _minionsWithTimerMerged;

	private void Start()
	{
		// A missing key reads as 0, giving the TutorialStep whose value is 0.
		currentStep = (TutorialStep)PlayerPrefs.GetInt("TutorialStep");
		switch (currentStep)
		{
		case TutorialStep.Welcome:
			stepsGO[0].SetActive(true);
			break;
		case TutorialStep.TapToOpenCrates:
			OnSecondCrateUnlock();
			break;
		case TutorialStep.LetsDoItAgain:
			OnFirstCrateUnlock();
			break;
		case TutorialStep.IdenticalCanBeMerged:
			print("IdenticalCanBeMerged");
			// After one second, a loaded minion above index 0 means a merge already happened, so
			// the tutorial moves on to the animation step.
			Invoke("DisplayTutAnimationIfLoadedHighMinion", 1f);
			OnSecondCrateUnlock();
			break;
		case TutorialStep.DisplayAnimation:
			OnMinionsMerged();
			break;
		case TutorialStep.RepeatedlyTapDoDrop:
			OnMinionsMerged();
			break;
		case TutorialStep.WaitingBeforeShop:
			OnMinionBuy();
			break;
		case TutorialStep.OpenTheShop:
			OnMinionBuy();
			break;
		case TutorialStep.UseYourCoins:
			OnMinionBuy();
			break;
		case TutorialStep.Finished:
			OnMinionBuy();
			Clicker.Instance.StartTimer();
			UIManager.Instance.DoubleCoinsProductionButtonGO.SetActive(true);
			TopUI.SetActive(true);
			break;
		}
		// Steps after DisplayAnimation unlock the main HUD and start the clicker. An unfinished
		// tutorial also gets its coins raised to at least 150.
		if (currentStep > TutorialStep.DisplayAnimation)
		{
			UIManager.Instance.TotalCoinsGO.SetActive(true);
			UIManager.Instance.TotalGemsGO.SetActive(true);
			UIManager.Instance.MinionsCollectionButton.SetActive(true);
			UpgradesButtonGO.SetActive(true);
			Clicker.Instance.StartTimer();
			if (currentStep != TutorialStep.Finished && GameManager.Instance.TotalCoins < 150.0)
			{
				GameManager.Instance.TotalCoins = 150.0;
			}
		}
		// Only a tutorial that was already finished creates the ad banner during Start.
		if (currentStep == TutorialStep.Finished)
		{
			UIManager.Instance.DoubleCoinsProductionButtonGO.SetActive(true);
			AdsManager.Instance.CreateBanner();
		}
	}

	private void DisplayTutAnimationIfLoadedHighMinion()
	{
		Minion[] minions = FindObjectsOfType<Minion>();
		for (int i = 0; i < minions.Length; i++)
		{
			if (minions[i].Index > 0)
			{
				OnMinionsMerged();
				break;
			}
		}
	}

	/// <summary>
	/// Leaves Welcome by spawning minions into cells 1 and 2, then jumps to the merge step through
	/// OnSecondCrateUnlock, which overwrites the step saved here.
	/// </summary>
	public void OnClick_Next()
	{
		currentStep = TutorialStep.TapToOpenCrates;
		_timer = 0f;
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_1_TapToOpenCrates);
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		stepsGO[0].SetActive(false);
		MinionsManager.Instance.SpawnMinionExecute(Map.Instance.Cells[1], Map.Instance.Cells[1].transform, 0, 0f);
		MinionsManager.Instance.SpawnMinionExecute(Map.Instance.Cells[2], Map.Instance.Cells[2].transform, 0, 0f);
		SoundManager.Instance.PlaySound(Sounds.ShowSpeech);
		OnSecondCrateUnlock();
	}

	/// <summary>
	/// Has no body, so the calls from Start and Update change nothing here.
	/// </summary>
	public void OnFirstCrateUnlock()
	{
	}

	public void OnSecondCrateUnlock()
	{
		currentStep = TutorialStep.IdenticalCanBeMerged;
		_timer = 0f;
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_3_IdenticalCanBeMerged);
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		stepsGO[2].SetActive(false);
		stepsGO[3].SetActive(true);
		// Every current minion becomes draggable. The finger hint then repeats every 1.5 s after a
		// 0.5 s delay until OnMinionsMerged cancels it.
		for (int i = 0; i < MinionsManager.Instance.Minions.Count; i++)
		{
			MinionsManager.Instance.Minions[i].GetComponent<Minion>().CanDrag = true;
		}
		SoundManager.Instance.PlaySound(Sounds.ShowSpeech);
		InvokeRepeating("PlayMergeFingerAnimation", 0.5f, 1.5f);
	}

	public void OnMinionsMerged()
	{
		currentStep = TutorialStep.DisplayAnimation;
		_timer = 0f;
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_4_RepeatedlyTapDoDrop);
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		stepsGO[3].SetActive(false);
		CancelInvoke("PlayMergeFingerAnimation");
		GetComponent<TutorialAnimationPanel>().DisplayPanelExecute();
	}

	/// <summary>
	/// Ends the tutorial straight from the animation step: unlocks the HUD, starts the clicker and
	/// requests a banner with delay 15.
	/// </summary>
	public void AnimationWasWatched()
	{
		currentStep = TutorialStep.Finished;
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		UIManager.Instance.DoubleCoinsProductionButtonGO.SetActive(true);
		UIManager.Instance.TotalCoinsGO.SetActive(true);
		UIManager.Instance.MinionsCollectionButton.SetActive(true);
		UpgradesButtonGO.SetActive(true);
		Clicker.Instance.StartTimer();
		AdsManager.Instance.ShowBannerWithDelay(15);
		TopUI.SetActive(true);
	}

	/// <summary>
	/// Sets the step without saving it, so a relaunch resumes from the last saved step.
	/// </summary>
	public void ShowTapToDropMessageWithDelay()
	{
		currentStep = TutorialStep.RepeatedlyTapDoDrop;
		stepsGO[4].SetActive(true);
		SoundManager.Instance.PlaySound(Sounds.ShowSpeech);
	}

	public void OnDropCrateWithTaps()
	{
		// Moves to the next TutorialStep value in declared order.
		currentStep++;
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_5_WaitingBeforeShop);
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		stepsGO[4].SetActive(false);
		UIManager.Instance.TotalCoinsGO.SetActive(true);
	}

	public void DisplayShopMessage()
	{
		Invoke("DisplayShopMessageWithDelay", 5f);
	}

	private void DisplayShopMessageWithDelay()
	{
		stepsGO[5].SetActive(true);
		currentStep = TutorialStep.OpenTheShop;
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_6_OpenTheShop);
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		// The shop step guarantees at least 655 coins; a larger balance is kept.
		if (GameManager.Instance.TotalCoins < 655.0)
		{
			GameManager.Instance.TotalCoins = 655.0;
		}
		SoundManager.Instance.PlaySound(Sounds.ShowSpeech);
	}

	public void OnClick_Shop()
	{
		// Reacts only while the shop message is shown; later shop clicks do nothing here.
		if (currentStep == TutorialStep.OpenTheShop)
		{
			stepsGO[5].SetActive(false);
			stepsGO[6].SetActive(true);
			currentStep++;
			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_7_UseYourCoins);
			PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
			SoundManager.Instance.PlaySound(Sounds.ShowSpeech);
			AdsManager.Instance.ShowBannerWithDelay(15);
		}
	}

	public void OnMinionBuy()
	{
		// Sent once, when the tutorial finishes; a launch that is already Finished sends nothing.
		if (currentStep != TutorialStep.Finished)
		{
			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tutorial_8_Finished);
		}
		currentStep = TutorialStep.Finished;
		PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
		UIManager.Instance.DoubleCoinsProductionButtonGO.SetActive(true);
	}

	private void Update()
	{
		// The idle timer runs only before RepeatedlyTapDoDrop. Each step handler resets it to 0,
		// so 10 s without progress triggers the automatic branches below.
		if (currentStep < TutorialStep.RepeatedlyTapDoDrop)
		{
			_timer += Time.deltaTime;
		}
		if (currentStep == TutorialStep.Welcome && _timer > 10f)
		{
			OnClick_Next();
		}
		else if (currentStep == TutorialStep.TapToOpenCrates && _timer > 10f)
		{
			// Opens the crate in cell 1 if one is still there. If none is found, the step stays
			// and this check repeats every frame.
			if (Map.Instance.Cells[1].GetComponentInChildren<Crate>() != null)
			{
				Map.Instance.Cells[1].GetComponentInChildren<Crate>().OnClick_Unbox();
				OnFirstCrateUnlock();
			}
		}
		else if (currentStep == TutorialStep.LetsDoItAgain && _timer > 10f)
		{
			if (Map.Instance.Cells[2].GetComponentInChildren<Crate>() != null)
			{
				Map.Instance.Cells[2].GetComponentInChildren<Crate>().OnClick_Unbox();
				OnSecondCrateUnlock();
			}
		}
		else
		{
			// From here on, only IdenticalCanBeMerged after 10 s idle continues, and it needs at
			// least two minions.
			if (currentStep != TutorialStep.IdenticalCanBeMerged || !(_timer > 10f))
			{
				return;
			}
			Minion[] minions = FindObjectsOfType<Minion>();
			if (minions.Length <= 1)
			{
				return;
			}
			minions[0].CanDrag = false;
			minions[1].CanDrag = false;
			minions[0].DraggingByMagnet = true;
			minions[1].DraggingByMagnet = true;
			minions[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 20f);
			// Once triggered this runs every frame, pulling the first minion toward the second
			// with a deltaTime-scaled Lerp. An Invoke is queued each frame, but
			// _minionsWithTimerMerged limits the merge to one.
			minions[0].transform.position = Vector3.Lerp(minions[0].transform.position, minions[1].transform.position, Time.deltaTime * 2f);
			Invoke("MergeMinionsWithTimer", 1f);
			// Each frame also starts a coroutine that makes the first minion draggable again one
			// second later, unless it no longer exists.
			StartCoroutine(ActivateDragIfTimerWhileMergingEnds(minions[0]));
		}
	}

	private IEnumerator ActivateDragIfTimerWhileMergingEnds(Minion minion)
	{
		yield return new WaitForSeconds(1f);
		if (minion != null)
		{
			minion.CanDrag = true;
		}
	}

	private void MergeMinionsWithTimer()
	{
		// This guard lets only the first of the many queued invocations perform a merge for this
		// component's lifetime.
		if (_minionsWithTimerMerged)
		{
			return;
		}
		_minionsWithTimerMerged = true;
		Minion[] minions = FindObjectsOfType<Minion>();
		if (minions.Length > 1)
		{
			Minion firstMinion = minions[0];
			Minion secondMinion = minions[1];
			if (firstMinion != null)
			{
				firstMinion.EndDragFromTutorial();
			}
			if (secondMinion != null)
			{
				secondMinion.EndDragFromTutorial();
			}
			List<Minion> minionsPair = new List<Minion>();
			minionsPair.Add(firstMinion);
			minionsPair.Add(secondMinion);
			// The pair is handed to the second minion's cell as a merge drop.
			secondMinion.GetCell().OnDropFromMergeTicket(minionsPair);
			firstMinion.DraggingByMagnet = false;
			secondMinion.DraggingByMagnet = false;
		}
	}

	private void PlayMergeFingerAnimation()
	{
		Minion[] minions = FindObjectsOfType<Minion>();
		if (minions.Length > 1)
		{
			Minion leftMinion;
			Minion rightMinion;
			// Sorts the two minions by x so the finger always moves from left to right.
			if (minions[0].transform.position.x < minions[1].transform.position.x)
			{
				leftMinion = minions[0];
				rightMinion = minions[1];
			}
			else
			{
				leftMinion = minions[1];
				rightMinion = minions[0];
			}
			MergeFinger.SetActive(true);
			// The finger starts 100 units right of and below the left minion, then tweens over 1 s
			// to the same offset at the right minion.
			MergeFinger.transform.position = new Vector3(leftMinion.transform.position.x + 100f, leftMinion.transform.position.y - 100f, leftMinion.transform.position.z);
			MergeFinger.transform.DOMove(new Vector3(rightMinion.transform.position.x + 100f, rightMinion.transform.position.y - 100f, rightMinion.transform.position.z), 1f);
		}
	}
}
