/*
 * Tracks progress toward an in-game present. SetPresentLevel picks the setting for a level and
 * sets the starting experience. AddExp accumulates experience until the setting's NextExp is
 * reached. GetPresent first saves progress through SaveManager, then returns a gacha result only
 * if the threshold was met. With no matching setting, the level reads 0 and no present is due.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
	public class GamingPresentController : IGameItem
	{
		public GamingPresentSettings m_GamingPresentSettings;
		public GamingPresentSettings m_GamingPresentDebugSettings;

		public int m_PresentLevel
		{
			get { return m_GamingPresentSetting != null ? m_GamingPresentSetting.Level : 0; }
		}

		public bool m_IsGetPresent
		{
			get { return m_GamingPresentSetting != null ? m_PresentExp >= m_GamingPresentSetting.NextExp : false; }
		}

		public override void Initialize(GameManager gameManager)
		{
			base.Initialize(gameManager);
			SetLevelMax();
		}

		private GamingPresentSettings gamingPresentSettings
		{
			get { return m_GamingPresentSettings; }
		}

		private GamingPresentSetting m_GamingPresentSetting;
		private int m_PresentLevelMax;
		private int m_PresentExp;

		public void SetPresentLevel(int level, int exp = 0)
		{
			m_GamingPresentSetting = GetPresentSetting(level);
			m_PresentExp = exp;
		}

		public void AddExp(int exp)
		{
			// Once the threshold is met, more experience is ignored until the present is taken.
			if (m_IsGetPresent)
			{
				return;
			}
			m_PresentExp += exp;
		}

		public float GetExpRate()
		{
			// Can exceed 1: at 110 of 120, adding 20 gives 130 / 120 ≈ 1.08.
			return m_GamingPresentSetting != null ? (float) m_PresentExp / (float) m_GamingPresentSetting.NextExp : 0f;
		}

		public ItemBase GetPresent()
		{
			SavePresent();
			if (m_IsGetPresent)
			{
				return GameMediator.GachaController.TurnGachaGetResult();
			}
			return null;
		}

		private void SavePresent()
		{
			if (m_IsGetPresent)
			{
				// Reaching the threshold raises the saved level only below the highest configured
				// level, but always resets saved experience to 0.
				if (m_PresentLevel < m_PresentLevelMax)
				{
					SaveManager.AddGamingPresentLevel();
				}
				SaveManager.SetGamingPresentLevelExp(0);
			}
			else
			{
				SaveManager.SetGamingPresentLevelExp(m_PresentExp);
			}
		}

		private GamingPresentSetting GetPresentSetting(int level)
		{
			for (int i = 0; i < gamingPresentSettings.m_GamingPresentSettings.Count; i++)
			{
				// Returns the first setting with that level, or null when none matches.
				if (gamingPresentSettings.m_GamingPresentSettings[i].Level.Equals(level))
				{
					return gamingPresentSettings.m_GamingPresentSettings[i];
				}
			}

			return null;
		}

		private void SetLevelMax()
		{
			// Highest level in the list, or 0 if the list is empty.
			int levelMax = 0;
			for (int i = 0; i < gamingPresentSettings.m_GamingPresentSettings.Count; i++)
			{
				levelMax = Mathf.Max(gamingPresentSettings.m_GamingPresentSettings[i].Level, levelMax);
			}
			m_PresentLevelMax = levelMax;
		}

		public override void Pause()
		{
			
		}

		public override void Resume()
		{
			
		}
	}
}
