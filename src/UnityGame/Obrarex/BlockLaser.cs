/*
 * A laser block fires lasers each time it is damaged and records the IDs of the lasers it fires.
 * Its own lasers can still damage it but do not make it fire again. A Both block fires one
 * horizontal and one vertical laser per hit.
 */
using System.Linq;
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// レーザーブロック
    public class BlockLaser : BlockBase
    {
        /// レーザー種類
        public LaserType m_LaserType;

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);
        }

        /// ダメージ
        /// <param name="damage">ダメージ。</param>
        /// <param name="triggerId">トリガーID。</param>
        protected override void Damage(CustomInteger damage, int triggerId = -99999)
        {
            // Checked here as well so that a broken block fires no laser before the base class
            // rejects the hit.
            if (m_Hp <= 0)
            {
                return;
            }

            /// トリガーIDが自身のリストに無い場合
            if (triggerId == -99999 || !m_BombLaserSelfIDs.Contains(triggerId))
            {
                /// レーザー発射
                FireLaser();
            }

            // -99999 is the default triggerId for ball hits, which always fire. A hit from an
            // effect fires only if this block did not start that effect.
            base.Damage(damage, triggerId);
        }

        /// レーザー発射
        private void FireLaser()
        {
            // 水平レーザー発射
            if (m_LaserType == LaserType.Both || m_LaserType == LaserType.Horizontal)
            {
                /// エフェクトダメージを呼ぶ
                int tempId = m_GameManager.FireEffectDamage(EffectDamage.EffectType.Laser, LaserType.Horizontal, transform.position);
                m_BombLaserSelfIDs.Add(tempId);
            }

            // 垂直レーザー発射
            if (m_LaserType == LaserType.Vertical || m_LaserType == LaserType.Both)
            {
                /// エフェクトダメージを呼ぶ
                int tempId = m_GameManager.FireEffectDamage(EffectDamage.EffectType.Laser, LaserType.Vertical, transform.position);
                m_BombLaserSelfIDs.Add(tempId);
            }
        }
    }
}
