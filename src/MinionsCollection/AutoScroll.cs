/*
 * Scrolls one of five content panels with a one-second DOTween animation to bring a collection
 * index into view. To splits the global index into tiers of 101, and DOScroll turns the local
 * index into a Y position.
 */
using UnityEngine;
using DG.Tweening;

namespace MinionsCollection 
{
    public class AutoScroll : MonoBehaviour
    {
        [SerializeField] private RectTransform normalRT;
        [SerializeField] private RectTransform bronzeRT;
        [SerializeField] private RectTransform silverRT;
        [SerializeField] private RectTransform goldRT;
        [SerializeField] private RectTransform diamondRT;

        public int testIndex;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                To(testIndex);
            }
        }

        /// <summary>
        /// For example, 150 scrolls bronzeRT to local index 49; indices of 505 or more do nothing,
        /// and negative ones go to normalRT.
        /// </summary>
        public void To(int index)
        {
            if (index < 101)
            {
                DOScroll(index, normalRT);
            }
            else if (index >= 101 && index < 202)
            {
                DOScroll(index - 101, bronzeRT);
            }
            else if (index >= 202 && index < 303)
            {
                DOScroll(index - 202, silverRT);
            }
            else if (index >= 303 && index < 404)
            {
                DOScroll(index - 303, goldRT);
            }
            else if (index >= 404 && index < 505)
            {
                DOScroll(index - 404, diamondRT);
            }
        }

        private void DOScroll(int index, RectTransform content)
        {
            int initalIndex = 0;
            // Indices up to 6 give 0, and each further block of three adds 175: local index 49
            // stops at i = 51 after 16 passes, giving 2625. The loop tops out at i = 99, so local
            // index 100 gives 5425.
            for (int i = 6; i < 101; i = i + 3)
            {
                initalIndex = initalIndex + 1;
                if (i >= index) break;
            }
            content.DOAnchorPosY((175 * (initalIndex - 1)), 1f);
        }
    } 
}
