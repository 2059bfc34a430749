/*
 * Base gameplay numbers as an asset: cannon attack, speed, count, interval and angle limit, block
 * drop speed, guide line length, the HP ratios for 2x and 3x hits, and item weights.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    [CreateAssetMenu(menuName = "ScriptableObject/Crearte GameParamentBaseSetting")]
    public class GameParamentBaseSetting : SettingBase
    {
        public int m_CannonBaseAttack;
        public float m_CannonBaseSpeed;
        public float m_CannonBaseCount;
        public float m_CannonBaseInvertal;
        public float m_CannonAngleLimit;

        public float m_BlockDropSpeed;

        //限界線長度設定
        public float m_GuildLineLength;

        //攻高一級方塊等級時傷害所要達到的方塊擊破HP比例
        public float m_Block2XHpRate;

        //超攻高一級方塊等級時傷害所要達到的方塊擊破HP比例
        public float m_Block3XHpRate;

        public List<ItemWeight> m_ItemWeight;
        /// <summary>
        /// Unity does not serialize Dictionary fields, so this map is not loaded from the asset;
        /// only the m_ItemWeight list is.
        /// </summary>
        public Dictionary<ItemBase.ItemType, int> m_ItemWeights;
    }

    [System.Serializable]
    public class ItemWeight
    {
        public ItemBase.ItemType m_ItemType;
        public int m_Weight;
    }
}
