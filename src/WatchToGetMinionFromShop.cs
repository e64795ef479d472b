/*
 * Offers a shop minion in exchange for a rewarded video. When the shop opens, every item's watch
 * button is hidden and at most one is shown again, and only if the map has a free cell.
 * WatchVideoForMinion stores the chosen index and starts the ad. VideoWatchedCallback later reads
 * that stored index to spawn a crate and fill the success panel with the minion's name and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchToGetMinionFromShop : SingletonBehaviour<WatchToGetMinionFromShop>
{
    public GameObject WatchCratePrefab, SuccessPanel;
    public Text DescriptionText;
    public Animator TitleAnimator;
    public Image MinionImage;

    private int _minionIndex;

    public void CheckIfFreeCellAvailable()
    {
    }
    public void OnClick_OnShopOpen()
    {
        for (int i = 0; i < Shop.Instance.MinionItemsLst.Count; i++)
        {
            Shop.Instance.MinionItemsLst[i].HideWatchGO();
        }

        if (MinionsManager.Instance.LastUnlockedMinion >= 5 && Map.Instance.IsFreeCellAvailable())
        {
            // The item shown sits five below the last unlocked minion. For example,
            // LastUnlockedMinion 7 shows item 2, and values below 5 show none.
            Shop.Instance.MinionItemsLst[MinionsManager.Instance.LastUnlockedMinion-5].DisplayWatchGO();
        }
    }
    public void WatchVideoForMinion(int index)
    {
        _minionIndex = index;
        AdsManager.Instance.ShowRewardedVideo(VideoType.GetMinionFromShop);
    }
    public void VideoWatchedCallback()
    {
        // Without a free cell at callback time, nothing is granted and the panel stays hidden.
        if (Map.Instance.IsFreeCellAvailable())
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_GetMinionFromShop);
            CratesManager.Instance.SpawnCrate(_minionIndex, true);

            SuccessPanel.SetActive(true);
            DescriptionText.text = "You just received your free " + MinionsManager.Instance.Names[_minionIndex];
            SoundManager.Instance.PlaySound(Sounds.OpenPanel);

            CheckIfFreeCellAvailable();

            TitleAnimator.SetTrigger("Start");
            MinionImage.sprite = MinionsManager.Instance.Sprites[_minionIndex];
            MinionImage.GetComponent<Animator>().SetTrigger("Start");
        }
    }
}
