/*
 * A block that holds a ball. Initialize prepares the ball and freezes it inside the block. When
 * the block's HP runs out, the ball is woken and handed to the shoot controller before the block
 * is destroyed.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// ボールブロック
    [RequireComponent(typeof(Collider2D))]
    public class BlockBall : BlockBase
    {
        /// 球体
        public Ball m_Ball = null;

        /// 球体マネージャーに加え
        public void AddBallToManager()
        {
            /// 球体を起こす
            m_Ball.WakeUpBall();

            m_GameManager.m_ShootController.AddBallToManager(m_Ball);
        }

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            m_Ball.Initialize(gameManager);

            m_Ball.FreezeBall();
        }

        /// 破壊アクション前
		protected override void BeforeBreakAction()
        {
            /// To return ball to cannon
            AddBallToManager();
        }
    }
}
