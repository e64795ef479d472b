/*
 * Plays the rate-me star animations one after another each time the object is enabled. The sound
 * plays only on every other enable.
 */
using System.Collections;
using UnityEngine;

public class RateMeStars : MonoBehaviour
{
    public Animator[] starsAnimators;

    private int _playSoundCounter;
    void OnEnable()
    {
        AnimationExecute();
    }

    private void AnimationExecute()
    {
        StartCoroutine(AnimationCoroutine());
    }

    IEnumerator AnimationCoroutine()
    {
        // The counter starts at 0, so the sound plays on the 1st, 3rd and 5th enable and so on.
        if (_playSoundCounter % 2 == 0)
        {
            SoundManager.Instance.PlaySound(Sounds.OpenRateMe);
        }

        _playSoundCounter++;
        
        for (int i = 0; i < starsAnimators.Length; i++)
        {
            starsAnimators[i].SetTrigger("Start");
            // Stars start 0.35 s apart, so five stars take about 1.4 s before the last one starts.
            yield return new WaitForSeconds(0.35f);
        }
    }
}
