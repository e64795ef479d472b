/*
 * Receives drag events on a helper object and forwards them to the Minion in its cell. While a
 * drag runs, the helper moves up to the cell's parent; when the drag ends, it returns under the
 * cell's number image.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Engine
{
    public class MinionDraggingHelper : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] Cell cell;
        Minion minion;

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Nothing is cached for an empty cell or a non-Minion item, so OnDrag and OnEndDrag
            // then do nothing.
            if (cell.Item != null)
            {
                minion = cell.Item.GetComponent<Minion>();
                if (minion != null)
                {
                    if (minion.CanDrag)
                    {
                        minion.OnBeginDrag(eventData);

                        if (minion.IsDragging())
                        {
                            transform.SetParent(cell.transform.parent);
                        }
                    }
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (minion != null)
            {
                minion.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (minion != null)
            {
                minion.OnEndDrag(eventData);
                minion = null;
                transform.SetParent(cell.NumberImage.transform);
            }
        }
    }
}
