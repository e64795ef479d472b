/*
 * After each enable, waits Delay seconds, then sets the named trigger on the attached Animator.
 */
using UnityEngine;

public class PlayAnimationOnActivate : MonoBehaviour
{
    public float Delay = 0.5f;

    public string AnimationTriggerName = "Start";

    void OnEnable()
    {
        // Invoke looks the method up by its string name, so renaming PlayAnimation breaks it.
        Invoke("PlayAnimation", Delay);
    }

    void PlayAnimation()
    {
        GetComponent<Animator>().SetTrigger(AnimationTriggerName);
    }
}
