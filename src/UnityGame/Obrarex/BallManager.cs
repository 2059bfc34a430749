/*
 * Keeps a reusable pool of cannon balls in two lists: idle balls ready to fire, and balls in
 * flight. ShootBall takes an idle ball, or makes a new one when none is idle. It moves the ball to
 * the in-flight list, applies the current scale, power-up and effect type, and fires it. Each
 * SystemUpdate returns balls that report waiting to the idle list and keeps the rest on screen.
 * GameSetting has to run before shooting or updating, because it is the only place the lists are
 * created.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// 小球管理類
    /// </summary>

    public class BallManager : IGameItem
    {
        //球砲生產地
        public Transform m_BallSpwanPoint;

        //砲台原件
        public Transform m_Cannon;

        //砲彈預製
        public Transform m_BallPrefab;

        public Transform m_BallContent;
        /// <summary>
        /// Normal local scale. ShootBall uses it outside power-up, and ShootBallAppoint and
        /// ChangeBallScale always use it.
        /// </summary>
        private Vector2 m_BallScale = new Vector2(0.32f, 0.32f);

        /// <summary>
        /// Multiplier applied to m_BallScale once in Initialize. For example, a rate of 1.5 gives a
        /// power-up scale of (0.48, 0.48).
        /// </summary>
        public float m_PowerUpScaleRate;
        /// <summary>
        /// Placeholder only; Initialize overwrites it.
        /// </summary>
        private Vector2 m_BallPowerUpScale = new Vector2(1, 1);
        //存放所有球的集合
        private List<Ball> m_BallList;

        /// <summary>
        /// Balls in flight. ShootBall and ShootBallAppoint add to it, and SystemUpdate moves balls
        /// back to the idle list once they are waiting.
        /// </summary>
        private List<Ball> m_TempBallList;

        public override void Pause()
        {
            // The null checks let Pause and Resume run before GameSetting has created the lists.
            if (m_BallList != null)
            {
                for (int i = 0; i < m_BallList.Count; i++)
                {
                    m_BallList[i].Pause();
                }
            }

            if (m_TempBallList != null)
            {
                for (int i = 0; i < m_TempBallList.Count; i++)
                {
                    m_TempBallList[i].Pause();
                }
            }
        }

        public override void Resume()
        {
            if (m_BallList != null)
            {
                for (int i = 0; i < m_BallList.Count; i++)
                {
                    m_BallList[i].Resume();
                }
            }

            if (m_TempBallList != null)
            {
                for (int i = 0; i < m_TempBallList.Count; i++)
                {
                    m_TempBallList[i].Resume();
                }
            }
        }

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            // Computed only here, so later changes to m_PowerUpScaleRate have no effect until
            // Initialize runs again.
            m_BallPowerUpScale = m_BallScale * m_PowerUpScaleRate;
        }

        public override void GameSetting()
        {
            //移除子彈
            RemoveAllBalls();
        }

        /// <summary>
        /// Puts every ball in both lists back to normal scale. Both lists must already exist.
        /// </summary>
        private void ChangeBallScale()
        {
            for (int i = 0; i < m_BallList.Count; i++)
            {
                m_BallList[i].transform.localScale = m_BallScale;
            }

            for (int i = 0; i < m_TempBallList.Count; i++)
            {
                m_TempBallList[i].transform.localScale = m_BallScale;
            }
        }

        //射擊
        public void ShootBall(Quaternion quaternion, float power)
        {
            //球池沒球會生球
            if (m_BallList.Count == 0)
            {
                // The pool grows only when no idle ball exists. New balls are parented to this
                // manager and start at the spawn point.
                Ball ballObject = Instantiate(m_BallPrefab, m_BallSpwanPoint.position, Quaternion.identity, this.transform).GetComponent<Ball>();

                //初始化
                ballObject.Initialize(m_GameManager);

                m_BallList.Add(ballObject);
            }

            //取得一個球
            Ball ball = m_BallList[0];
            // Removing the ball from the idle list before adding it to the in-flight list keeps
            // each ball in only one list.
            m_BallList.RemoveAt(0);
            // Every shot takes the cannon's current effect type, reused balls too.
            ball.SetEffectType(m_GameManager.m_CannonController.GetCannonSpecialType());

            m_TempBallList.Add(ball);

            // Reused balls may be anywhere, so each shot puts the ball back at the spawn point.
            ball.transform.position = m_BallSpwanPoint.position;

            // Scale follows the power-up state at the moment of firing, and the ball keeps it
            // until it is fired again.
            ball.transform.localScale = m_GameManager.GetIsPowerUp() ? m_BallPowerUpScale : m_BallScale;

            ball.SetPowerUp(m_GameManager.GetIsPowerUp());

            ball.gameObject.SetActive(true);
            ball.Shoot(quaternion, power);
        }

        /// <summary>
        /// Fires a ball supplied by the caller instead of one taken from the pool. Unlike
        /// ShootBall, it leaves position, active state and power-up flag as they are, and always
        /// uses normal scale. Once the ball is waiting, SystemUpdate moves it into the idle list
        /// like any other ball.
        /// </summary>
        public void ShootBallAppoint(Quaternion quaternion, float power, Ball ball)
        {
            ball.transform.SetParent(this.transform);
            ball.transform.localScale = m_BallScale;
            ball.SetEffectType(m_GameManager.m_CannonController.GetCannonSpecialType());

            m_TempBallList.Add(ball);

            ball.Shoot(quaternion, power);
        }

        //遊戲系統更新
        public override void SystemUpdate()
        {
            //檢查進行中的球是否等待中
            for (int i = 0; i < m_TempBallList.Count; i++)
            {
                if (m_TempBallList[i].IsWaiting())
                {
                    m_BallList.Add(m_TempBallList[i]);
                    m_TempBallList.Remove(m_TempBallList[i]);
                }
            }

            // Runs after the first pass, so only balls still in flight are clamped relative to the
            // cannon.
            for (int i = 0; i < m_TempBallList.Count; i++)
            {
                m_TempBallList[i].KeepOnScreen(m_Cannon.position);
            }
        }

        //遊戲結束
        public void GameOver()
        {
            // Only in-flight balls are recalled; idle balls are already at the cannon.
            for (int i = 0; i < m_TempBallList.Count; i++)
            {
                m_TempBallList[i].GoBackToCannon(m_Cannon.position);
            }
        }

        //是否砲台上可以射射擊
        public bool GetIsAllStand()
        {
            // True when a ball is idle or none is in flight. Idle 0 with 3 in flight gives false.
            // Idle 0 with 0 in flight gives true, and ShootBall then makes a new ball.
            return m_BallList.Count > 0 || m_TempBallList.Count == 0;
        }

        //刪除子彈
        void RemoveAllBalls()
        {
            // Destroys every ball in both lists and replaces them with new empty lists. On the
            // first call the lists are null, so it only creates them.
            if (m_BallList != null)
            {
                for (int i = 0; i < m_BallList.Count; i++)
                {
                    Destroy(m_BallList[i].gameObject);
                }
            }

            m_BallList = new List<Ball>();

            if (m_TempBallList != null)
            {
                for (int i = 0; i < m_TempBallList.Count; i++)
                {
                    Destroy(m_TempBallList[i].gameObject);
                }
            }

            m_TempBallList = new List<Ball>();
        }
    }
}
