/*
 * Implements IItemSpawner on a MonoBehaviour; DropItem receives the IItem to drop.
 */
using DroppingItems.Interfaces;
using UnityEngine;

namespace DroppingItems.Scripts
{
    public class ItemSpawner : MonoBehaviour, IItemSpawner
    {
        public void DropItem(IItem item)
        {
            
        }
    }
}
