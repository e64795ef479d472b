using UnityEngine;

/// <summary>
/// A mystery crate sitting directly under its Cell. It holds the weapon six below the last
/// unlocked one, the same weapon Save stores for it.
/// </summary>
public class MysteryBoxCrate : MonoBehaviour
{
    public void OnClick_Unbox()
    {
        int minionIndex = System.Math.Max(0, MinionsManager.Instance.LastUnlockedMinion - 6);
        MinionsManager.Instance.SpawnMinionExecute(transform.parent.GetComponent<Cell>(), null, minionIndex, 0.25f, false);
        SoundManager.Instance.PlaySound(Sounds.BoxOpen);
        MysteryBox.Instance.StartTimer();
        Achievements.Instance.Increase(AchievementsEnum.MysteryHero);
        Destroy(gameObject);
    }
}
