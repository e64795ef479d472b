/*
 * Chooses layout settings by screen size and applies them to the map grid. Awake picks Tablet
 * above a 6.5 inch diagonal and Phone otherwise. For tablet or iPad settings it also hides one
 * cell and shifts HUD elements. ApplyMapSettings later copies per-level values into a
 * GridLayoutGroup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One device class's layout; each list is indexed by level and needs an entry for any level passed
/// to ApplyMapSettings.
/// </summary>
[System.Serializable]
public class DeviceSettings
{
    public List<Vector2> CellSize;
    public List<Vector2> Spacing;
    public List<int> PaddingLeft;
    public List<int> PaddingTop;
    public List<int> ConstraightCount;
}

public class MapSettings : MonoBehaviour
{
    public static MapSettings Instance;
    public DeviceType DeviceType;

    [SerializeField] RectTransform mapRT;

    [SerializeField] RectTransform topElementsRT;

    [Space(10)]
    public DeviceSettings Phone;

    [Space(10)]
    public DeviceSettings Tablet;

    [Space(10)]
    public DeviceSettings iPhone;

    [Space(10)]
    public DeviceSettings iPad;

    [SerializeField] RectTransform levelUpFingerHelperRT;
    DeviceSettings _currSettings;

    void Awake()
    {
        // Set in Awake so Map.Start, which runs later, finds both the instance and the chosen
        // settings.
        Instance = this;

        DeviceType = (DeviceDiagonalSizeInInches() > 6.5) ? DeviceType.Tablet : DeviceType.Phone;

        switch (DeviceType)
        {
            case DeviceType.Phone:
                _currSettings = Phone;
                break;
            case DeviceType.Tablet:
                _currSettings = Tablet;
                break;
            case DeviceType.iPhone:
                _currSettings = iPhone;
                break;
            case DeviceType.iPad:
                _currSettings = iPad;
                break;
        }

        // Compares by reference against the field chosen above.
        if (_currSettings == Tablet || _currSettings == iPad)
        {
            // Cell 15 is marked occupied before being hidden so free-cell searches never use it;
            // this needs a Map on the same object with at least 16 cells.
            var cellToDisable = GetComponent<Map>().Cells[15];
            cellToDisable.IsEmpty = false;
            cellToDisable.gameObject.SetActive(false);

            topElementsRT.anchorMin = new Vector2(0, 0.6954376f);
            topElementsRT.anchorMax = new Vector2(0, 0.9300001f);
            topElementsRT.anchoredPosition = new Vector2(240f, 0);
            topElementsRT.sizeDelta = Vector2.zero;

            mapRT.anchoredPosition = new Vector2(0, -10);

            levelUpFingerHelperRT.anchoredPosition = new Vector2(levelUpFingerHelperRT.anchoredPosition.x, levelUpFingerHelperRT.anchoredPosition.y - 30f);
        }
        else if(_currSettings == iPhone)
        {
            print("apply iPhone settings on map");

            mapRT.anchorMin = new Vector2(0, 0.1825129f);
            mapRT.anchorMax = new Vector2(1, 0.726f);
            mapRT.anchoredPosition = Vector2.zero;
            mapRT.sizeDelta = new Vector2(0, 0);
        }
    }
    
    /// <summary>
    /// Enables the grid, which Minion.OnBeginDrag can disable, then copies cell size, padding,
    /// spacing and constraint count for the given level.
    /// </summary>
    public void ApplyMapSettings(GridLayoutGroup grid, int level)
    {
        grid.enabled = true;

        grid.cellSize = new Vector2(_currSettings.CellSize[level].x, _currSettings.CellSize[level].y);
        grid.padding.left = _currSettings.PaddingLeft[level];
        grid.padding.top = _currSettings.PaddingTop[level];
        grid.spacing = new Vector2(_currSettings.Spacing[level].x , _currSettings.Spacing[level].y);
        grid.constraintCount = _currSettings.ConstraightCount[level];
    }

    public float GetCrateScale(int level)
    {
        return _currSettings == Phone ? 0.35f : 0.3f;
    }

    public float GetMinionScale(int level)
    {
        return _currSettings == Phone ? 0.35f : 0.3f;
    }

    /// <summary>
    /// Converts pixel size to inches with Screen.dpi. For example, 1080 by 1920 at 440 dpi gives
    /// about 2.45 by 4.36 inches, a diagonal near 5.0, so phone. A dpi of 0 gives an infinite
    /// result, which counts as a tablet.
    /// </summary>
    public static float DeviceDiagonalSizeInInches()
    {
        float screenWidth = Screen.width / Screen.dpi;

        float screenHeight = Screen.height / Screen.dpi;

        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        return diagonalInches;
    }

    public float GetMinionScale()
    {
        return _currSettings == Phone ? 0.35f : 0.3f;
    }
}
