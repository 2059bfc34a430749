using UnityEngine;

namespace UnityGame.Obrarex
{
	public class BombEffect : EffectDamage
	{
		public float m_BaseSize = 2f;

		public override void EffectFire()
		{
			m_PlayTime = m_GameManager.m_BombDisplayTime;
			// The animation is sped up or slowed down so one full clip fits the display time; a
			// base of 2 seconds shown for 1 second plays at double speed.
			m_Animator.speed = m_BasePlayTime / m_GameManager.m_BombDisplayTime;

			// Scale is range over the sprite's base size; a range of 4 with base 2 doubles it.
			var size = m_GameManager.m_BombRange / m_BaseSize;
			transform.localScale = new Vector3(size, size, size);

			base.EffectFire();
		}
	}
}
