/// <summary>
/// Names of analytics events, grouped roughly by feature: rating-prompt clicks, a total count plus
/// one entry per video placement, the eight tutorial steps, box drops, shop purchases, survey and
/// share actions, welcome-back panel variants, daily rewards, prestige, ticket claims and uses,
/// interstitial display, GDPR prompt actions, booster boxes and level-up panel actions. No member
/// sets an explicit value, so each gets its position, starting from OnClick_RateYES at 0. Inserting
/// or reordering members shifts the integer of every member after that point, which matters
/// anywhere these values are stored or compared as numbers.
/// </summary>
public enum AnalyticsEvent
{
    OnClick_RateYES,
    OnClick_RateLATER,
    OnClick_RateNever,

    MinionDiscovered,

    Video_Total,
    Video_DoubleCoinsProduction,
    Video_MysteryBox,
    Video_GetMinionFromShop,
    Video_WelcomeBack,
    Video_PickABoxMinigame,
    Video_ReduceDailyTime,
    Video_DoublePinata,
    Video_FreeTicket,
    Video_WeaponBox,
    Video_CoinsBox,
    Video_PrestigeBoost,
    Video_NotEnoughCoinsUpgrade,
    Video_ExtendMagnetBonus,
    Video_ExtendFasterBoxesBonus,
    Video_ExtendX2BoostBonus,

    Tutorial_1_TapToOpenCrates,
    Tutorial_2_LetsDoItAgain,
    Tutorial_3_IdenticalCanBeMerged,
    Tutorial_4_RepeatedlyTapDoDrop,
    Tutorial_5_WaitingBeforeShop,
    Tutorial_6_OpenTheShop,
    Tutorial_7_UseYourCoins,
    Tutorial_8_Finished,

    OnClick_StarterPack,

    Drop_Box,
    Drop_MysteryBox,
    Drop_GiftBox,
    Drop_CoinsBox,
    DropFreeWeaponsBox,

    MinionPurchased,

    Buy_StarterPack,
    Buy_FasterCrates,
    Buy_MoreMystery,
    Buy_BetterCrates,
    Buy_GoldenFinger,
   
    ShowBanner,

    DiscoverWorld1_Minion,

    OnOpenDoubleProductionHUD,

    OpenPollfishPanel,
    StartPollfishSurvey,
    CompletePollfishSurvey,

    ShareBoxDrop,
    ShareSuccessful,

   IconFromBackendClicked,

   WelcomeBackAB_ShowX2Panel,
   WelcomeBackAB_ShowX3Panel,
   WelcomeBackAB_X2VideoWatched,
   WelcomeBackAB_X3VideoWatched,

   WelcomeBackBC_X3_Show,
   WelcomeBackBC_X4_Show,
   WelcomeBackBC_X3_Watched,
   WelcomeBackBC_X4_Watched,
   
   DailyReward_Day,
   GetFreeCoinsWithTimer,
   
   ApplyPrestige,
   RestartTheGameFor1000Gold,
   Tickets_Claim2ForFree,
   Tickets_Claim5ForFree,
   Tickets_SpentNowButtonPressed,
   Tickets_Used_FastForwardTime,
   Tickets_Used_Magnet,
   Tickets_Used_FastWeaponDrop,
   Tickets_Used_WeaponsBox,
   Tickets_NeedMoreTicketsPressed,
   PinataOpen,
   InterstitialShow,
   Interstitial_Ad,
   Interstitial_No_Ad,

   TestGroupA_WithAd,
   TestGroupB_NoAd,
   Collection_1,
   Collection_2,
   WeaponBox_SpendTickets,

   OnOpenWeaponboxHUD,

   GDPR_HUD_open,
   GDPR_HUD_pressOK,
   coinBoxBoosterDropOnField,
   coinBoxBoosterVideoClicked,
   weaponBoxBoosterDropOnField,
   weaponBoxBoosterVideoClicked,
   magnetBoxBoosterDropOnField,
   magnetBoxBoosterVideoClicked,
   speedBoxBoosterDropOnField,
   speedBoxBoosterVideoClicked,
   userLevelUpHudAppear,
   userLevelUpHudCollect,
   userLevelUpHudCollectVideo,
   Instant50TicketsPrestige
}
