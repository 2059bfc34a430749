/*
 * Gives read access to the tuning values in m_GameParamentBaseSetting; the getters never read the
 * test setting. GetItemWeight turns the serialized weight list into a dictionary and caches it on
 * the settings object, so every caller holding that object shares one copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
	public class GameBaseParament : IGameItem
	{
		public GameParamentBaseSetting m_GameParamentBaseSetting;
		public GameParamentBaseSetting m_GameParamentBaseTestSetting;

		public GameParamentBaseSetting gameParamentBaseSetting{ get { return m_GameParamentBaseSetting; } }

		public int GetCannonBaseAttack()
		{
			return gameParamentBaseSetting.m_CannonBaseAttack;
		}

		public float GetCannonBaseSpeed()
		{
			return gameParamentBaseSetting.m_CannonBaseSpeed;
		}

		public float GetCannonBaseCount()
		{
			return gameParamentBaseSetting.m_CannonBaseCount;
		}

		public float GetCannonBaseInvertal()
		{
			return gameParamentBaseSetting.m_CannonBaseInvertal;
		}

		public float GetCannonAngleLimit()
		{
			return gameParamentBaseSetting.m_CannonAngleLimit;
		}

		public float GetBlockDropSpeed()
		{
			return gameParamentBaseSetting.m_BlockDropSpeed;
		}

		public float GetGuildLineLength()
		{
			return gameParamentBaseSetting.m_GuildLineLength;
		}

		public float GetBlock2XHpRate()
		{
			return gameParamentBaseSetting.m_Block2XHpRate;
		}

		public float GetBlock3XHpRate()
		{
			return gameParamentBaseSetting.m_Block3XHpRate;
		}

		public Dictionary<ItemBase.ItemType, int> GetItemWeight()
		{
			// Rebuilds when there is no cache or its size differs from the list, e.g. after
			// entries were added. A duplicate item type in the list makes Add throw, and the sizes
			// then stay unequal on later calls.
			if (gameParamentBaseSetting.m_ItemWeights == null || gameParamentBaseSetting.m_ItemWeights.Count != gameParamentBaseSetting.m_ItemWeight.Count)
			{
				gameParamentBaseSetting.m_ItemWeights = new Dictionary<ItemBase.ItemType, int>();

				for (int i = 0; i < gameParamentBaseSetting.m_ItemWeight.Count; i++)
				{
					gameParamentBaseSetting.m_ItemWeights.Add(gameParamentBaseSetting.m_ItemWeight[i].m_ItemType, gameParamentBaseSetting.m_ItemWeight[i].m_Weight);
				}
			}

			return gameParamentBaseSetting.m_ItemWeights;
		}

		public override void Pause()
		{
			
		}

		public override void Resume()
		{
			
		}
	}
}
