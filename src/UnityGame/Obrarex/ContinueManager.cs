using UnityEngine;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// The continue screen's countdown: 10 seconds, counted only while started, held at 0 when it
    /// runs out.
    /// </summary>
    public class ContinueManager : IGameSystem
    {
        private const float m_CountDownTime = 10f;

        private float m_CountDownCurrent = m_CountDownTime;
        private bool m_IsCounting;

        public ContinueManager(GameManager gameManager) : base(gameManager)
        {
        }

        public void ResetCountDown()
        {
            m_CountDownCurrent = m_CountDownTime;
            m_IsCounting = false;
        }

        public void StartCountDown()
        {
            m_IsCounting = true;
        }

        public void StopCountDown()
        {
            m_IsCounting = false;
        }

        public override void SystemUpdate()
        {
            if (!m_IsCounting)
            {
                return;
            }

            m_CountDownCurrent -= Time.deltaTime;

            if (m_CountDownCurrent <= 0f)
            {
                m_CountDownCurrent = 0f;
                m_IsCounting = false;
            }
        }

        /// <summary>
        /// Whole seconds left, rounded up: 9.2 seconds left shows 10, and only 0 shows 0.
        /// </summary>
        public int GetCountDownValue()
        {
            return Mathf.CeilToInt(m_CountDownCurrent);
        }

        public override void Pause()
        {
            //沒事幹 (GameContinueUI starts and stops the count itself)
        }

        public override void Resume()
        {
        }
    }
}
