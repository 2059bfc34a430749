/*
 * Base class for components driven by GameManager. Initialize stores the manager; SystemUpdate and
 * GameSetting are empty hooks, while Pause and Resume must be implemented.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
	public abstract class IGameItem : MonoBehaviour
	{
		public enum UserGameItemState
		{
			Shooting,
			Stand,
			Waiting,
			Pause,
		}

		protected GameManager m_GameManager;

		public virtual void Initialize(GameManager gameManager)
		{
			m_GameManager = gameManager;
		}

		public virtual void SystemUpdate()
		{

		}

		public virtual void GameSetting()
		{
			
		}

		public abstract void Pause();
		public abstract void Resume();
	}
}
