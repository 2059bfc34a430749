/*
 * Debug panel holding one weight input per block type and a save button. Initialize only keeps the
 * BlockManager, and the edit level stays at its default of 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class DebugBlockTypeSetting : MonoBehaviour
    {
        [Header("Block Weight")] public InputField[] m_BlockWeightInput;


        public Button m_SaveExp;


        private BlockManager m_BlockManager;
        private int m_EditLevel;

        private List<BlockTypeSetting> m_BlockTypeSetting;

        public void Initialize(BlockManager blockManager)
        {
            m_BlockManager = blockManager;
        }
    }
}
