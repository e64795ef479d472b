/*
 * On each enable, plays the attached particle system, fires the Animator's "Start" trigger, and
 * deactivates the object after DeactivateTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleMoveToTarget2 : MonoBehaviour
{
    public float DeactivateTime = 3f;

    void OnEnable()
    {
        StartCoroutine(EffectCoroutine());
    }

    IEnumerator EffectCoroutine()
    {
        GetComponent<ParticleSystem>().Play();

        GetComponent<Animator>().SetTrigger("Start");

        yield return new WaitForSeconds(DeactivateTime);

        gameObject.SetActive(false);
    }
}
