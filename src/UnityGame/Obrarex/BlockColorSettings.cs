/*
 * Level-keyed block colour tables kept as a ScriptableObject asset; each level lists colours, each
 * tagged with an HpRate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    [CreateAssetMenu(menuName = "ScriptableObject/Crearte BlockColorSettings")]
    public class BlockColorSettings : SettingBase
    {
        public List<BlockLevelColorSetting> m_BlockLevelColorSetting;
    }

    [System.Serializable]
    public class BlockLevelColorSetting
    {
        public int Level;
        public List<BlockColorSetting> BlockColorSettings;
    }

    [System.Serializable]
    public class BlockColorSetting
    {
        /// <summary>
        /// Range only gives an inspector slider from 0 to 100; values set in code are not clamped.
        /// </summary>
        [Range(0f, 100f)]
        public float HpRate;

        public Color BlockColor;
    }
}
