/// <summary>
/// Achievement identifiers, seven in all, numbered 0 through 6 by position.
/// </summary>
public enum AchievementsEnum
{
    MergeExplorer,
    NoviceMerger,
    TinySpender,
    LittleFarmer,
    GottaTapFast,
    Unpacker,
    MysteryHero
}
