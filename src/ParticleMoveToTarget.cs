/*
 * Plays the attached particle system each time the object is enabled, waits, then pulls every live
 * particle toward Target each frame, and finally deactivates the object. The coroutine sets
 * _moveToTarget, which switches Update's per-frame pull on.
 */
using UnityEngine;

public class ParticleMoveToTarget : MonoBehaviour
{
    public Transform Target;
    private ParticleSystem _system;
    private bool _moveToTarget;
    public float Speed = 5f;
    public float DelayBeforeMoveToTarget = 1f;
    public float DeactivateTime = 3f;

    /// <summary>
    /// One buffer shared by all instances, so GetParticles reads at most 1000 particles per system.
    /// </summary>
    private static ParticleSystem.Particle[] _particles = new ParticleSystem.Particle[1000];

    void Update()
    {
        if (_moveToTarget)
        {
            print("1");
            int len = _system.GetParticles(_particles);

            for (int i = 0; i < len; i++)
            {
                print("2");
                ParticleSystem.Particle particle = _particles[i];

                // MoveTowards steps at most Speed * deltaTime and never overshoots, e.g. 5 * 0.02
                // gives 0.1 units per frame.
                particle.position = Vector3.MoveTowards(particle.position, Target.position, Time.deltaTime * Speed);

                // Particle is a struct, so the changed copy must be written back before
                // SetParticles.
                _particles[i] = particle;
            }

            _system.SetParticles(_particles, len);
        }
    }

    void OnEnable()
    {
        // Each enabling waits DelayBeforeMoveToTarget again before pulling the particles.
        _moveToTarget = false;
        if (_system == null)
        {
            _system = GetComponent<ParticleSystem>();
        }

        StartCoroutine(EffectCoroutine());
    }

    System.Collections.IEnumerator EffectCoroutine()
    {
        _system.Play();

        yield return new WaitForSeconds(DelayBeforeMoveToTarget);

        _moveToTarget = true;

        // The remaining lifetime after the pull starts, e.g. 3 - 1 gives 2 more seconds.
        yield return new WaitForSeconds(DeactivateTime - DelayBeforeMoveToTarget);

        gameObject.SetActive(false);
    }
}
