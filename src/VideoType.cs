/// <summary>
/// Video kinds, one per game feature, numbered from 0 by position, so inserting or reordering
/// members shifts their values.
/// </summary>
public enum VideoType
{
    DoubleCoinsProduction,
    MysteryBox,
    GetMinionFromShop,
    WelcomeBack,
    CoinsBox,
    PickABoxMinigame,
    ReduceDailyTimer,
    DoublePinata,
    Ticket,
    WeaponBox,
    TwoInOne,
    MagnetBox,
    LevelUp,
    PrestigeBoost,
    SpeedBoostBox,
    NotEnoughCoinsUpgrade,
    ExtendBonus,
}
