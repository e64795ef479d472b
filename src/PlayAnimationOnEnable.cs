/*
 * Fires the Animator's "Start" trigger Delay seconds after each time this object is enabled.
 */
using UnityEngine;

public class PlayAnimationOnEnable : MonoBehaviour
{
    public float Delay = 1;

    void OnEnable()
    {
        // Each enable schedules its own call, so toggling quickly queues several triggers.
        Invoke("PlayAnimationWithDelay", Delay);
    }

    void PlayAnimationWithDelay()
    {
        GetComponent<Animator>().SetTrigger("Start");
    }

}
