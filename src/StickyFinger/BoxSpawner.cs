/*
 * Drops one sticky finger box onto a random free map cell 30 s after Start, or when AllowToSpawn
 * is called again. The box waits there until GoldenFinger removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace StickyFinger
{
	public class BoxSpawner : MonoBehaviour
	{
		public GameObject BoxPrefab;

		private bool _spawnBoxIfFreeCellAvailable;
		private Cell _cell;

		void Start()
		{
			Invoke("AllowToSpawn", 30f);
		}

		[ContextMenu("AllowToSpawn")]
		public void AllowToSpawn()
		{
			_spawnBoxIfFreeCellAvailable = true;
		}

		void Update()
		{
			// If no cell is free, the spawn waits, and this is rechecked every frame while armed.
			if (_spawnBoxIfFreeCellAvailable && Map.Instance.IsFreeCellAvailable())
			{
				Spawn();
			}
		}

		private void Spawn()
		{
			// Clearing the flag before spawning limits each arming to one box.
			_spawnBoxIfFreeCellAvailable = false;
			var box = Instantiate(BoxPrefab);
			var cellTrans = Map.Instance.GetRndFreeCellTransform();
			_cell = cellTrans.GetComponent<Cell>();
			box.transform.SetParent(cellTrans);
			// The cell stays occupied until GoldenFinger.GiveGoldenFingerForFree sets IsEmpty back
			// when the box is clicked.
			cellTrans.GetComponent<Cell>().IsEmpty = false;
			
			box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
			box.transform.localScale = Vector3.one;
			box.GetComponent<RectTransform>().DOAnchorPosY(20f, 0.5f);
			
			SoundManager.Instance.PlaySound(Sounds.DropBox);
			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);
		}
	}
}
