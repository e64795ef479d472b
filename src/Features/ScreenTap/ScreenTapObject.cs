/*
 * Plays the "Start" trigger on its serialized Animator when ScreenTap shows a tap mark.
 */
using UnityEngine;

namespace Features.ScreenTap
{
    public class ScreenTapObject : MonoBehaviour
    {
        [SerializeField] 
        private Animator animator;

        public void PlayAnimation()
        {
            animator.SetTrigger("Start");
        }
    }
}
