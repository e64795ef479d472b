/*
 * Drops a rate-me box onto a random free map cell once spawning is allowed, as long as the player
 * has not rated or declined. The box falls into place, blocks its cell, and opens the RateMe panel
 * when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RateMeBoxSpawner : MonoBehaviour
{
	[SerializeField] 
	private GameObject rateMeBoxPrefab;

	private bool _spawnBoxIfFreeCellAvailable;
	private Cell _cell;

	public void AllowToSpawnWithDelay()
	{
		Invoke("AllowToSpawn", 30f);
	}

	[ContextMenu("AllowToSpawn")]
	void AllowToSpawn()
	{
		_spawnBoxIfFreeCellAvailable = true;
	}

	/// <summary>
	/// While armed, this is checked every frame. After a player has rated, the flag stays set and
	/// Spawn returns without doing anything on each frame that has a free cell.
	/// </summary>
	void Update()
	{
		if (_spawnBoxIfFreeCellAvailable && Map.Instance.IsFreeCellAvailable())
		{
			Spawn();
		}
	}

	private void Spawn()
	{
		if (!RateMe.Instance.IsRateButtonPressedBefore())
		{
			// Disarming before creating the box limits each arming to one box.
			_spawnBoxIfFreeCellAvailable = false;
			var box = Instantiate(rateMeBoxPrefab);
			var cellTrans = Map.Instance.GetRndFreeCellTransform();
			_cell = cellTrans.GetComponent<Cell>();
			box.transform.SetParent(cellTrans);
			// The cell is marked occupied so later spawners do not choose it.
			cellTrans.GetComponent<Cell>().IsEmpty = false;
			
			box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);

			// The box starts 60 units up and drops to 20 over 0.5 s.
			box.GetComponent<RectTransform>().DOAnchorPosY(20f, 0.5f);
			
			SoundManager.Instance.PlaySound(Sounds.DropBox);
			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);

			// A RateMe component must be on the same GameObject as this spawner.
			box.GetComponent<Button>().onClick.AddListener(GetComponent<RateMe>().DisplayPanel);
			
			box.GetComponent<Animator>().SetTrigger("Bounce");
		}
	}
}
