/*
 * Holds references to top-of-screen UI elements and has routines that shift them down or hide
 * them. The top bar is set to a fixed anchored position. The coin end markers and the level-up
 * finger helper each move 40 units lower, the shop ticket price texts move 6 lower, and the shop
 * head image is hidden.
 */
using UnityEngine;
public class IPhoneXUIScaler : MonoBehaviour
{
    /// <summary>
    /// Container for the top UI. It is moved to an absolute anchored position rather than by an
    /// offset.
    /// </summary>
    [SerializeField] private RectTransform topElements;
    [SerializeField] private GameObject liamaHeadInShopPanel;

    [Space, Header("Links to flying coins end position")]
    [SerializeField] private RectTransform endPosForWelcomeBackCoinsMovingTop;
    [SerializeField] private RectTransform endPosForWelcomeBackTripleCoinsMovingTop;
    [SerializeField] private RectTransform endPosForShareCoinsMovingTop;
    [SerializeField] private RectTransform endPosForLvlUpCoinsMovingTop;
    [SerializeField] private RectTransform endPosForLvlUpXCoinsMovingTop;

    /// <summary>
    /// Helper image on level-up that gets the same 40-unit drop as the coin targets.
    /// </summary>
    [Space, SerializeField] private RectTransform levelUpFingerHelperImage;

    [Space, Header("Links to text prices for tickets in shop")]
    [SerializeField] private RectTransform[] textPricesForTicketsInShop;

    private void Start()
    {
    }

    void PlaceTopUIElementsDown()
    {
        // This sets an absolute position and forces x to 0, so repeating it changes nothing. The
        // relative shifts below add up instead: two calls move an element 80 units.
        topElements.anchoredPosition = new Vector2(0, -40);
    }

    void HideLiamaHeadImageInShopPanel()
    {
        liamaHeadInShopPanel.SetActive(false);
    }

    void PlaceFlyingCoinsEndPositionDown()
    {
        // Each marker keeps its x and loses 40 in y; for example, an anchored y of 120 becomes 80.
        endPosForWelcomeBackCoinsMovingTop.anchoredPosition = new Vector2(endPosForWelcomeBackCoinsMovingTop.anchoredPosition.x, endPosForWelcomeBackCoinsMovingTop.anchoredPosition.y - 40);
        endPosForWelcomeBackTripleCoinsMovingTop.anchoredPosition = new Vector2(endPosForWelcomeBackTripleCoinsMovingTop.anchoredPosition.x, endPosForWelcomeBackTripleCoinsMovingTop.anchoredPosition.y - 40);
        endPosForShareCoinsMovingTop.anchoredPosition = new Vector2(endPosForShareCoinsMovingTop.anchoredPosition.x, endPosForShareCoinsMovingTop.anchoredPosition.y - 40);
        endPosForLvlUpCoinsMovingTop.anchoredPosition = new Vector2(endPosForLvlUpCoinsMovingTop.anchoredPosition.x, endPosForLvlUpCoinsMovingTop.anchoredPosition.y - 40);
        endPosForLvlUpXCoinsMovingTop.anchoredPosition = new Vector2(endPosForLvlUpXCoinsMovingTop.anchoredPosition.x, endPosForLvlUpXCoinsMovingTop.anchoredPosition.y - 40);
    }

    void PlaceLvlUpFingerHelperDown()
    {
        levelUpFingerHelperImage.anchoredPosition = new Vector2(levelUpFingerHelperImage.anchoredPosition.x, levelUpFingerHelperImage.anchoredPosition.y - 40);
    }

    void PlaceTextPricesForTicketsDown()
    {
        // An empty array leaves nothing to move. Each price keeps its x and drops 6 units.
        for (int i = 0; i < textPricesForTicketsInShop.Length; i++)
        {
            textPricesForTicketsInShop[i].anchoredPosition = new Vector2(textPricesForTicketsInShop[i].anchoredPosition.x, textPricesForTicketsInShop[i].anchoredPosition.y-6);
        }
    }
}
