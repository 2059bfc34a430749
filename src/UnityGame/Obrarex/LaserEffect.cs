/*
 * Laser damage effect. Its duration and animation speed come from the manager's laser display
 * time, and its position is locked to one axis by laser type.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
	public class LaserEffect : EffectDamage
	{
		public LaserType m_LaserType;

		public override void ResetPosition(Vector2 pos)
		{
			var position = pos;
			// Horizontal sets x to 0 and Vertical sets y to 0; any other type keeps the given
			// position.
			switch (m_LaserType)
			{
				case LaserType.Horizontal:
					position.x = 0f;
					break;
				case LaserType.Vertical:
					position.y = 0f;
					break;
			}
			transform.position = position;
		}

		public override LaserType GetLaserType()
		{
			return m_LaserType;
		}

		public override void EffectFire()
		{
			m_PlayTime = m_GameManager.m_LaserDisplayTime;
			m_Animator.speed = m_BasePlayTime / m_GameManager.m_LaserDisplayTime;

			base.EffectFire();
		}
	}
}
