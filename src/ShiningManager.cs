/*
 * Starts and stops shine effects on five UI elements, picked by a Shine value, with each effect
 * held in its own public field. Starting is gated by that element's enable flag, while stopping
 * ignores the flags. A Shine value with no matching case does nothing in either method.
 */
using UnityEngine;

public class ShiningManager : SingletonBehaviour<ShiningManager>
{
    public bool minionShineEnable;
    public bool upradesShineEnable;
    public bool dressingRoomShineEnable;
    public bool boxShineEnable;
    public bool welcomeBundleShineEnable;

    public ShineEffect minionBtn;
    public ShineEffect upgradesBtn;
    public ShineEffect dressingRoomBtn;
    public ShineEffect boxIndicator;
    public ShineEffect welcomeBundleBadge;

    /// <summary>
    /// When the element's flag is off, the call does nothing and its effect field is never read, so
    /// an unassigned effect goes unnoticed while its flag stays off.
    /// </summary>
    public void StartShine(Shine shine)
    {
        switch (shine)
        {
            case Shine.MinionBtn:
                if(minionShineEnable)
                    minionBtn.startShine();
                break;
            case Shine.UpgradesBtn:
                if(upradesShineEnable)
                    upgradesBtn.startShine();
                break;
            case Shine.DressingRoomBtn:
                if(dressingRoomShineEnable)
                    dressingRoomBtn.startShine();
                break;
            case Shine.BoxIndicator:
                if(boxShineEnable)
                    boxIndicator.startShine();
                break;
            case Shine.WelcomeBundleBadge:
                if (welcomeBundleShineEnable)
                    welcomeBundleBadge.startShine();
                break;
        }
    }

    /// <summary>
    /// Every case dereferences its effect field whatever the enable flag says, so this path needs
    /// each used effect assigned.
    /// </summary>
    public void StopShine(Shine shine)
    {
        switch (shine)
        {
            case Shine.MinionBtn:
                minionBtn.stopShine();
                break;
            case Shine.UpgradesBtn:
                upgradesBtn.stopShine();
                break;
            case Shine.DressingRoomBtn:
                dressingRoomBtn.stopShine();
                break;
            case Shine.BoxIndicator:
                boxIndicator.stopShine();
                break;
            case Shine.WelcomeBundleBadge:
                welcomeBundleBadge.stopShine();
                break;
        }

    }
}
