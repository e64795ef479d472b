/*
 * Holds a box's event type and the texts and icon that GameEvents.ShowPanel copies into its panel.
 */
using UnityEngine;

namespace GameEvents
{
    public class GameEvent : MonoBehaviour
    {
        public EventType EventType;
        
        public string Title;
        public Sprite Icon;

        public string Description;

        public string WatchButtonText;
        public string DestroyButtonText;
    }
}
