/*
 * Shows a helper finger after the player has stayed idle for more than 5 s while a set of game
 * conditions hold.
 */
using UnityEngine;

public class FingerHelper : SingletonBehaviour<FingerHelper>
{
	public GameObject FingerGO;

	private float _fingerTimer;

	void Update()
	{
		// The minion-level, golden finger, tutorial, free-cell and panel conditions must all hold.
		// If any fails, the finger hides, but _fingerTimer keeps its value, so the finger can
		// reappear at once when they hold again.
		if (MinionsManager.Instance.LastUnlockedMinion < 9
			&& !GoldenFinger.Instance.IsForFreeActivated()
			&& TutorialManager.Instance.currentStep == TutorialStep.Finished
			&& Map.Instance.IsFreeCellAvailable()
			&& UIManager.Instance.AllPanelsClosed())
		{
			_fingerTimer += Time.deltaTime;
			if (_fingerTimer > 5f)
			{
				FingerGO.SetActive(true);
			}
		}
		else
		{
			FingerGO.SetActive(false);
		}
	}

	/// <summary>
	/// This is the only place that sets the timer back to zero.
	/// </summary>
	public void ResetFingerTimer()
	{
		_fingerTimer = 0f;
		FingerGO.SetActive(false);
	}
}
