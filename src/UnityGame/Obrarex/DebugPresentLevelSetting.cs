/*
 * Debug panel for present levels, with level stepping buttons, an exp field with a save button and
 * a preview list. It is bound to a GamingPresentController through Initialize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class DebugPresentLevelSetting : MonoBehaviour
    {
        [Header("Level")] public InputField m_LevelInput;
        public Button m_LastLevel;
        public Button m_NextLevel;
        public Button m_AddLevel;

        [Header("Exp")] public InputField m_NextExpInput;
        public Button m_SaveExp;

        [Header("Preview List")] public Text m_List;

        private GamingPresentController m_GamingPresentController;
        private int m_EditLevel;

        private GamingPresentSetting m_GamingPresentSetting;

        public void Initialize(GamingPresentController gamingPresent)
        {
            m_GamingPresentController = gamingPresent;
            // Each Initialize call resets editing to level 1.
            m_EditLevel = 1;
        }
    }
}
