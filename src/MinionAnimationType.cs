/// <summary>
/// Minion animation styles, with Bounce as 0 and Rotate as 1.
/// </summary>
public enum MinionAnimationType
{
    Bounce,
    Rotate
}
