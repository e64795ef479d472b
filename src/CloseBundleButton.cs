/*
 * Closes the bundle panel and, when the shop panel is not active, brings the select panel back in
 * its place.
 */
using UnityEngine;

public class CloseBundleButton : MonoBehaviour
{
    [SerializeField]
    private GameObject shopPanel;
    [SerializeField]
    private GameObject selectPanel;
    [SerializeField]
    private GameObject bundlePanel;

    public void OnClick_Close()
    {
        if (!shopPanel.activeSelf)
        {
            selectPanel.SetActive(true);
        }
        bundlePanel.SetActive(false);
    }
}
