/*
 * Maps a minion index to a badge colour sprite, using the first 12 sprites directly and then
 * repeating them in bands of 12 levels.
 */
using System;
using UnityEngine;

namespace Engine
{
    public class CellNumberColor : MonoBehaviour
    {
        /// <summary>
        /// This is set in Awake, so the most recently awakened instance is the one returned.
        /// </summary>
        public static CellNumberColor Instance;
    
        [SerializeField] private Sprite[] colorSprites;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// This works only if colorSprites has at least 12 entries, since every band offset runs
        /// from 0 to 11.
        /// </summary>
        public Sprite GetSprite(int minionIndex)
        {
            // минимальный лвл, после достижения которого мы будем начинать меняем цвет на следующий
            int minLevelColorChange = 12;
            
            if (minionIndex < minLevelColorChange)
            {
                return colorSprites[minionIndex];
            }

            // Bands start at 12, 24, 36 and so on, while the start is below MinionsManager's
            // sprite count. For example, index 30 falls in the band starting at 24 and uses sprite
            // 6.
            for (int i = minLevelColorChange; i < MinionsManager.Instance.Sprites.Count; i += minLevelColorChange)
            {
                if (minionIndex >= i && minionIndex < i + minLevelColorChange)
                {
                    return colorSprites[minionIndex - i];
                }
            }

            // An index at or past the end of the last band reaches this exception. A negative
            // index fails earlier, at the array lookup.
            throw new SystemException("CellNumberColor:: wrong index, it should never happens");
        }
    }
}
