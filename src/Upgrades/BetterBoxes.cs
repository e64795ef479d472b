namespace Upgrades
{
    public class BetterBoxes : UpgradeBase
    {
        /// <summary>
        /// The tier of dropped weapons is the upgrade level.
        /// </summary>
        public int GetMinionIndex()
        {
            return CurrentLevel;
        }
    }
}
