/*
 * Debug panel for per-level block HP and experience. It has level stepping buttons, max and min HP
 * fields, an exp field with a save button, and a preview text list. Initialize stores the
 * BlockManager and starts editing at level 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class DebugBlockHPSetting : MonoBehaviour
    {
        [Header("Level")] public InputField m_LevelInput;
        public Button m_LastLevel;
        public Button m_NextLevel;
        public Button m_AddLevel;

        [Header("Max HP")] public InputField m_MaxHPInput;

        [Header("Min HP")] public InputField m_MinHPInput;

        [Header("Exp")] public InputField m_NextExpInput;
        public Button m_SaveExp;

        [Header("Preview List")] public Text m_List;

        private BlockManager m_BlockManager;
        private int m_EditLevel;

        private BlockHPSetting m_BlockHPSetting;

        public void Initialize(BlockManager blockManager)
        {
            m_BlockManager = blockManager;
            // Each Initialize call resets the edit level to 1.
            m_EditLevel = 1;
        }
    }
}
