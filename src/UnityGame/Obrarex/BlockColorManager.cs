/*
 * Works out a block's tint from its level and remaining HP. It first picks the colour table for
 * the level, then turns HP into a percentage. It blends between the colour stop at or below that
 * percentage and the first stop above it.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
    public class BlockColorManager : IGameItem
    {
        [SerializeField]
        private BlockColorSettings m_BlockColorSettings;

        public override void Pause()
        {
            //沒事幹
        }

        public override void Resume()
        {
            //沒事幹
        }

        /// <summary>
        /// The scan expects colour stops in ascending HpRate order. For example, with stops 0 red,
        /// 50 yellow and 100 green, hp 30 of 40 gives 75. That picks yellow (50) and green (100),
        /// so t = 25/50 = 0.5 and the colour is halfway between them.
        /// </summary>
        public Color GetBlockColor(int level , int hp, int maxhp) 
        {
            BlockLevelColorSetting blockLevelColorSetting = GetBlockLevelColorSetting(level);

            float hpRate = (float)hp/(float)maxhp * 100;

            Debug.Log($"HP Rate:{hpRate}");

            // White and 0 remain when no stop lies at or below, or above, the HP percentage.
            // Color.Lerp clamps t to 0..1, so a t outside that range returns one of the two end
            // colours.
            Color minColor = Color.white;
            Color maxColor = Color.white;
            float minRate = 0;
            float maxRate = 0;

            for (int i = 0; i < blockLevelColorSetting.BlockColorSettings.Count; i++) 
            {
                if (blockLevelColorSetting.BlockColorSettings[i].HpRate <= hpRate)
                {
                    minColor = blockLevelColorSetting.BlockColorSettings[i].BlockColor;
                    minRate = blockLevelColorSetting.BlockColorSettings[i].HpRate;
                }
                else if(blockLevelColorSetting.BlockColorSettings[i].HpRate > hpRate)
                {
                    maxColor = blockLevelColorSetting.BlockColorSettings[i].BlockColor;
                    maxRate = blockLevelColorSetting.BlockColorSettings[i].HpRate;
                    break;
                }
            }

            float t = (hpRate - minRate) / (maxRate - minRate);

            Color color = Color.Lerp(minColor, maxColor, t);

            Debug.Log($"HP minRate:{minRate} ;HP maxRate:{maxRate} ;HP colorRate:{t}");

            return color;
        }

        /// <summary>
        /// Returns the last entry whose Level is at or below the given level, expecting entries in
        /// ascending Level order. If none qualifies it returns the first entry, so the list must
        /// not be empty.
        /// </summary>
        private BlockLevelColorSetting GetBlockLevelColorSetting(int level) 
        {
            BlockLevelColorSetting blockLevelColorSetting = m_BlockColorSettings.m_BlockLevelColorSetting[0];

            for (int i = 0; i < m_BlockColorSettings.m_BlockLevelColorSetting.Count; i++)
            {
                if (m_BlockColorSettings.m_BlockLevelColorSetting[i].Level <= level)
                {
                    blockLevelColorSetting = m_BlockColorSettings.m_BlockLevelColorSetting[i];
                }
            }

            return blockLevelColorSetting;
        }
    }
}
