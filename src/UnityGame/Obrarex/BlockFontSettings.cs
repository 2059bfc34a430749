/*
 * Per-level TextMeshPro font asset plus four font sizes: a base size, separate 2x and 3x sizes,
 * and a size for cannon text. The entry type is nested, so outside code names it
 * BlockFontSettings.BlockLevelFontSetting.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace UnityGame.Obrarex
{
    [CreateAssetMenu(menuName = "ScriptableObject/Crearte BlockFontSettings")]
    public class BlockFontSettings : SettingBase
    {
        public List<BlockLevelFontSetting> m_BlockLevelCountSettings;

        [System.Serializable]
        public class BlockLevelFontSetting
        {
            public int Level;
            public TMP_FontAsset FontAsset;
            public float FontSize;
            public float FontSize2x;
            public float FontSize3x;
            public float CannonFontSize;
        }
    }
}
