/*
 * Runs a free, timed golden finger boost. Picking up the sticky finger box frees its cell, removes
 * the box and opens the start panel half a second later. OnClick_TryForFree turns on the clicker
 * and sets the timer, and Update counts it down until EndGoldenFingerForFree shows the end panel.
 * The remaining time is saved to PlayerPrefs as an end timestamp on pause and quit, and it is
 * restored on resume. IsForFreeActivated lets other systems such as FingerHelper check whether the
 * boost is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GoldenFinger : SingletonBehaviour<GoldenFinger>
{
	public GameObject StartPanel;
	public GameObject EndPanel;
	public Animator StartPanelAnimator;
	public Animator EndPanelAnimator;
	public Animator StartTitleAnimator;
	public Animator EndTitleAnimator;
	public Animator IconStartAnimator;
	public Animator IconEndAnimator;
	public GameObject GoldenFingerOnClicker;
	public Text TimerText;

	private bool _forFreeActivated;
	private float _timer;
	/// <summary>
	/// When true, the boost lasts 1800 s instead of 300 s.
	/// </summary>
	public bool ActivateFromPollfish;

	[ContextMenu("TryForFree")]
	public void GiveGoldenFingerForFree()
	{
		// The box is found by its instantiated clone name. Its parent must carry a Cell component,
		// which is freed before the box is destroyed.
		var goldenFingerBox = GameObject.Find("StickyFingerBox(Clone)");
		goldenFingerBox.transform.parent.GetComponent<Cell>().IsEmpty = true;
		Destroy(goldenFingerBox);
		Invoke("GiveGoldenFingerForFreeWithDelay", 0.5f);
	}

	void GiveGoldenFingerForFreeWithDelay()
	{
		StartPanel.SetActive(true);
		StartPanelAnimator.SetTrigger("Open");
		SoundManager.Instance.PlaySound(Sounds.GotGift);

		StartTitleAnimator.SetTrigger("Start");
		IconStartAnimator.SetTrigger("Start");
	}

	public void OnClick_TryForFree()
	{
		SoundManager.Instance.PlaySound(Sounds.ClosePanel);
		GoldenFingerOnClicker.SetActive(true);
		TimerText.gameObject.SetActive(true);
		if (!ActivateFromPollfish)
		{
			// 300 s shows as five minutes on the timer.
			_timer = 300;
		}
		else
		{
			_timer = 1800;
		}
		_forFreeActivated = true;
	}

	void EndGoldenFingerForFree()
	{
		EndPanel.SetActive(true);
		EndPanelAnimator.SetTrigger("Open");
		EndTitleAnimator.SetTrigger("Start");
		IconEndAnimator.SetTrigger("Start");
		SoundManager.Instance.PlaySound(Sounds.OpenPanel);
		GoldenFingerOnClicker.SetActive(false);
		TimerText.gameObject.SetActive(false);
		_forFreeActivated = false;
	}

	public void OnClick_EndGoldenFinger()
	{
		_forFreeActivated = false;
		GoldenFingerOnClicker.SetActive(false);
		TimerText.gameObject.SetActive(false);
		// Else a resume before the stored end time would start the ended boost again.
		PlayerPrefs.DeleteKey("GoldenFingerTimeToEnd");
	}

	void Update()
	{
		// The end panel fires once, because EndGoldenFingerForFree clears _forFreeActivated.
		if (_forFreeActivated && _timer > 0)
		{
			_timer -= Time.deltaTime;

			TimerText.text = Utilities.NiceReadableTime2Digit(TimeSpan.FromSeconds(_timer));
		}
		else if (_forFreeActivated && _timer <= 0)
		{
			EndGoldenFingerForFree();
		}
	}

	public bool IsForFreeActivated()
	{
		return _forFreeActivated;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
			SaveTimer();
		else
		{
			LoadTimer();
		}
	}

	private void OnApplicationQuit()
	{
		SaveTimer();
	}

	void SaveTimer()
	{
		if (_forFreeActivated)
		{
			// The stored end is now plus the remaining seconds, truncated, so 12.7 s left is saved
			// as 12 s. DateTime.ToBinary keeps the local-time kind for FromBinary in LoadTimer.
			var timeToEnd = DateTime.Now.AddSeconds((int)_timer);
			PlayerPrefs.SetString("GoldenFingerTimeToEnd", timeToEnd.ToBinary() + "");
		}
	}

	/// <summary>
	/// On resume, the boost resumes only if its stored end time is still ahead; past it, a running
	/// boost ends on the next frame. The key is kept after expiry.
	/// </summary>
	void LoadTimer()
	{
		if (PlayerPrefs.HasKey("GoldenFingerTimeToEnd"))
		{
			var endingTime = Convert.ToInt64(PlayerPrefs.GetString("GoldenFingerTimeToEnd"));
			var endTime = DateTime.FromBinary(endingTime);

			var spanToEnd = endTime - DateTime.Now;

			if (spanToEnd.TotalSeconds > 0)
			{
				GoldenFingerOnClicker.SetActive(true);
				TimerText.gameObject.SetActive(true);
				_timer = (float)spanToEnd.TotalSeconds;
				_forFreeActivated = true;
			}
			else
			{
				_timer = 0;
			}
		}
	}
}
