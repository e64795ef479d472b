/// <summary>
/// Publisher settings; productName is the title of the game's notifications.
/// </summary>
public class WelrozoManager : SingletonBehaviour<WelrozoManager>
{
    public string productName;
}
