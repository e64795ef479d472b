/// <summary>
/// Look settings of the current reskin.
/// </summary>
public class RescinsManager : SingletonBehaviour<RescinsManager>
{
    public bool DisplayShadowOnCells;
    public MinionAnimationType MinionAnimationType;
}
