/*
 * Holds star and destination transforms for a fusion effect whose Play does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewFusion : MonoBehaviour
{
    public List<RectTransform> starDestinationsLst;
    public List<RectTransform> starsLst;

    public void Play()
    {
    }
}
