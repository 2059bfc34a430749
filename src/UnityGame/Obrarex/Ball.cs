/*
 * Drives one ball through its shot cycle. Shoot sets Shooting and pushes the rigidbody; touching
 * the Bottom trigger stops the ball and switches it to Stand. Each KeepOnScreen call in Stand then
 * moves it toward the given point. On arrival, or on GoBackToCannon at any time, the ball sets
 * Waiting, deactivates itself and calls the shoot controller's BallBack. Pause and Resume freeze
 * and wake the physics body, and ChangeState remembers the state and velocity to restore. A
 * cannon-dependent action chosen by SetEffectType runs on each HitBlock call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.Obrarex
{
    /// 球体
    [RequireComponent(typeof(Rigidbody2D), typeof(Collider2D))]
    public class Ball : IGameItem
    {
        /// 方向
        private Quaternion m_Quaternion;
        /// 一時保存用速度
        private Vector2 m_TempVelocity;

        /// 剛体
        public Rigidbody2D m_Rigidbody;
        /// コライダー
        public Collider2D m_Collider;
        /// スプライトレンダラー
        public SpriteRenderer m_SpriteRenderer;
        /// パワーアップエフェクト
        public Transform m_PowerUpSprite;

        /// パワーアップフラグ
        private bool m_IsPowerUp;

        /// 特殊効果アクション
        private UnityAction m_SpecialEffectAction;

        /// 前回のボールの状態
        private UserGameItemState m_BallStateLast;
        /// ボールの状態
        private UserGameItemState m_BallState;

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            /// ボールスプライト設定
            SetBallSprite();
        }

        /// 状態変更
        private void ChangeState(UserGameItemState state)
        {
            // Pause is never recorded as the last state, so Resume returns to whatever the ball
            // was doing before it paused.
            if (state != UserGameItemState.Pause)
            {
                m_BallStateLast = state;
            }

            m_BallState = state;

            // Only Pause has side effects here: the velocity is saved before being zeroed, and
            // Resume restores that saved value for a shooting ball.
            switch (m_BallState)
            {
                /// 発射中
                case UserGameItemState.Shooting:
                    break;
                /// 停止中
                case UserGameItemState.Stand:
                    break;
                /// 待機中
                case UserGameItemState.Waiting:
                    break;
                /// 一時停止中
                case UserGameItemState.Pause:
                    /// 速度保存
                    m_TempVelocity = m_Rigidbody.velocity;
                    /// 速度をゼロ
                    m_Rigidbody.velocity = Utility.Utility.Vector3Zero();
                    break;
                default:
                    break;
            }
        }

        /// ボールスプライト設定
        public void SetBallSprite()
        {
            m_SpriteRenderer.sprite = GameMediator.CommonController.GetBallSprite(SaveManager.CurrentPlayerBall);
        }

        /// パワーアップフラグ変更
        public void SetPowerUp(bool isPowerUp)
        {
            m_IsPowerUp = isPowerUp;

            m_PowerUpSprite.gameObject.SetActive(m_IsPowerUp);
        }

        /// パワーアップフラグ取得
        public bool GetIsPowerUp()
        {
            return m_IsPowerUp;
        }

        /// 球体固定
        public void FreezeBall()
        {
            /// 重力変更
            m_Rigidbody.gravityScale = 0f;
            /// 睡眠剛体
            m_Rigidbody.Sleep();
            /// 当たり無効
            m_Collider.enabled = false;
        }

        /// 球体起床
        public void WakeUpBall()
        {
            /// 重力変更
            m_Rigidbody.gravityScale = 0.01f;
            /// 起床剛体
            m_Rigidbody.WakeUp();
            /// 当たり有効
            m_Collider.enabled = true;
        }

        /// 発射処理
        /// <param name="direction">発射方向。</param>
        /// <param name="power">力。</param>
        public void Shoot(Quaternion direction, float power)
        {
            /// 状態:発射中
            ChangeState(UserGameItemState.Shooting);

            // Rotating the up vector by the cannon's rotation gives the launch direction. Identity
            // yields (0, 1) and a 90-degree turn about z yields (-1, 0). The force is that unit
            // vector times power, applied in AddForce's default Force mode.
            Vector2 shootDirection = (Vector2)(direction * Vector2.up);

            m_Rigidbody.AddForce(shootDirection * power);
        }

        /// <summary>
        /// ChangeState saves and zeroes the velocity first; FreezeBall then removes gravity, sleeps
        /// the body and disables its collider.
        /// </summary>
        public override void Pause()
        {
            /// 状態:一時停止中
            ChangeState(UserGameItemState.Pause);

            /// 球体固定
            FreezeBall();
        }

        /// <summary>
        /// The body is woken before the state and velocity come back. Velocity is restored only for
        /// Shooting, because a Stand ball is moved by setting its position and a Waiting ball has
        /// been deactivated.
        /// </summary>
        public override void Resume()
        {
            /// 球体起床
            WakeUpBall();

            /// 状態:保存状態
            ChangeState(m_BallStateLast);

            /// 発射中
            if (m_BallStateLast == UserGameItemState.Shooting)
            {
                /// 速度復元
                m_Rigidbody.velocity = m_TempVelocity;
            }
        }

        /// 待機中取得
        public bool IsWaiting()
        {
            return m_BallState == UserGameItemState.Waiting;
        }

        /// 砲弾を帰るように処理
        /// <param name="limitPoint">座標。</param>
        public void GoBackToCannon(Vector2 limitPoint)
        {
            /// 座標設定
            transform.position = limitPoint;

            /// 速度をゼロ
            m_Rigidbody.velocity = Utility.Utility.Vector3Zero();

            // Skips the gradual return and finishes at once, whatever the current state.
            FinishReturnCannon();
        }

        /// 画面内注目
        /// <param name="limitPoint">座標。</param>
        public void KeepOnScreen(Vector2 limitPoint)
        {
            /// 状態が停止中
            if (m_BallState == UserGameItemState.Stand)
            {
                // Only a ball that has landed on the bottom moves; Shooting and Waiting balls
                // ignore the call.
                MoveToCannon(limitPoint);
            }
        }

        /// 大砲の前に移動
        private void MoveToCannon(Vector2 limitPoint)
        {
            float distance = Vector2.Distance(transform.position, limitPoint);

            /// まだ到着していない
            if (distance > 0.1f)
            {
                float shootSpeed = GameManager.m_Instance.m_ShootController.m_ShootSpeed;

                // A lerp fraction of step / distance moves the ball shootSpeed * deltaTime units
                // per call, a constant speed. Distance 2, speed 10 and deltaTime 0.02 give t =
                // 0.1, a 0.2-unit step. Vector2.Lerp clamps t at 1, so an overshooting step lands
                // exactly on the point.
                Vector2 posTemp = Vector2.Lerp(transform.position, limitPoint, (shootSpeed * Time.deltaTime) / distance);

                transform.position = posTemp;
            }
            /// When arrived
            else
            {
                // Within 0.1 units the ball snaps onto the point, stops and finishes the return.
                transform.position = limitPoint;

                /// 速度をゼロ
                m_Rigidbody.velocity = Utility.Utility.Vector3Zero();

                FinishReturnCannon();
            }
        }

        private void FinishReturnCannon()
        {
            /// 状態:待機中
            ChangeState(UserGameItemState.Waiting);

            // The state is set to Waiting before deactivation and before BallBack, so IsWaiting
            // already reports true when BallBack runs.
            gameObject.SetActive(false);

            m_GameManager.m_ShootController.BallBack();
        }

        /// トリガー衝突開始
        private void OnTriggerEnter2D(Collider2D collision)
        {
            /// Bottomに落ちた
            if (collision.gameObject.tag == "Bottom")
            {
                /// 速度をゼロ
                m_Rigidbody.velocity = Utility.Utility.Vector3Zero();

                /// 発射中
                if (m_BallState == UserGameItemState.Shooting)
                {
                    /// 状態:停止中
                    ChangeState(UserGameItemState.Stand);
                }
            }
        }

        /// ブロックに当たった
        public void HitBlock()
        {
            // No action is set until SetEffectType runs, so hits before then do nothing.
            if (m_SpecialEffectAction == null)
            {
                return;
            }

            m_SpecialEffectAction();
        }

        /// エフェクトタイプ変更
		public void SetEffectType(CannonProperty.CannonSpecialType type)
        {
            // A type outside the three listed cases leaves the previously chosen action in place.
            switch (type)
            {
                case CannonProperty.CannonSpecialType.None:
                    m_SpecialEffectAction = EffectNone;
                    break;
                case CannonProperty.CannonSpecialType.Laser:
                    m_SpecialEffectAction = EffectLaser;
                    break;
                case CannonProperty.CannonSpecialType.Bomb:
                    m_SpecialEffectAction = EffectBomb;
                    break;
            }
        }

        /// 無エフェクト
        private void EffectNone()
        {
        }

        /// レーザーエフェクト
        private void EffectLaser()
        {
            // The random number is cast straight to LaserType, so the enum's underlying values
            // decide which laser directions a hit can produce.
            int randomId = RNGCryptoServiceProviderExtensions.Next(2);

            m_GameManager.FireEffectDamage(EffectDamage.EffectType.Laser, (LaserType)(randomId), transform.position);
        }

        /// 爆弾エフェクト
        private void EffectBomb()
        {
            m_GameManager.FireEffectDamage(EffectDamage.EffectType.Bomb, LaserType.None, transform.position);
        }
    }
}
