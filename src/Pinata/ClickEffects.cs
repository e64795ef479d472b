/*
 * Spawns one copy of the click-effect prefab under the given parent at a random anchored position
 * inside the x and y ranges. It then slides the copy to y = -350 over 1.5 seconds and destroys it
 * when the slide ends.
 */
using DG.Tweening;
using UnityEngine;

namespace Pinata
{
    public class ClickEffects : MonoBehaviour
    {
        [SerializeField] private GameObject clickEffect;

        [SerializeField] private Transform parent;

        [SerializeField] private float xMin;
        [SerializeField] private float xMax;
        [SerializeField] private float yMin;
        [SerializeField] private float yMax;

        public void SpawnEffect()
        {
            GameObject effect = Instantiate(clickEffect);
            effect.transform.SetParent(parent);

            float randomX = Random.Range(xMin, xMax);
            float randomY = Random.Range(yMin, yMax);

            var rt = effect.GetComponent<RectTransform>();

            rt.anchoredPosition = new Vector2(randomX, randomY);

            rt.DOAnchorPosY(-350, 1.5f);

            Destroy(effect, 1.5f);
        }
    }
}
