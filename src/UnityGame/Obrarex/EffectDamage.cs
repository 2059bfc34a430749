/*
 * Runs a timed damage effect on a pooled object. EffectFire shows the object and restarts the
 * timer. SystemUpdate adds frame time while playing and, once m_PlayTime is reached,
 * EndEffectDamage hides it and removes it from the GameManager by instance ID. Pause and Resume
 * freeze both the timer and the Animator. Subclasses set m_PlayTime before calling
 * base.EffectFire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
	public class EffectDamage : IGameItem
	{
		public enum EffectType
		{
			Laser,
			Bomb,
		}

		public SpriteRenderer m_Sprite;
		public Collider2D m_Collider;
		public EffectType m_EffectType;
		public Animator m_Animator;

		protected bool m_IsPlay = true;
		protected bool m_IsUsing = false;
		public float m_BasePlayTime;
		protected float m_PlayTimeCurrent;
		protected float m_PlayTime;

		/// <summary>
		/// Key used with GameManager to unregister this effect when it ends.
		/// </summary>
		public int m_InstanceID
		{
			get { return gameObject.GetInstanceID(); }
		}

		protected IEnumerator m_EffectMotion;

		public override void Initialize(GameManager gameManager)
		{
			base.Initialize(gameManager);
			m_GameManager.AddEffectDamage(this);
		}

		public override void Pause()
		{
			m_IsPlay = false;
			m_Animator.enabled = false;
		}

		public override void Resume()
		{
			m_IsPlay = true;
			m_Animator.enabled = true;
		}

		public virtual void EffectFire()
		{
			m_IsPlay = true;
			m_IsUsing = true;
			m_PlayTimeCurrent = 0;

			gameObject.SetActive(true);
		}

		public virtual void ResetPosition(Vector2 pos)
		{
			transform.position = pos;
		}

		public virtual LaserType GetLaserType()
		{
			return LaserType.None;
		}

		public bool GetIsUsing()
		{
			return m_IsUsing;
		}

		public override void SystemUpdate()
		{
			if (m_IsPlay)
			{
				m_PlayTimeCurrent += Time.deltaTime;

				// If m_PlayTime is left at 0, the effect ends on the first update after firing.
				if (m_PlayTimeCurrent >= m_PlayTime)
				{
					EndEffectDamage();
				}
			}
		}

		public void EndEffectDamage()
		{
			m_IsUsing = false;
			gameObject.SetActive(false);
			m_GameManager.RemoveEffectDamageID(m_InstanceID);
		}
	}
}
