/*
 * Shows a short tap mark wherever the player presses, using a pool of reusable marks. Start fills
 * the pool with 10 hidden copies of tapObj under canvasTransform. On each key or mouse press,
 * Update takes an inactive mark from GetObject, places it at the mouse position, plays its
 * animation, counts the tap toward an achievement and hides it 0.15 s later. A mark is free again
 * once hidden, so fast tapping only grows the pool when all marks are still showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Features.ScreenTap
{
    public class ScreenTap : MonoBehaviour
    {
        [SerializeField]
        private ScreenTapObject tapObj;
        [SerializeField] 
        private Transform canvasTransform;
            
        private List<ScreenTapObject> objects;
        
        void Start()
        {
            Initialize(10, tapObj);
        }

        private void Initialize(int count, ScreenTapObject sample)
        {
            // Each call starts a new, empty pool, and the objects previously in the list are no
            // longer tracked.
            objects = new List<ScreenTapObject>();
            
            for (int i = 0; i < count; i++)
            {
                AddObject(sample);
            }
        }

        private void AddObject(ScreenTapObject sample)
        {
            GameObject go = Instantiate(sample.gameObject);
            go.transform.SetParent(canvasTransform);
            // Setting the name keeps Unity's "(Clone)" suffix off the pooled copies.
            go.name = sample.name;
            
            objects.Add(go.GetComponent<ScreenTapObject>());
            
            // New entries start hidden so that GetObject sees them as free.
            go.SetActive(false);
        }

        /// <summary>
        /// Returns the first hidden mark in list order. If every mark is showing, it clones
        /// objects[0] and returns the new last entry, which AddObject left inactive. This needs at
        /// least one entry, so the pool must not be initialized with a count of 0.
        /// </summary>
        private ScreenTapObject GetObject()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                if (!objects[i].gameObject.activeInHierarchy)
                {
                    return objects[i];
                }
            }

            AddObject(objects[0]);

            return objects[objects.Count - 1];
        }
        
        private IEnumerator HideObject(ScreenTapObject obj, float delay)
        {
            yield return new WaitForSeconds(delay);
            obj.gameObject.SetActive(false);
        }
        
        private void Update()
        {
            if (Input.anyKeyDown)
            {
                var tapPoint = GetObject();
                tapPoint.gameObject.SetActive(true);
                tapPoint.transform.position = Input.mousePosition;
                tapPoint.PlayAnimation();
                Achievements.Instance.Increase(AchievementsEnum.GottaTapFast);
                // The mark is turned off after 0.15 s whatever its animation is doing, and this is
                // what makes it free again for GetObject.
                StartCoroutine(HideObject(tapPoint, 0.15f));
            }
        }
    }
}
