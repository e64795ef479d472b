/*
 * Spawns a particle burst at a cell's canvas position for the current level and sends it toward a
 * fixed canvas point.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LevelParticles : SingletonBehaviour<LevelParticles>
{
	public List<ParticlesCoordinates> CellsCoordinates;
	public GameObject ParticlesPrefab;
	public Transform CanvasParentTransform;
	public Transform TargetTransform;

	[ContextMenu("ShowParticles")]
	public void ShowParticles(int cellIndex)
	{
	}

	IEnumerator ShowParticlesCoroutine(int cellIndex)
	{
		var particles = Instantiate(ParticlesPrefab);
		particles.transform.SetParent(CanvasParentTransform);
		// Positions are looked up by LevelSystem.Instance.CurrentLevel and then by cellIndex, so
		// both must be inside their lists.
		particles.GetComponent<RectTransform>().anchoredPosition = CellsCoordinates[LevelSystem.Instance.CurrentLevel].CellsPositions[cellIndex];
		particles.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(0.2f);
		// After a 0.2 s pause, the burst is tweened over 1 s to a fixed anchored point. The object
		// is destroyed 10 s after spawning.
		particles.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-113.5f, 300.5f), 1f);
		Destroy(particles.gameObject, 10f);
	}
}
