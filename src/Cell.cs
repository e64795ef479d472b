/*
 * Manages one grid cell that holds at most one minion as a child object at sibling index 1. OnDrop
 * handles a dragged minion in three ways: it moves into an empty cell, merges with an equal-index
 * minion on the cell, or swaps with a different minion. Each move keeps the pieces in step: the
 * minion's stored cell (SetCell), both cells' IsEmpty flags, the number badge and the coin-yield
 * text. OnDropFromTutorial and OnDropFromMergeTicket run the same merge steps without a pointer
 * drag. A repeating FixEmptyCell check and delayed duplicate cleanup repair cells whose flag,
 * badge and children disagree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Besides the minion, a cell is expected to have four other children. Several checks use the child
/// count, so adding or removing a child from the cell prefab changes what counts as occupied.
/// </summary>
public class Cell : MonoBehaviour, IDropHandler
{
    public Text NumberText;
    public GameObject SelectedGO;
    public GameObject FusionGO;
    /// <summary>
    /// This is the index last passed to DisplayNumber. FixEmptyCell uses it to respawn the same
    /// minion.
    /// </summary>
    public int MinionIndex;
    public int CellIndex;
    public CoinsProduce CoinsProduce;
    public Image NumberImage;
    public Text StaticCoinsProduceText;
    public Text DebugText;
    
    /// <summary>
    /// This flag is kept by hand on every move and is not derived from the children, so it can
    /// drift from the child count; IsReallyEmpty and FixEmptyCell compare the two.
    /// </summary>
    public bool IsEmpty = true;
    
    /// <summary>
    /// This is the yield last stored or read from the minion. DisplayNumber shows it again without
    /// recomputing it.
    /// </summary>
    private double produceCoinsValue;
    
    void Start () {

        // The check first runs after 2 seconds and then repeats every 2 seconds for the cell's
        // whole life.
        InvokeRepeating(nameof(FixEmptyCell), 2f, 2f);
    }

    /// <summary> Current Minion Cell On </summary>
    public GameObject Item
    {
        get
        {
            // A cell counts as holding a minion only when it has exactly five children, and the
            // minion is read from child index 1. This is why every placement below moves the
            // minion to sibling index 1.
            return transform.childCount == 5 ? transform.GetChild(1).gameObject : null;
        }
        set
        {
            Item = value;
        }
    }

    // Unity method
    public void OnDrop(PointerEventData eventData)
    {
        // if something (Minion) is being dragged
        if (Minion.itemBeingDragged != null)
        {
            // The sound plays on any drop of a dragged minion, even when the drop is then refused
            // or does nothing.
            SoundManager.Instance.PlaySound(Sounds.PutMinionIntoCell);
            
            Minion minion = Minion.itemBeingDragged.GetComponent<Minion>();

            // if this cell does not contain any item (Minion) on it
            if (!Item)
            {
                // if IsEmpty == true and current Cell is really empty
                if (IsEmpty && IsReallyEmpty())
                {
                    // from old cell
                    Cell oldCell = Minion.itemBeingDragged.transform.parent.GetComponent<Cell>();
                    // The source cell is freed first, before reparenting, because afterwards the
                    // dragged object's parent is this cell and the old one can no longer be found.
                    oldCell.IsEmpty = true;
                    HideNumber(oldCell);

                    Minion.itemBeingDragged.transform.SetParent(transform);
                    Minion.itemBeingDragged.transform.position = transform.position;
                    // Setting position aligns the minion in world space. The anchored offset then
                    // lifts it 20 units above the cell's anchor.
                    Minion.itemBeingDragged.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);

                    // to new cell
                    IsEmpty = false;
                    
                    // update Minion to remember its last cell
                    minion.SetCell(this);
                
                    DisplayNumber(minion.Index);

                    Minion.itemBeingDragged.transform.SetSiblingIndex(1);
                
                    DisplayStaticCoinsProduce();
                    
                    // Stale or duplicate minions can sit in a cell for a moment, so this waits 0.5
                    // seconds and then prunes down to one minion.
                    StartCoroutine(RemoveDoubleMinionInCellCoroutine(minion.GetCell(), 0.5f));
                }
            }
            else // current cell does contain some item (Minion)
            {
                // A merge needs two distinct objects with the same index, both below 504. Dropping
                // a minion back onto its own cell fails the first test and goes to the swap
                // branch.
                if (Minion.itemBeingDragged != null)
                {
                    Minion minionOnToDrop = minion;
                    Minion minionOnCell = Item.GetComponent<Minion>();
                    
                    // if there is a Minion on this cell
                    if (minionOnCell != null)
                    {
                        //if we drop same minion, then fuse them into one
                        if (minionOnCell != minionOnToDrop && minionOnCell.Index == minionOnToDrop.Index 
                                                           && minionOnToDrop.Index < 504 && minionOnCell.Index < 504)
                        {
                            // Minions being moved by a magnet are left to that flow, and
                            // OnDropFromMergeTicket clears the flag when it finishes.
                            if (minionOnToDrop.DraggingByMagnet || minionOnCell.DraggingByMagnet)
                            {
                                return;
                            }
                            
                            // A minion already at the last sprite index cannot level up, so two
                            // max-level minions are left where they are.
                            if (minionOnToDrop.Index == MinionsManager.Instance.Sprites.Count - 1)
                            {
                                return;
                            }
                            
                            // add minion level increase to the Counter
                            MinionsManager.Instance.OnMinionMerged(minionOnCell);
                            
                            // The merge counter is credited with the resident minion before it is
                            // destroyed.
                            Cell oldCell = Minion.itemBeingDragged.transform.parent.GetComponent<Cell>();
                            oldCell.IsEmpty = true;
    
                            // Unity's Destroy takes effect at the end of the frame, so the
                            // resident minion is still a child during the steps below.
                            Destroy(transform.GetChild(1).gameObject);
                    
                            Minion.itemBeingDragged.transform.SetParent(transform);
                            Minion.itemBeingDragged.transform.position = transform.position;
                            Minion.itemBeingDragged.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
                            
                            // update cell before LevelUp, which pays the new tier's yield on it
                            minionOnToDrop.SetCell(this);
                            
                            minionOnToDrop.LevelUp();
                            
                            StartCoroutine(PlayFusion());

                            Minion.itemBeingDragged.transform.SetSiblingIndex(1);
                            
                            // Yield is read through the minion's cell, which SetCell has just
                            // pointed at this cell.
                            minionOnToDrop.GetCell().DisplayStaticCoinsProduce();
                            
                            HideNumber(oldCell);

                            StartCoroutine(RemoveDoubleMinionInCellCoroutine(minionOnToDrop.GetCell(), 0.5f));
                        }
                        else // if dropping different minions, then swap them
                        {
                            if (minionOnToDrop.DraggingByMagnet || minionOnCell.DraggingByMagnet)
                            {
                                return;
                            }
                            
                            // references to dragging and dropping minion cells
                            Cell draggingCell = this;
                            // This reads the dragged minion's cell before its SetCell call below
                            // changes it. Reordering would make both minions end up in this cell.
                            Cell droppingCell = minionOnToDrop.GetCell();
                            
                            // prevent null method crash
                            Minion draggingMinion = minion;
                            // The dragged minion goes into this cell, and the resident minion goes
                            // back to the dragged minion's former cell. Both stay occupied, so
                            // neither IsEmpty flag changes.
                            Minion droppingMinion = Item.GetComponent<Minion>();
                            
                            /// Move to dragging cell
                            
                            draggingMinion.transform.SetParent(draggingCell.transform);
                            draggingMinion.transform.position = draggingCell.transform.position;
                            draggingMinion.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);

                            // update cell
                            draggingMinion.SetCell(draggingCell);
                            
                            /// Move to dropping cell
                            
                            droppingMinion.transform.SetParent(droppingCell.transform);
                            droppingMinion.transform.position = droppingCell.transform.position;
                            droppingMinion.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
                            
                            // update cell
                            droppingMinion.SetCell(droppingCell);
                            
                            // update view
                            droppingCell.DisplayNumber(droppingMinion.Index);
                            
                            draggingMinion.transform.SetSiblingIndex(1);
                            // Both minions are set to index 1 in their new parents so Item and the
                            // child-1 lookups find them.
                            droppingMinion.transform.SetSiblingIndex(1);
                            
                            // update info about the number of produce coins
                            DisplayStaticCoinsProduce();
                            droppingCell.DisplayStaticCoinsProduce();
                        }
                    }
                }
            }
        }
    }
    
    /// <summary> Check if the cell is really empty </summary>
    public bool IsReallyEmpty()
    {
        // Until the tutorial reaches ChoiceBetween0Or1, every cell reports empty whatever its
        // children. After that, exactly four children means no minion is present.
        if (TutorialManager.Instance.currentStep < TutorialStep.ChoiceBetween0Or1)
        {
            return true;
        }
        
        if (transform.childCount == 4)
        {
            return true;
        }
        return false;
    }
    
    /// <summary> Drop From Tutorial </summary>
    public void OnDropFromTutorial()
    {
        // FindObjectsOfType gives no fixed order; this relies on the tutorial having exactly the
        // two minions to merge, and puts the one already in this cell second.
        Minion[] minions = FindObjectsOfType<Minion>();
        // The minion that moves in is minions[0], and minions[1], whose object sits at child 1
        // here, is credited to the merge counter and destroyed.
        if (minions.Length > 1 && minions[0].GetCell() == this)
        {
            System.Array.Reverse(minions);
        }
        if (minions.Length > 1 && minions[0].Index < 504 && minions[1].Index < 504)
        {
            MinionsManager.Instance.OnMinionMerged(minions[1]);

            // The moving minion's old cell is freed.
            Cell oldCell = minions[0].GetCell();
            oldCell.IsEmpty = true;
            HideNumber(oldCell);
            
            Destroy(transform.GetChild(1).gameObject);
                    
            minions[0].transform.SetParent(transform);
            minions[0].transform.position = transform.position;
            minions[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);

            // update cell before LevelUp, which shows the new tier on it
            minions[0].SetCell(this);
                            
            minions[0].LevelUp();
                            
            StartCoroutine(PlayFusion());
        }
    }
    
     /// <summary> Drop From Merge Ticket </summary>
    public void OnDropFromMergeTicket(List<Minion> minionsPair)
    {
        // The pair's first minion moves into this cell and levels up. The minion at child 1 of the
        // second minion's cell is then destroyed.
        if (minionsPair[0].Index < 504 && minionsPair[1].Index < 504)
        {
            if (minionsPair[0] != null)
            {
                MinionsManager.Instance.OnMinionMerged(minionsPair[0]);

                Cell oldCell = minionsPair[0].GetCell();
                oldCell.IsEmpty = true;
                HideNumber(oldCell);
            
                minionsPair[0].transform.SetParent(transform);
                minionsPair[0].transform.position = transform.position;
                minionsPair[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);
            
                // update cell
                minionsPair[0].SetCell(this);
            
                minionsPair[0].LevelUp();
                StartCoroutine(PlayFusion());

                // The sibling order is fixed again after 0.5 seconds, because the destroy below
                // and the level-up can leave other children ahead of the minion.
                StartCoroutine(SetCorrectMinionOrder(minionsPair[0]));
                
                // These flags are restored so the merged minion can be dragged again and is no
                // longer blocked by the magnet checks in OnDrop.
                minionsPair[0].CanDrag = true;

                if (minionsPair[1].GetCell().transform.GetChild(1).GetComponent<Minion>() != null)
                {
                    Destroy(minionsPair[1].GetCell().transform.GetChild(1).gameObject);
                }
            
                // This runs at once, unlike the drag paths, which wait 0.5 seconds.
                RemoveDoubleMinionInCell(minionsPair[0].GetCell());
                
                minionsPair[0].DraggingByMagnet = false;
            }
            else
            {
                print("MinionsPair[0] IS NULL!!!");
            }
        }
    }
    
    /// <summary>
    /// The null check covers a minion that was destroyed during the half-second wait.
    /// </summary>
    private IEnumerator SetCorrectMinionOrder(Minion m)
    {
        yield return new WaitForSeconds(0.5f);
        
        if (m != null)
        {
            m.transform.SetSiblingIndex(1);
        }
    }

    /// <summary> Removes Minion if found more than one Minion in this cell</summary>
    private IEnumerator RemoveDoubleMinionInCellCoroutine(Cell cell, float delay)
    {
        yield return new WaitForSeconds(delay);
        RemoveDoubleMinionInCell(cell);
    }

    /// <summary>
    /// This collects every child with a Minion. If there is more than one, it destroys only the one
    /// earliest in child order. For example, with minions at children 1 and 3, child 1 is removed,
    /// and a third minion would survive this call.
    /// </summary>
    private void RemoveDoubleMinionInCell(Cell cell)
    {
        List<Minion> minions = new List<Minion>();
        
        for (int i = 0; i < cell.transform.childCount; i++)
        {
            if (cell.transform.GetChild(i).GetComponent<Minion>() != null)
            {
                minions.Add(cell.transform.GetChild(i).GetComponent<Minion>());
            }
        }

        if (minions.Count > 1)
        {
            Destroy(minions[0].gameObject);
        }
    }

    /// <summary>
    /// This acts on the given cell, not on this one. The badge is the parent object of NumberText,
    /// so hiding it hides both the digit and its image.
    /// </summary>
    public void HideNumber(Cell cell)
    {
        if (cell.NumberText != null)
        {
            cell.NumberText.transform.parent.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// The badge shows index + 1, and the last sprite index shows "max". For example, index 0 shows
    /// "1", and with 20 sprites index 19 shows "max".
    /// </summary>
    public void DisplayNumber(int number)
    {
        if (NumberText != null)
        {
            NumberText.transform.parent.gameObject.SetActive(true);
            NumberText.text = number == MinionsManager.Instance.Sprites.Count - 1
                ? "max": (number + 1).ToString();

            MinionIndex = number;

            // The badge sprite comes from CellNumberColor, which cycles its colours every 12
            // levels.
            NumberImage.sprite = Engine.CellNumberColor.Instance.GetSprite(number);

            StaticCoinsProduceText.text = Utilities.NiceCurrencyFormat(produceCoinsValue, 2);
        }
    }

    /// <summary>
    /// This assumes a minion is at child 1, and it throws if child 1 has no Minion.
    /// </summary>
    public void DisplaySelected()
    {
        SelectedGO.SetActive(true);

        transform.GetChild(1).GetComponent<Minion>().PlayRotateAnimation();
    }

    /// <summary>
    /// Only cells with five, six or seven children get their child-1 minion's rotation stopped. Any
    /// other child count just hides the highlight.
    /// </summary>
    public void HideSelected()
    {
        SelectedGO.SetActive(false);

        if (transform.childCount == 7)
        {
            if (transform.GetChild(1).GetComponent<Minion>() != null)
            {
                transform.GetChild(1).GetComponent<Minion>().StopRotateAnimation();
            }
        }
        else if (transform.childCount == 6)
        {
            if (transform.GetChild(1).GetComponent<Minion>() != null)
            {
                transform.GetChild(1).GetComponent<Minion>().StopRotateAnimation();
            }
        }
        else if (transform.childCount == 5)
        {
            if (transform.GetChild(1).GetComponent<Minion>() != null)
            {
                transform.GetChild(1).GetComponent<Minion>().StopRotateAnimation();
            }
        }
    }

    /// <summary> Cell index in debug menu </summary>
    [ContextMenu("Text_DebugCellIndex")]
    public void DebugCellIndex()
    {
        // Siblings are matched by name, so each sibling that shares this object's name is logged.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).name == gameObject.name)
            {
                Debug.Log("index " + i);
            }
        }
    }
    
    private IEnumerator PlayFusion()
    {
        if (FusionGO != null)
        {
            FusionGO.SetActive(true);
            FusionGO.GetComponent<Animator>().SetTrigger("Start");
            yield return new WaitForSeconds(0.4f);
            // This checks again after the wait because the effect object may have been destroyed
            // meanwhile.
            if (FusionGO != null)
            {
                FusionGO.SetActive(false);
            }
        }
    }

    public void SetSiblIndex()
    {
        // This restores the cell's place among its siblings from CellIndex, which must be set
        // beforehand.
        transform.SetSiblingIndex(CellIndex);
    }

    /// <summary>
    /// This only stores the value. The text updates on the next DisplayNumber call.
    /// </summary>
    public void SetProduceCoinsValue(double v)
    {
        produceCoinsValue = v;
    }

    /// <summary>
    /// This shows the floating "+amount" popup through CoinsProduce and also refreshes the static
    /// yield label when one is assigned.
    /// </summary>
    public void DisplayCoinsProduce(double value)
    {
        produceCoinsValue = value;
        
        CoinsProduce.DisplayProduceCoins(Utilities.NiceCurrencyFormat(produceCoinsValue, 2));
        if (StaticCoinsProduceText != null)
        {
            StaticCoinsProduceText.text = Utilities.NiceCurrencyFormat(produceCoinsValue, 2);
        }
    }

    /// <summary>
    /// This takes the first Minion found in this cell's hierarchy as the source of the yield.
    /// </summary>
    public void DisplayStaticCoinsProduce()
    {
        if (GetComponentInChildren<Minion>() != null)
        {
            produceCoinsValue = GetComponentInChildren<Minion>().GetProduceCoinsValue();
            
            StaticCoinsProduceText.text = Utilities.NiceCurrencyFormat(produceCoinsValue, 2);
        }
        else
        {
            print("NULL!");
        }
    }

    public void DisplayStaticCoinsProduceWithDelay()
    {
        Invoke(nameof(DisplayStaticCoinsProduce), 0.5f);
    }

    /// <summary>
    /// The repair runs only for a cell that claims to be occupied while nothing is dragged, its
    /// badge is visible and it has at most four children, which is fewer than Item needs.
    /// </summary>
    private void FixEmptyCell()
    {
        if (!IsEmpty && Minion.itemBeingDragged == null && NumberText.transform.parent.gameObject.activeSelf
            && transform.childCount <= 4)
        {
            // Each child without a Minion sets the flag false, and the loop breaks when it finds
            // one. So the flag ends false only when no child has a Minion.
            bool minionFound = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<Minion>() != null)
                {
                    minionFound = true;
                    break;
                }
                minionFound = false;
            }

            if (!minionFound)
            {
                print("FIX EMPTY CELL BUG. CELL #" + CellIndex);
                // The flag is reset before respawning, so it matches the now-empty cell when
                // SpawnMinionExecute refills it with MinionIndex and no delay.
                IsEmpty = true;
                MinionsManager.Instance.SpawnMinionExecute(this, transform,
                    MinionIndex, 0f, false);
                RemoveDoubleMinionInCell(this);
            }
        }
    }
}
