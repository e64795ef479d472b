namespace DroppingItems.Interfaces
{
    /// <summary>
    /// Something an IItemSpawner can drop.
    /// </summary>
    public interface IItem
    {
    }
}
