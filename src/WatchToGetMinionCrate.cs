/*
 * A clickable crate on a grid cell: when clicked, it spawns the minion at MinionIndex into its
 * parent Cell, adds a fusion effect there, plays a click sound and removes itself.
 */
using UnityEngine;

public class WatchToGetMinionCrate : MonoBehaviour
{
    public int MinionIndex;
    public void OnClick_Unlock()
    {
        MinionsManager.Instance.SpawnMinionExecute(transform.parent.GetComponent<Cell>(), null, MinionIndex, 0.25f, false);
        GameObject fusion = Instantiate(CratesManager.Instance.FusionPrefab);
        fusion.transform.SetParent(transform.parent);
        fusion.GetComponent<RectTransform>().anchoredPosition = new Vector2(1,10);
        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        Destroy(gameObject);
    }
}
