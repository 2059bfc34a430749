/*
 * Block generation data stored as an asset: per level, a safe row count and weighted block-count
 * choices; a weighted list of block types with their prefab and size; and per-level HP minimum and
 * maximum.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    [CreateAssetMenu(menuName = "ScriptableObject/Crearte BlockCreateSettings")]
    public class BlockCreateSettings : SettingBase
    {
        public List<BlockLevelCountSetting> m_BlockLevelCountSetting;
        public List<BlockTypeSetting> m_BlockTypeSetting;
        public List<BlockHPSetting> m_BlockHPSetting;
    }

    [System.Serializable]
    public class BlockLevelCountSetting
    {
        public int Level;
        public int SafeRowCount;
        public List<BlockCountSetting> BlockCountSettings;
    }

    [System.Serializable]
    public class BlockCountSetting
    {
        /// <summary>
        /// The inspector slider limits Count to 1–11; code can still assign other values.
        /// </summary>
        [Range(1, 11)]
        public int Count;
        public int Weighting;
    }

    [System.Serializable]
    public class BlockTypeSetting
    {
        /// <summary>
        /// New entries default to size 1; the slider spans 1 to 3.
        /// </summary>
        [Range(1, 3)]
        public int BlockSize = 1;
        public BlockType BlockIndex;
        public BlockBase Block;
        public int Weighting;
    }

    [System.Serializable]
    public class BlockHPSetting
    {
        public int Level;
        public float MinValue;
        public float MaxValue;

        //假資料NextExp
        public int NextExp;
    }
}
