/*
 * Drops one sharing box onto a random free map cell 8 s after AllowToSpawnWithDelay, or right away
 * from the context menu. It marks that cell occupied and animates the box down. Clicking the box
 * starts the screenshot-and-share flow of the Share component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SharingBoxSpawner : MonoBehaviour
{
    [SerializeField] 
    private GameObject sharingBoxPrefab;
    
    private bool _spawnBoxIfFreeCellAvailable;
    private Cell _cell;

    public void AllowToSpawnWithDelay()
    {
        Invoke("AllowToSpawn", 8f);
    }

    [ContextMenu("AllowToSpawn")]
    void AllowToSpawn()
    {
        _spawnBoxIfFreeCellAvailable = true;
    }

    void Update()
    {
        // This stays armed until a free cell appears, and then spawns exactly one box.
        if (_spawnBoxIfFreeCellAvailable && Map.Instance.IsFreeCellAvailable())
        {
            Spawn();
        }
    }

    private void Spawn()
    {
        // Disarming first means a later box needs another AllowToSpawnWithDelay call.
        _spawnBoxIfFreeCellAvailable = false;
        var box = Instantiate(sharingBoxPrefab);
        var cellTrans = Map.Instance.GetRndFreeCellTransform();
        _cell = cellTrans.GetComponent<Cell>();
        box.transform.SetParent(cellTrans);
        cellTrans.GetComponent<Cell>().IsEmpty = false;
			
        box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
        // The box is scaled to 35%, dropped from 60 to 20 over 0.5 s, and its cell is blocked
        // until something sets IsEmpty back.
        box.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        box.GetComponent<RectTransform>().DOAnchorPosY(20f, 0.5f);
        
        SoundManager.Instance.PlaySound(Sounds.DropBox);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);

        box.GetComponent<Button>().onClick.AddListener(GetComponent<Share>().OpenSharePanelWithDelay);
        // Each drop sends two analytics events, a generic box drop and a share-specific one.
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.ShareBoxDrop);
    }
}
