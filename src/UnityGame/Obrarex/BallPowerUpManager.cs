/*
 * Times the ball power-up. SetPowerUp switches the state to PowerUp, zeroes the elapsed time and
 * installs PowerUpUpDate as the per-frame action. SystemUpdate runs that action, adding frame time
 * until m_BallPowerUpTime is reached, and then EndPowerUp returns to Normal, clears the action and
 * tells GameManager. Because GameManager calls SystemUpdate only while playing, the timer stops
 * when play stops.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Obrarex
{
    public class BallPowerUpManager : IGameSystem
    {
        public float m_BallPowerUpTime = 30;
        private float m_BallPowerUpTimeCurrent = 0;
        private PowerUpState m_PowerUpState;

        private UnityAction m_UpdateAction;

        public BallPowerUpManager(GameManager gameManager) : base(gameManager)
        {
        }

        public override void Initialize()
        {
            //沒事幹
        }

        //遊戲機制部分
        public override void GameSetting()
        {
            EndPowerUp();
        }

        public void SetPowerUp()
        {
            m_PowerUpState = PowerUpState.PowerUp;
            // Calling SetPowerUp again during a power-up restarts the full duration.
            m_BallPowerUpTimeCurrent = 0;

            m_UpdateAction = PowerUpUpDate;
        }

        public void EndPowerUp()
        {
            // GameSetting also comes through here, so the game manager's end-of-power-up call runs
            // at every game setup.
            m_GameManager.EndPowerUp();

            m_PowerUpState = PowerUpState.Normal;

            m_UpdateAction = null;
        }

        private void PowerUpUpDate()
        {
            m_BallPowerUpTimeCurrent += Time.deltaTime;

            if (m_BallPowerUpTimeCurrent >= m_BallPowerUpTime)
            {
                EndPowerUp();
            }
        }

        //暫停遊戲
        public override void Pause()
        {
            //沒事幹
        }

        public override void Resume()
        {
            //沒事幹
        }

        public bool GetIsPowerUpping()
        {
            return m_PowerUpState == PowerUpState.PowerUp;
        }

        public float GetPowerUpTimeRate()
        {
            // For example, with a 30 s duration and 12 s elapsed, 18 s are left and the rate is
            // 0.6.
            return GetPowerUpTimeLeft()/ m_BallPowerUpTime;
        }

        public float GetPowerUpTimeLeft() 
        {
            // Clamped at 0, so neither the time left nor the rate goes negative after the timer
            // overruns.
            return Mathf.Max(m_BallPowerUpTime - m_BallPowerUpTimeCurrent, 0);
        }

        public override void SystemUpdate()
        {
            if (m_UpdateAction == null)
                return;

            m_UpdateAction();
        }

        public enum PowerUpState
        {
            Normal,
            PowerUp
        }
    }
}
