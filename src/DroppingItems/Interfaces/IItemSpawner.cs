/*
 * Contract for any component that takes an IItem through DropItem.
 */
namespace DroppingItems.Interfaces
{
    public interface IItemSpawner
    {
        void DropItem (IItem item);
    }
}
