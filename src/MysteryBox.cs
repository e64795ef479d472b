using UnityEngine;

/// <summary>
/// Drops a mystery crate on a free cell timerSec after StartTimer; opening it starts the next wait.
/// </summary>
public class MysteryBox : SingletonBehaviour<MysteryBox>
{
    [SerializeField] private GameObject mysteryBoxCratePrefab;
    [SerializeField] private float timerSec = 180f;

    public void StartTimer()
    {
        CancelInvoke("DropCrate");
        Invoke("DropCrate", timerSec);
    }

    private void DropCrate()
    {
        // With no free cell it tries again a second later.
        if (!Map.Instance.IsFreeCellAvailable())
        {
            Invoke("DropCrate", 1f);
            return;
        }

        Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
        GameObject crate = Instantiate(mysteryBoxCratePrefab);
        crate.transform.SetParent(cellTransform);
        cellTransform.GetComponent<Cell>().IsEmpty = false;
        crate.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        SoundManager.Instance.PlaySound(Sounds.DropBox);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_MysteryBox);
    }
}
