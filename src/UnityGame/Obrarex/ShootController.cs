/*
 * Fires balls in volleys through a state machine that swaps the updateAction delegate. Waiting
 * holds until the BallManager reports every ball standing. Shooting then fires one ball per
 * m_ShootInterval until m_BallCountCurrent reaches m_BallCountMax, and returns to Waiting. Pause
 * installs an empty update, and Resume restores the last state that was not Pause. GameSetting
 * must run before SystemUpdate, because it installs the first delegate.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

namespace UnityGame.Obrarex
{
	public class ShootController : IGameItem
	{
		public CannonController m_CannonController;
		public AudioSource m_BallShootAudioSource;
		public float m_ShootInterval;
		public float m_ShootIntervalCurrent;
		public float m_ShootSpeedBase;
		public float m_ShootSpeed;
		public float m_ShootPower;

		public int m_BallCountStart;
		public int m_BallCountMax;
		public int m_BallCountCurrent;
		public TMP_Text m_BallCountText;

		private UnityAction updateAction;
		private UserGameItemState m_ShootControllerStateLast;
		private UserGameItemState m_ShootControllerState;

		public override void Initialize(GameManager gameManager)
		{
			m_BallShootAudioSource.clip = EnvironmentManager.GetAudioClipItem(EnvironmentManager.AudioClipItem.GAME_SHOT);

			base.Initialize(gameManager);
		}

		public override void GameSetting()
		{
			// Ball count comes from the save; speed and interval are saved rates times the base
			// parameters.
			m_BallCountMax = m_BallCountStart = SaveManager.GetCurrentBallCount();
			m_ShootSpeed = SaveManager.GetCurrentBallSpeedRate() * GameMediator.GameBaseParament.GetCannonBaseSpeed();
			m_ShootInterval = SaveManager.GetCurrentBallInterval() * GameMediator.GameBaseParament.GetCannonBaseInvertal();

			m_BallCountCurrent = 0;
			m_ShootIntervalCurrent = 0f;
			UpdateBallCount();
			ChangeState(UserGameItemState.Waiting);
		}

		public override void Pause()
		{
			ChangeState(UserGameItemState.Pause);
		}

		public override void Resume()
		{
			ChangeState(m_ShootControllerStateLast);
		}

		private void ChangeState(UserGameItemState state)
		{
			// Pause is not recorded as the last state, so Resume returns to whatever was running
			// before it.
			if (state != UserGameItemState.Pause)
			{
				m_ShootControllerStateLast = state;
			}
			m_ShootControllerState = state;

			switch (m_ShootControllerState)
			{
				case UserGameItemState.Shooting:
					updateAction = ShootingUpdate;
					break;
				case UserGameItemState.Waiting:
					updateAction = WaitingUpdate;
					break;
				case UserGameItemState.Pause:
					updateAction = PauseUpdate;
					break;
			}
		}

		public void ChangeWidthLevel(int level, TMP_FontAsset fontAsset, float fontSize)
		{
			m_BallCountText.font = fontAsset;
			m_BallCountText.fontSize = fontSize;
		}

		public void BallBack()
		{
			// m_BallCountCurrent counts balls out this volley; with max 5, three calls take it
			// from 5 to 2, so the next Shooting phase fires 3.
			m_BallCountCurrent--;
			m_BallCountCurrent = Mathf.Max(m_BallCountCurrent, 0);
		}

		public void AddBallToManager(Ball ball)
		{
			
			// Launches the given ball with a 180° rotation about z and counts it both as an extra
			// ball and as one already out.
			GameManager.m_Instance.m_BallManager.ShootBallAppoint(Quaternion.AngleAxis(180.0f, Vector3.forward), m_ShootSpeed, ball);
			m_BallCountMax++;
			m_BallCountCurrent++;
			UpdateBallCount();
		}

		public override void SystemUpdate()
		{
			// Throws if no state has been set yet, since updateAction is still null.
			updateAction();
		}

		private void UpdateBallCount()
		{
			m_BallCountText.SetText(string.Format("{0}", m_BallCountMax));
		}

		private void ShootingUpdate()
		{
			// Also runs first thing after Waiting switches here, so a volley with nothing to fire
			// ends at once.
			if (m_BallCountCurrent >= m_BallCountMax)
			{
				ChangeState(UserGameItemState.Waiting);
				return;
			}

			m_ShootIntervalCurrent += Time.deltaTime;
			if (m_ShootIntervalCurrent >= m_ShootInterval)
			{
				// The timer resets to 0 rather than carrying the remainder, so at most one ball
				// leaves per frame.
				m_ShootIntervalCurrent = 0;
				ShootBall();

				m_BallCountCurrent++;
			}
		}

		private void WaitingUpdate()
		{
			if (GameManager.m_Instance.m_BallManager.GetIsAllStand())
			{
				ChangeState(UserGameItemState.Shooting);
			}
		}

		public void HideCannon()
		{
			m_BallCountText.gameObject.SetActive(false);
		}

		public void ShowCannon()
		{
			m_BallCountText.gameObject.SetActive(true);
		}

		private void PauseUpdate()
		{
			
		}

		private void ShootBall()
		{
			m_BallShootAudioSource.Play();
			// Aims with the cannon's last rotation and recomputes the same speed formula used in
			// GameSetting.
			GameManager.m_Instance.ShootBall(m_CannonController.GetLastRotation(), SaveManager.GetCurrentBallSpeedRate() * GameMediator.GameBaseParament.GetCannonBaseSpeed());
		}
	}
}
