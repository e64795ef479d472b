/*
 * Shows or hides a UI object after a delay, with the target handed in by a button click and the
 * timing done through Unity's Invoke with a method name. Showing waits one second and fires an
 * "Open" trigger if the object has an Animator; hiding waits half a second. One pending target is
 * stored for each direction, so a newer click replaces the stored object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeactivateGOWithDelay : SingletonBehaviour<DeactivateGOWithDelay>
{
    private GameObject _goToActivate;
    private GameObject _goToDeactivate;

    public void OnClick_Activate(GameObject go)
    {
        _goToActivate = go;
        Invoke("Activate", 1f);
    }

    private void Activate()
    {
        if (_goToActivate != null)
        {
            _goToActivate.SetActive(true);
            if (_goToActivate.GetComponent<Animator>() != null)
            {
                _goToActivate.GetComponent<Animator>().SetTrigger("Open"); 
            }
        }
    }

    public void OnClick_Deactivate(GameObject go)
    {
        // If a different object was already waiting to be hidden, it is hidden at once before the
        // stored target is swapped.
        if (_goToDeactivate != null && _goToDeactivate.GetInstanceID() != go.GetInstanceID())
        {
            _goToDeactivate.SetActive(false);
        }
        _goToDeactivate = go;
        Invoke("Deactivate", 0.5f);
    }

    private void Deactivate()
    {
        // Acts on whatever object is stored when the timer fires, so a later click changes what an
        // earlier pending call hides.
        _goToDeactivate.SetActive(false);
    }
}
