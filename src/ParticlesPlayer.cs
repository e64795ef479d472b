/*
 * Wraps a particle system with a one-off burst, looping playback and a stop that also turns
 * looping off.
 */
using UnityEngine;

public class ParticlesPlayer : MonoBehaviour
{
	public ParticleSystem particles;

	public void ShowParticles(int count = 10)
	{
		particles.Emit(count);
	}

	public void StartContinuousEmission()
	{
		particles.loop = true;
		particles.Play();
	}

	public void StopEmission()
	{
		particles.loop = false;
		particles.Stop();
	}
}
