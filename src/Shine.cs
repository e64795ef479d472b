/// <summary>
/// Targets for a shine effect: several buttons, a badge and an indicator.
/// </summary>
public enum Shine
{
    MinionBtn,
    UpgradesBtn,
    DressingRoomBtn,
    BoxIndicator,
    WelcomeBundleBadge,
    MessageUs,
}
