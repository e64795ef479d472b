/// <summary>
/// Identifiers for sound effects, from clicks and merges to purchases and achievements. Members
/// number from 0 by position, so reordering changes their values.
/// </summary>
public enum Sounds
{
    Clicker,
    MinionMerge,
    BoxOpen,
    NewMinionDiscovered,
    PutMinionIntoCell,
    OpenPanel,
    ClosePanel,
    ButtonClick,
    DoubleProductionWatched,
    DropBox,
    CoinProduce,
    ShowSpeech,
    OnMinionBuy,
    StartDragMinion,
    SuccesfulPurchase,
    OnLevelUp,
    GotGift,
    OpenGiftPanel,
    OpenRateMe,
    AchievementUnlocked,
    AchievementGetReward,
    OpenStarterPack,
    GotNewMinion,
    Swipe,
    NotEnough,
    DropEventBox
}
