/*
 * Lets the player share a screenshot for a coin reward. OpenSharePanelWithDelay hides the banner,
 * captures the screen to screenshot.png and opens the panel 1 s later. OpenSharePanel shows that
 * file and the reward amount. OnClick_Share sends the file and message through NativeShare and
 * passes the reward to ShareReward.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Share : MonoBehaviour
{
	[SerializeField] private GameObject sharePanel;
	[SerializeField] private Text descriptionText;
	[SerializeField] private Animator shareAnimator;
	[SerializeField] private Image screenshotImg;
	[SerializeField] public string MessageToShare;
	[SerializeField] private string linkToPlayMarket;
	[SerializeField] private string linkToAppStore;
	private double shareReward;
	private Sprite screenshotSprite;

	public void OpenSharePanelWithDelay()
	{
		StartCoroutine(TakeSSAndShare());
	}

	IEnumerator TakeSSAndShare()
	{
		AdsManager.Instance.HideBanner();
		
		// ReadPixels needs the frame to have finished rendering, and the banner is hidden first so
		// it is left out of the capture.
		yield return new WaitForEndOfFrame();

		var ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		ss.Apply();

		string filePath = Path.Combine(Application.persistentDataPath, "screenshot.png");
		// The PNG bytes are already written, so the texture can be destroyed right after.
		File.WriteAllBytes(filePath, ss.EncodeToPNG());

		Destroy(ss);

		Invoke("OpenSharePanel", 1f);
	}

	void OpenSharePanel()
	{
		sharePanel.SetActive(true);
		
		// The reward is 180 seconds of income, so 10 coins/s gives 1800 coins. It is fixed when
		// the panel opens and is paid later.
		shareReward = GameManager.Instance.CoinsSec * 180;

		// The color tag is Unity rich text and makes the amount orange.
		descriptionText.text =
			"SHARE SCREENSHOT WITH FRIENDS AND GET " +
			" <color=#ffa500ff>" + Utilities.NiceCurrencyFormat(shareReward) 
			+ " COINS</color> FOR FREE";

		shareAnimator.SetTrigger("Open");

		// The previous opening's screenshot is released before the new one is loaded.
		if (screenshotSprite != null)
		{
			Destroy(screenshotSprite.texture);
			Destroy(screenshotSprite);
		}
		screenshotSprite = LoadSprite(Application.persistentDataPath + "/" + "screenshot" + ".png");
		screenshotImg.sprite = screenshotSprite;
	}

	private Sprite LoadSprite(string path)
	{
		if (string.IsNullOrEmpty(path)) return null;
		if (File.Exists(path))
		{
			var bytes = File.ReadAllBytes(path);
			// LoadImage resizes this 1×1 placeholder texture to the PNG's real size, so the sprite
			// rect uses the loaded width and height.
			var texture = new Texture2D(1, 1);
			texture.LoadImage(bytes);
			var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			return sprite;
		}

		// If there is no screenshot file, the image's sprite is set to null.
		return null;
	}

	public void OnClick_Share()                  
	{
		string linkToShare = string.Empty;
		
		// Only the Play Market link is appended to the message.
		linkToShare = MessageToShare + linkToPlayMarket;

		new NativeShare()
			.AddFile(Application.persistentDataPath + "/" + "screenshot" + ".png")
			.SetSubject(string.Empty).SetText(linkToShare)
			.Share();
		sharePanel.SetActive(false);
		
		GetComponent<ShareReward>().ShowRewardPanelWithDelay(shareReward);
	}

	public void OnClick_Close()
	{
		// This only restores the banner hidden before the capture.
		AdsManager.Instance.ShowBanner();
	}
}
