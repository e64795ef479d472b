/*
 * Lets a player drag a minion between cells and produces coins for its tier. Drag start lifts the
 * cell above its neighbours, disables the grid layout and ray blocking, and highlights same-tier
 * cells; drag end restores them. ProduceCoins adds gold, prestige and doubling bonuses to the
 * tier's GameMath output, then credits the result. SetCell must be called first, because the
 * handlers use the stored cell.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Minion : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Shared by all minions; set at drag start and cleared at drag end.
    /// </summary>
    public static GameObject itemBeingDragged;

    public int Index;
    public bool DraggingByMagnet = false;
    
    public bool CanDrag = true;

    private Vector3 _startPosition;
    private Transform _startParent;
    private Cell _cell;

    private bool _isDragging;

    private Animator _animator;

    private double _produceCoins;

    private bool _isRotateAnimationPlaying;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (CanDrag)
        {
            // A second finger cancels the start before any state changes.
            if (Input.touchCount > 1)
            {
                return;
            }

            itemBeingDragged = gameObject;
            _startPosition = transform.position;

            _startParent = transform.parent;
            // Turning off ray blocking lets the pointer reach cells beneath the dragged minion.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            // Disabling the grid keeps the sibling change below from re-laying out the cells.
            transform.parent.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;

            var siblIndex = transform.parent.GetSiblingIndex();
            // Moving the cell 20 places later draws it above its neighbours.
            transform.parent.SetSiblingIndex(siblIndex + 20);

            _cell.HideNumber(_cell);

            Map.Instance.HighlightSelectedCells(_cell, Index);

            SoundManager.Instance.PlaySound(Sounds.StartDragMinion);
            _animator.SetTrigger("BigScale");

            _isDragging = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (CanDrag)
        {
            // A second touch mid-drag ends the drag and snaps the minion to local (0, 20, 0), both
            // now and again after 0.5 s.
            if (Input.touchCount > 1)
            {
                eventData.pointerDrag = null;
                OnEndDrag(eventData);
                SetInitialPos();

                Invoke("SetInitialPos", 0.5f);
                return;
            }

            transform.position = Input.mousePosition;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (CanDrag)
        {
            itemBeingDragged = null;
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            // If no other code reparented the minion during the drag, it returns to its start
            // position.
            if (transform.parent == _startParent)
            {
                transform.position = _startPosition;
            }

            // Restores this cell's order from CellIndex, then resets every cell's order.
            transform.parent.SetSiblingIndex(_cell.CellIndex);

            _cell.DisplayNumber(Index);

            Map.Instance.HideAllHighlightedCells();
            Map.Instance.SetSiblIndexToAllCells();
        }

        // These run even when CanDrag is false.
        _isDragging = false;
        _animator.SetTrigger("NormalScale");
    }

    void SetInitialPos()
    {
        transform.localPosition = new Vector3(0, 20, 0);
    }

    public bool IsDragging()
    {
        return _isDragging;
    }

    /// <summary>
    /// Does the same lift as OnBeginDrag, minus the touch check, static reference, highlights and
    /// sound.
    /// </summary>
    public void StartDragFromTutorial()
    {
        _startPosition = transform.position;

        _startParent = transform.parent;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        transform.parent.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;

        var siblIndex = transform.parent.GetSiblingIndex();
        transform.parent.SetSiblingIndex(siblIndex + 20);

        _cell.HideNumber(_cell);

        _animator.SetTrigger("BigScale");

        _isDragging = true;
    }

    public void EndDragFromTutorial()
    {
        // Does nothing without a CanvasGroup, and does not reset every cell's order.
        if (GetComponent<CanvasGroup>() != null)
        {
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            if (transform.parent == _startParent)
            {
                transform.position = _startPosition;
            }

            transform.parent.SetSiblingIndex(_cell.CellIndex);

            _cell.DisplayNumber(Index);

            Map.Instance.HideAllHighlightedCells();

            _animator.SetTrigger("NormalScale");

            _isDragging = false;
        }
    }

    /// <summary>
    /// Moves up one tier, so Sprites needs an entry at the new Index. Coins are paid at the new
    /// tier while the image is hidden, and the image reappears after 0.3 s.
    /// </summary>
    public void LevelUp()
    {
        Index++;
        GetComponent<Image>().sprite = MinionsManager.Instance.Sprites[Index];
        GetComponent<Image>().enabled = false;

        ProduceCoins();
        
        _cell.DisplayNumber(Index);
        _cell.DisplayCoinsProduce(_produceCoins);

        Invoke("DisplayMinionImgWithDelay", 0.3f);
    }

    void DisplayMinionImgWithDelay()
    {
        GetComponent<Image>().enabled = true;
    }

    void OnEnable()
    {
        // PlayBounceAnimation checks this for null, but the other trigger calls assume it is set.
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Example: base 100 and TotalGold 20 give a bonus of 20, so 120. A prestige factor of 1.5
    /// makes 180, and active doubling makes 360.
    /// </summary>
    public void ProduceCoins()
    {
        double minionsProduce = Engine.GameMath.GetCoinsAmountMinionProduce(Index);
        double starsBonus = GameManager.Instance.TotalGold;

        double percent = minionsProduce / 100;
        double bonusCoins = percent * starsBonus;
        double sumWithBonus = minionsProduce + bonusCoins;

        double xFactor = Prestige.StarsPrestige.Instance.GetXFactor();
        double xFactorProduce = xFactor * sumWithBonus;

        double result = DoubleCoinsProduction.Instance.IsActivated() ? xFactorProduce * 2 : xFactorProduce;
        _produceCoins = result;
        GameManager.Instance.AddCoins(result);
        Levels.LevelsManager.Instance.AddPoints(result);
        _cell.DisplayCoinsProduce(result);

        Bounce();
    }

    void Bounce()
    {
        // No bounce during a drag; the style comes from RescinsManager.
        if (!_isDragging)
        {
            switch (RescinsManager.Instance.MinionAnimationType)
            {
                case MinionAnimationType.Bounce:
                    PlayBounceAnimation();
                    break;
                case MinionAnimationType.Rotate:
                    PlayRotateBounceAnimation();
                    break;
            }
        }
    }

    public void SetCell(Cell cell)
    {
        _cell = cell;
    }

    public Cell GetCell()
    {
        return _cell;
    }

    public void PlayRotateAnimation()
    {
        _isRotateAnimationPlaying = true;
        _animator.SetTrigger("Start");
    }

    public void StopRotateAnimation()
    {
        _animator.SetTrigger("Stop");
        _isRotateAnimationPlaying = false;
    }

    public void PlayBounceAnimation()
    {
        // Bounces are skipped while the rotate flag is set.
        if (!_isRotateAnimationPlaying && _animator != null)
        {
            _animator.SetTrigger("Bounce");
        }
    }

    void PlayRotateBounceAnimation()
    {
        if (!_isRotateAnimationPlaying)
        {
            _animator.SetTrigger("BounceRotate");
        }
    }

    public double GetProduceCoinsValue()
    {
        return _produceCoins;
    }
}
