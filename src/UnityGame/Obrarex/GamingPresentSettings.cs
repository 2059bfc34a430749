/*
 * Per-level present settings asset; each entry pairs a level with a NextExp value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    [CreateAssetMenu(menuName = "ScriptableObject/Gaming Present Settings")]
    public class GamingPresentSettings : SettingBase
    {
        public List<GamingPresentSetting> m_GamingPresentSettings;
    }

    [System.Serializable]
    public class GamingPresentSetting
    {
        public int Level;

        //假資料NextExp
        public int NextExp;
    }
}
