using UnityEngine;

/// <summary>
/// A shine over a button or badge, shown while started.
/// </summary>
public class ShineEffect : MonoBehaviour
{
    [SerializeField] private GameObject shine;

    public void startShine()
    {
        shine.SetActive(true);
    }

    public void stopShine()
    {
        shine.SetActive(false);
    }
}
