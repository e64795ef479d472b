/*
 * Drives the rate-the-app panel and remembers in PlayerPrefs whether the player has rated or
 * declined. RateMeBoxSpawner checks IsRateButtonPressedBefore and stops offering the box once
 * either button was pressed. DisplayPanel is hooked to the spawned box's click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RateMe : SingletonBehaviour<RateMe>
{
	public GameObject Panel;
	public GameObject CloseButton;

	private bool _rateButtonPressed;

	void Start()
	{
		// Any nonzero stored value counts as pressed. A missing key reads as 0.
		_rateButtonPressed = PlayerPrefs.GetInt("RatePressed") == 0 ? false : true;
	}

	public bool IsRateButtonPressedBefore()
	{
		return _rateButtonPressed;
	}

	public void DisplayPanel()
	{
		Panel.SetActive(true);
		Panel.GetComponentInChildren<Animator>().SetTrigger("Open");
		// The close button is handed to DeactivateGOWithDelay when the panel opens.
		DeactivateGOWithDelay.Instance.OnClick_Activate(CloseButton);
	}

	public void OnClick_Rate()
	{
		SoundManager.Instance.PlaySound(Sounds.ButtonClick);
		PlayerPrefs.SetInt("RatePressed", 1);
		_rateButtonPressed = true;
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void OnClick_Never()
	{
		SoundManager.Instance.PlaySound(Sounds.ButtonClick);
		// Declining is stored the same way as rating, so the box is not offered again either way.
		PlayerPrefs.SetInt("RatePressed", 1);
		_rateButtonPressed = true;
	}

	/// <summary>
	/// The OnClick_TestRateLink methods each open one fixed App Store link form, which does not
	/// depend on the running app's identifier.
	/// </summary>
	public void OnClick_TestRateLink1()
	{
		Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
	}
	
	public void OnClick_TestRateLink2()
	{
		Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
	}
	
	public void OnClick_TestRateLink3()
	{
		Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID+");
	}
	
	public void OnClick_TestRateLink4()
	{
		Application.OpenURL("itms://itunes.apple.com/us/app/apple-store/{idYOUR_APP_ID}?mt=8");
	}
	
	public void OnClick_TestRateLink5()
	{
		Application.OpenURL("itms://itunes.apple.com/us/app/apple-store/{YOUR_APP_ID}?mt=8");
	}
}
