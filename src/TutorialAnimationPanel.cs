/*
 * Plays a scripted tutorial on a panel. After a one-second delay it shows two minions merging into
 * a third, then that one merging with a fourth into a fifth. Each step is timed with
 * WaitForSeconds and marked with a sound cue, and the text and Next button appear at the end.
 * OnClick_Next closes the panel and reports to the TutorialManager on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAnimationPanel : MonoBehaviour {

    public GameObject AnimationPanel;
    public Animator PanelAnimator;
    public GameObject Minion1, Minion2, Minion3, Minion4, Minion5, TextGO, NextButton, Fusion1, Fusion2;

    public void DisplayPanelExecute()
    {
        StartCoroutine(DisplayPanelCoroutine());
    }

    IEnumerator DisplayPanelCoroutine()
    {
        yield return new WaitForSeconds(1);

        AnimationPanel.SetActive(true);
        PanelAnimator.SetTrigger("Open");
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);
        yield return new WaitForSeconds(0.5f);
        
        Minion1.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.PutMinionIntoCell);
        yield return new WaitForSeconds(0.5f);
        
        Minion2.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.PutMinionIntoCell);
        yield return new WaitForSeconds(0.5f);
        
        // Each merge starts the two approach animations and plays the swipe sound halfway through
        // the 0.5 seconds; it then hides both minions and shows the fusion effect.
        Minion1.GetComponent<Animator>().SetTrigger("MoveRight");
        Minion2.GetComponent<Animator>().SetTrigger("MoveLeft");
        yield return new WaitForSeconds(0.25f);
        SoundManager.Instance.PlaySound(Sounds.Swipe);
        yield return new WaitForSeconds(0.25f);

        Minion1.SetActive(false);
        Minion2.SetActive(false);
        Fusion1.SetActive(true);
        yield return new WaitForSeconds(0.25f);

        Minion3.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.GotNewMinion);
        yield return new WaitForSeconds(1);
        
        // Gives the merged minion's move trigger 0.5 seconds before the fourth minion appears.
        Minion3.GetComponent<Animator>().SetTrigger("MoveLeftBottom");
        yield return new WaitForSeconds(0.5f);
        
        Minion4.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.PutMinionIntoCell);
        yield return new WaitForSeconds(0.5f);
        
        Minion3.GetComponent<Animator>().SetTrigger("MoveRight");
        Minion4.GetComponent<Animator>().SetTrigger("MoveLeft");
        yield return new WaitForSeconds(0.25f);
        SoundManager.Instance.PlaySound(Sounds.Swipe);
        yield return new WaitForSeconds(0.25f);

        Minion3.SetActive(false);
        Minion4.SetActive(false);
        Fusion2.SetActive(true);
        yield return new WaitForSeconds(0.25f);

        Minion5.SetActive(true);
        TextGO.SetActive(true);
        NextButton.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.GotNewMinion);

    }

    public void OnClick_Next()
    {
        StartCoroutine(OnClick_NextCoroutine());
    }

    IEnumerator OnClick_NextCoroutine()
    {
        SoundManager.Instance.PlaySound(Sounds.ClosePanel);
        PanelAnimator.SetTrigger("Close");
        // Gives the Close animation 0.5 seconds before the panel is deactivated. TutorialManager
        // must be on this same GameObject, or GetComponent returns null.
        yield return new WaitForSeconds(0.5f);
        AnimationPanel.SetActive(false);
        GetComponent<TutorialManager>().AnimationWasWatched();
    }
}
