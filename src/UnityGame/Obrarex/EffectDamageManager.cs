using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// Pools the laser and bomb effects under GameManager.m_EffectContent. An effect is made from
    /// its prefab only when no free one of that kind exists, and is reused once it has ended.
    /// </summary>
    public class EffectDamageManager : IGameItem
    {
        /// Prefabs: a LaserEffect with m_LaserType Horizontal, one with Vertical, and a BombEffect.
        public EffectDamage m_LaserHorizontalPrefab;
        public EffectDamage m_LaserVerticalPrefab;
        public EffectDamage m_BombPrefab;

        // Every effect made so far (each registers itself from its Initialize).
        private List<EffectDamage> m_EffectDamages = new List<EffectDamage>();

        public override void GameSetting()
        {
            ClearEffectDamage();
        }

        public void AddEffectDamage(EffectDamage effectDamage)
        {
            if (!m_EffectDamages.Contains(effectDamage))
            {
                m_EffectDamages.Add(effectDamage);
            }
        }

        /// <summary>
        /// Fires a laser (Horizontal or Vertical; anything else is taken as Horizontal) or a bomb
        /// at pos and returns the effect's instance ID.
        /// </summary>
        public int FireEffectDamage(EffectDamage.EffectType type, LaserType laserType, Vector2 pos)
        {
            if (type == EffectDamage.EffectType.Laser && laserType != LaserType.Vertical)
            {
                laserType = LaserType.Horizontal;
            }

            EffectDamage effect = GetFreeEffect(type, laserType);

            if (effect == null)
            {
                effect = Instantiate(GetPrefab(type, laserType), m_GameManager.m_EffectContent, false);
                // Registers it here through GameManager.AddEffectDamage.
                effect.Initialize(m_GameManager);
            }

            effect.ResetPosition(pos);
            effect.EffectFire();

            return effect.m_InstanceID;
        }

        private EffectDamage GetFreeEffect(EffectDamage.EffectType type, LaserType laserType)
        {
            PruneEffects();

            for (int i = 0; i < m_EffectDamages.Count; i++)
            {
                EffectDamage effect = m_EffectDamages[i];

                if (effect.GetIsUsing() || effect.m_EffectType != type)
                {
                    continue;
                }

                if (type == EffectDamage.EffectType.Laser && effect.GetLaserType() != laserType)
                {
                    continue;
                }

                return effect;
            }

            return null;
        }

        private EffectDamage GetPrefab(EffectDamage.EffectType type, LaserType laserType)
        {
            if (type == EffectDamage.EffectType.Bomb)
            {
                return m_BombPrefab;
            }

            return laserType == LaserType.Vertical ? m_LaserVerticalPrefab : m_LaserHorizontalPrefab;
        }

        // Effects destroyed with their scene compare equal to null; drop them.
        private void PruneEffects()
        {
            m_EffectDamages.RemoveAll(effect => effect == null);
        }

        // A copy of the live effects, since an effect may end itself while it is being updated.
        private List<EffectDamage> GetUsingEffects()
        {
            PruneEffects();

            List<EffectDamage> usingEffects = new List<EffectDamage>();

            for (int i = 0; i < m_EffectDamages.Count; i++)
            {
                if (m_EffectDamages[i].GetIsUsing())
                {
                    usingEffects.Add(m_EffectDamages[i]);
                }
            }

            return usingEffects;
        }

        public override void SystemUpdate()
        {
            foreach (EffectDamage effect in GetUsingEffects())
            {
                effect.SystemUpdate();
            }
        }

        public override void Pause()
        {
            foreach (EffectDamage effect in GetUsingEffects())
            {
                effect.Pause();
            }
        }

        public override void Resume()
        {
            foreach (EffectDamage effect in GetUsingEffects())
            {
                effect.Resume();
            }
        }

        public void GameOver()
        {
            ClearEffectDamage();
        }

        /// <summary>
        /// Ends every live effect; each one tells the blocks to forget its ID.
        /// </summary>
        public void ClearEffectDamage()
        {
            foreach (EffectDamage effect in GetUsingEffects())
            {
                effect.EndEffectDamage();
            }
        }
    }
}
