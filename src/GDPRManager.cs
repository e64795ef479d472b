/*
 * Shows a blocking privacy consent panel in listed European regions until the player presses OK.
 * Awake decides whether to ask. ShowPanel picks a language, hides the tutorial's Next button and
 * freezes game time. OnClick_OK stores the consent and restores both time and the Next button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPRManager : MonoBehaviour
{
	[SerializeField]
	private GameObject panel;

	[SerializeField]
	private Text title;

	[SerializeField]
	private Text description;

	[SerializeField]
	private Text linkDescription;

	[SerializeField]
	private Text confirm;

	[SerializeField]
	private MyMopubManager mopubManager;

	[SerializeField]
	private GameObject nextButtonInTutorial;

	[SerializeField]
	private AnalyticsManager analyticsManager;

	/// <summary>
	/// ShouldAskConsent compares region codes against this list exactly; both UK and GB are listed.
	/// </summary>
	private static readonly string[] gdpr_zones = new string[30]
	{
		"AT", "BE", "BG", "CH", "CY", "CZ", "DE", "DK", "EE", "ES",
		"FI", "FR", "GR", "HR", "HU", "IE", "IT", "LT", "LU", "LV",
		"MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK", "UK", "GB"
	};

	/// <summary>
	/// Skips the prompt when the agreed_gdpr key is 1. Otherwise it asks only if the device region
	/// equals one of gdpr_zones, compared case-sensitively.
	/// </summary>
	private static bool ShouldAskConsent()
	{
		if (PlayerPrefs.GetInt("agreed_gdpr") == 1)
		{
			return false;
		}
		string region = PreciseLocale.GetRegion();
		return System.Array.IndexOf(gdpr_zones, region) >= 0;
	}

	private void Awake()
	{
		if (PlayerPrefs.GetInt("UserAgreedWithGDPR") == 0 && ShouldAskConsent())
		{
			ShowPanel();
		}
	}

	private void ShowPanel()
	{
		nextButtonInTutorial.SetActive(false);
		panel.SetActive(true);
		GDPRLanguage language = GDPRLocalization.Localization["EN"];
		string region = PreciseLocale.GetRegion();
		// The first matching branch wins, checked in the order DE, FR, IT, ES, and anything
		// unmatched stays English. A system-language match beats a later region match, so German
		// language in region FR gives DE. region.Contains matches substrings.
		if (Application.systemLanguage == SystemLanguage.German || region.Contains("DE"))
		{
			language = GDPRLocalization.Localization["DE"];
		}
		else if (Application.systemLanguage == SystemLanguage.French || region.Contains("FR"))
		{
			language = GDPRLocalization.Localization["FR"];
		}
		else if (Application.systemLanguage == SystemLanguage.Italian || region.Contains("IT"))
		{
			language = GDPRLocalization.Localization["IT"];
		}
		else if (Application.systemLanguage == SystemLanguage.Spanish || region.Contains("ES"))
		{
			language = GDPRLocalization.Localization["ES"];
		}
		title.text = language.Title;
		description.text = language.Description;
		linkDescription.text = "<color=#6069E4>" + language.LinkDescription + "</color>";
		confirm.text = language.Confirm;
		analyticsManager.SendEvent(AnalyticsEvent.GDPR_HUD_open);
		// A time scale of 0 pauses time-based gameplay until OnClick_OK sets it back to 1.
		Time.timeScale = 0f;
	}

	public void OnClick_OK()
	{
		PlayerPrefs.SetInt("UserAgreedWithGDPR", 1);
		panel.SetActive(false);
		Time.timeScale = 1f;
		nextButtonInTutorial.SetActive(true);
		analyticsManager.SendEvent(AnalyticsEvent.GDPR_HUD_pressOK);
	}

	public void OnClick_LinkToRules()
	{
		Application.OpenURL("http://studio.example/en/privacy_policy");
	}
}
