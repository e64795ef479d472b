/*
 * Hands the upgrade level to Clicker's timer on start, purchase and reset.
 */
namespace Upgrades
{
    public class FasterBoxes : UpgradeBase
    {
        protected override void ApplyEffect()
        {
            Clicker.Instance.DecreaseTimer(CurrentLevel);
        }
    }
}
