/*
 * Loops a demo of the sticky finger for as long as the object stays enabled. Each round waits 1 s,
 * counts from 10 down to 0 while filling the clicker image, then resets, pauses 0.4 s and starts
 * again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StickyFingerAnimations : MonoBehaviour
{
	public Animator FingerAnimator;
	public Text TimerText;
	public GameObject TapGO;
	public Animator BoxAnimator;
	public Image ClickerImg;

	void OnEnable()
	{
		StartCoroutine(PlayAnimationCoroutine());
	}

	IEnumerator PlayAnimationCoroutine()
	{
		yield return new WaitForSeconds(1f);
		
		FingerAnimator.SetTrigger("Start");
		TapGO.SetActive(true);
		ClickerImg.fillAmount = 0;
		
		// The count has 11 steps from 10 to 0, each 0.15 s apart, so one round takes about 1.65 s.
		// The fill goes up by 0.1 each step, and Image clamps it at 1.
		for (int i = 10; i >= 0; i--)
		{
			TimerText.text = i.ToString();
			ClickerImg.fillAmount += 0.1f;
			BoxAnimator.SetTrigger("Start");
			SoundManager.Instance.PlaySound(Sounds.Clicker);
			yield return new WaitForSeconds(0.15f);
		}
		
		BoxAnimator.SetTrigger("Stop");
		ClickerImg.fillAmount = 0;
		
		SoundManager.Instance.PlaySound(Sounds.DropBox);
		TapGO.SetActive(false);
		TimerText.text = string.Empty;
		
		yield return new WaitForSeconds(0.4f);
		
		// Disabling the object stops its coroutines, and OnEnable starts a new round when it is
		// enabled again.
		if (gameObject.activeSelf)
		{
			StartCoroutine(PlayAnimationCoroutine());
		}
	}
}
