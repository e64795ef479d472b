using UnityEngine;

/// <summary>
/// One weapon of the shop, at its weapon's index in Shop.MinionItemsLst.
/// </summary>
public class ShopMinionItem : MonoBehaviour
{
    public int HowManyBought;

    [SerializeField] private GameObject lockedGO;
    [SerializeField] private GameObject watchGO;

    public void Unlock()
    {
        lockedGO.SetActive(false);
    }

    public void HideWatchGO()
    {
        watchGO.SetActive(false);
    }

    public void DisplayWatchGO()
    {
        watchGO.SetActive(true);
    }

    public void OnClick_Watch()
    {
        WatchToGetMinionFromShop.Instance.WatchVideoForMinion(Shop.Instance.MinionItemsLst.IndexOf(this));
    }
}
