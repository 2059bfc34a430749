/*
 * Debug panel for block count weights per level, with three arrays of input fields and one save
 * button for each level. Initialize, the only method, stores the BlockManager reference. The
 * inputs, buttons and per-level setting lists are fields with no logic here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class DebugBlockCountSetting : MonoBehaviour
    {
        [Header("Block Weight")] public InputField[] m_BlockLeve1CountWeightInput;
        public InputField[] m_BlockLeve2CountWeightInput;
        public InputField[] m_BlockLeve3CountWeightInput;
        public Button m_SaveLevel1;
        public Button m_SaveLevel2;
        public Button m_SaveLevel3;

        private BlockManager m_BlockManager;
        private int m_EditLevel;

        private List<BlockCountSetting> m_BlockCountLevel1Setting;
        private List<BlockCountSetting> m_BlockCountLevel2Setting;
        private List<BlockCountSetting> m_BlockCountLevel3Setting;

        /// <summary>
        /// Stores the manager. No other member assigns it.
        /// </summary>
        public void Initialize(BlockManager blockManager)
        {
            m_BlockManager = blockManager;
        }
    }
}
