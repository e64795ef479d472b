/*
 * Plays the Appear trigger on each listed object, which must have an Animator. A close button can
 * also pass the video reward on to the sibling Pinata.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pinata
{
    public class VideoWatchedEffect : MonoBehaviour
    {
        [SerializeField] private List<GameObject> objectsList;

        public void PlayEffect()
        {
            for (int i = 0; i < objectsList.Count; i++)
            {
                objectsList[i].GetComponent<Animator>().SetTrigger("Appear");
            }
        }

        public void OnClick_CloseEffect()
        {
            GetComponent<Pinata>().OnCloseVideoWatchedEffect();
        }
    }
}
