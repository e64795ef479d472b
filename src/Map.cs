/*
 * Holds the grid cells and answers questions about them: a random free cell, the free count,
 * whether one is free, and whether minions share a tier. It also highlights cells matching a
 * dragged minion and restores cell order. Occupancy comes only from each Cell's IsEmpty flag.
 * Start applies the level-0 layout that MapSettings chose in its Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class Map : SingletonBehaviour<Map>
{
    [SerializeField] public GridLayoutGroup grid;
    
    public List<Cell> Cells;

    public List<Vector2> CellSize;
    public List<Vector2> Spacing;
    public List<int> PaddingLeft;
    public List<int> PaddingTop;

    public GameObject CellPrefab;

    void Start()
    {
        MapSettings.Instance.ApplyMapSettings(grid, 0);
    }

    /// <summary>
    /// Collects every empty cell, shuffles them and returns the first; returns null when none is
    /// empty, so callers guard with IsFreeCellAvailable.
    /// </summary>
    public Transform GetRndFreeCellTransform()
    {
        List<Transform> freeCells = new List<Transform>();

        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].IsEmpty)
            {
                freeCells.Add(Cells[i].transform);
            }
        }

        if (freeCells.Count > 0)
        {
            freeCells.Shuffle();

            return freeCells[0];
        }
        else
        {
            return null;
        }
    }

    public int GetFreeCellsCount()
    {
        int counter = 0;
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].IsEmpty)
            {
                counter++;
            }
        }

        return counter;
    }

    /// <summary>
    /// Checks each ordered pair of minions found by FindObjectsOfType, which skips inactive
    /// objects, and returns true at the first shared Index.
    /// </summary>
    public bool HaveTheSameMinionsOnMap()
    {
        Minion[] minions = GameObject.FindObjectsOfType<Minion>();

        for (int i = 0; i < minions.Length; i++)
        {
            for (int j = 0; j < minions.Length; j++)
            {
                if (i != j)
                {
                    if (minions[i].Index == minions[j].Index)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Each matching pair counts twice, once per order. One same-tier pair gives 2 (true); three
    /// same-tier minions give 6 (false); two separate pairs give 4 (false).
    /// </summary>
    public bool HaveThreeOrLessTheSameMinionsOnMap()
    {
        Minion[] minions = GameObject.FindObjectsOfType<Minion>();

        int counter = 0;

        for (int i = 0; i < minions.Length; i++)
        {
            for (int j = 0; j < minions.Length; j++)
            {
                if (i != j)
                {
                    if (minions[i].Index == minions[j].Index)
                    {
                        counter++;
                    }
                }
            }
        }

        bool threeOrLess = false;

        if (counter <= 3)
        {
            threeOrLess = true;
        }
        else
        {
            threeOrLess = false;
        }

        return threeOrLess;
    }

    /// <summary>
    /// Stops at the first empty cell instead of counting them all.
    /// </summary>
    public bool IsFreeCellAvailable()
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].IsEmpty)
            {
                return true;
            }
        }

        return false;
    }

    public void OnLevelUp(int level)
    {
    }

    /// <summary>
    /// Rescales only each cell's first child: as a crate if it has Crate, else as a minion; other
    /// children keep their scale.
    /// </summary>
    void DecreaseMinionsAndCratesSizes()
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].transform.childCount > 0)
            {
                var crate = Cells[i].transform.GetChild(0).GetComponent<Crate>();
                if (crate != null)
                {
                    crate.transform.localScale = new Vector3(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), 1f);
                }
                else
                {
                    var minion = Cells[i].transform.GetChild(0).GetComponent<Minion>();
                    if (minion != null)
                    {
                        minion.transform.localScale = new Vector3(MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel), 1f);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Highlights occupied cells of the given tier, skipping the dragged minion's own cell and
    /// cells whose item has no Minion.
    /// </summary>
    public void HighlightSelectedCells(Cell minionCell, int index)
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            if (Cells[i].Item != null && !Cells[i].IsEmpty)
            {
                if (Cells[i].MinionIndex == index)
                {
                    if (Cells[i] != minionCell)
                    {
                        if (Cells[i].Item.GetComponent<Minion>() != null)
                        {
                            Cells[i].DisplaySelected();
                        }
                    }
                }
            }
        }
    }

    public void HideAllHighlightedCells()
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            Cells[i].HideSelected();
        }
    }

    /// <summary>
    /// Calls SetSiblIndex on every cell in list order; Minion.OnEndDrag uses this after a drag
    /// changed sibling order.
    /// </summary>
    public void SetSiblIndexToAllCells()
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            Cells[i].SetSiblIndex();
        }
    }

    void Update()
    {
        // Pressing R prints the free-cell count and whether a free cell exists.
        if (Input.GetKeyDown(KeyCode.R))
        {
            print(Map.Instance.GetFreeCellsCount());
            print(Map.Instance.IsFreeCellAvailable());
        }
    }
}
