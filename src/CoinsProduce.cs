/*
 * Shows a floating "+amount" coin label that resets to a fixed start position, fades in, rises and
 * fades out, with a coin sound on each call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinsProduce : MonoBehaviour
{
    [SerializeField] private Text coinsAmountText;

    private RectTransform rectTransform;

    /// <summary>
    /// The RectTransform is cached in Start, and DisplayProduceCoins fills it in lazily if it is
    /// called before Start has run.
    /// </summary>
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void DisplayProduceCoins(string s)
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        
        // Each call snaps back to the same start point, so overlapping calls restart the popup
        // instead of stacking it.
        rectTransform.anchoredPosition = new Vector2(0.6491f, -25f);
        // The zero-length fade hides the text at once, and its completion starts a 0.5-second fade
        // back in.
        coinsAmountText.DOFade(0, 0).OnComplete(() => coinsAmountText.DOFade(1, 0.5f));
        coinsAmountText.text = "+" + s;
        // The label rises 30 units over 1.5 seconds. For example, it moves from y = -25 to y = 5.
        rectTransform.DOAnchorPosY(rectTransform.anchoredPosition.y + 30, 1.5f);
        
        // The fade-out starts 0.5 seconds after the call and overlaps the rise.
        Invoke(nameof(FadeOffWithDelay), 0.5f);
        
        SoundManager.Instance.PlaySound(Sounds.CoinProduce);
    }

    private void FadeOffWithDelay()
    {
        coinsAmountText.DOFade(0, 0.5f);
    }
}
