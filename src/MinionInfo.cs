/// <summary>
/// Weapon indexes that gate features, compared with MinionsManager.LastUnlockedMinion. Boxes start
/// past Butterfly; the first weapon box, dropped free at index 3, opens free below Bee.
/// </summary>
public static class MinionInfo
{
    public const int Butterfly = 2;
    public const int Bee = 4;
}
