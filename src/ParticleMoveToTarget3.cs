/*
 * Each time the object is enabled, it eases its own transform toward Target for DeactivateTime
 * seconds and then deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleMoveToTarget3 : MonoBehaviour
{
    public Transform Target;
    private bool _moveToTarget;
    public float Speed = 5f;
    public float DeactivateTime = 3f;

    void OnEnable()
    {
        StartCoroutine(EffectCoroutine());
    }

    IEnumerator EffectCoroutine()
    {
        _moveToTarget = true;

        yield return new WaitForSeconds(DeactivateTime);

        gameObject.SetActive(false);
    }

    void Update()
    {
        if (_moveToTarget)
        {
            // Lerp closes the fraction Speed * deltaTime of the remaining gap each frame, e.g. 5 *
            // 0.02 gives 10%, so motion slows near Target; a fraction above 1 is clamped and
            // snaps.
            transform.position = Vector3.Lerp(transform.position, Target.position, Speed * Time.deltaTime);
        }
    }
}
