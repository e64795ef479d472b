using DG.Tweening;
using UnityEngine;

public class Crate : MonoBehaviour
{
    public int MinionIndex;

    public bool fromShop;

    /// <summary> Click method from AnimatedButton script  </summary>
    public void OnClick_Unbox()
    {
        // Called by the button.
        SpawnMinion();
    }

    private void SpawnMinion()
    {
        // Спавн оружия уровня boxTierBet если upgradesManager.upgrades[1] активен
        if (!fromShop)
        {
            MinionIndex = Upgrades.UpgradesManager.Instance.
                Upgrades[1].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex();
        }

        // The extra tier is rolled (capped) by MinionsManager.SpawnMinion.
        // Спавн оружия в ячейку, в которой лежит крата
        MinionsManager.Instance.SpawnMinionExecute(transform.parent.GetComponent<Cell>(),
             transform.parent, MinionIndex, 0.25f);

        // Particle effect
        GameObject go = Instantiate(CratesManager.Instance.FusionPrefab);
        go.transform.SetParent(transform.parent);
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
        
        SoundManager.Instance.PlaySound(Sounds.BoxOpen);
        Achievements.Instance.Increase(AchievementsEnum.Unpacker);

        // Destroy crate GO
        Destroy(gameObject);
    }
}
