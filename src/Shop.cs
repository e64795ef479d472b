using System.Collections.Generic;

/// <summary>
/// The weapon shop; item i sells weapon index i.
/// </summary>
public class Shop : SingletonBehaviour<Shop>
{
    public List<ShopMinionItem> MinionItemsLst;

    public void UnlockItem(int index)
    {
        MinionItemsLst[index].Unlock();
    }
}
