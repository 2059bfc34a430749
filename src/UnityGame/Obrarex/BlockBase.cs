/*
 * Base block that holds HP and shows it as text and colour. It loses HP when a ball collides with
 * it or when a bomb or laser effect trigger enters it. Damage adds score for the HP actually
 * removed; at zero it disables the collider, grants experience, runs BeforeBreakAction, spawns a
 * break particle and destroys the object. Reaching the Bottom trigger calls EndLine. Initialize
 * must run before any hit, since it creates the effect-ID lists and the flash coroutine.
 * SetBlockBase should precede SetBlock so the first colour uses its level and max HP.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// 基礎石
    [RequireComponent(typeof(Collider2D))]
    public class BlockBase : IGameItem
    {
        /// ブロックサイズ
        public int m_blockSize = 1;

        /// hp
        protected int m_Hp = 0;
        /// hpCustom
        protected CustomInteger m_HpCus;
        /// 欄ID
        protected int m_RowID = 0;

        /// テキストメッシュプロ
        public TextMeshPro m_TextMeshPro;

        /// ブロックフレーム
        [SerializeField]
        private SpriteRenderer m_BlockSprite;
        /// コライダー
        public Collider2D m_Collider;

        /// ブロック座標
        protected Vector2[] m_BlockPos;

        /// 石レベル
        protected int m_BlockLevel;
        /// 最大HP
        protected int m_BlockMaxHP;

        /// エフェクトダメージ発動ID
        protected List<int> m_BombLaserTriggerIDs;
        /// 自身が発動したエフェクトID
        protected List<int> m_BombLaserSelfIDs;

        [Header("Damage effect")]
        /// ダメージスプライトレンダラー
        [SerializeField]
        protected SpriteRenderer m_DamageSprite;
        /// 通常色
        [SerializeField]
        protected Color m_NormalColor;
        /// ダメージ色
        [SerializeField]
        protected Color m_DamageColor;
        /// ダメージエフェクトコルーチン
        protected IEnumerator m_DamageEffect;
        /// ダメージエフェクト時間
        private const float m_DamageEffectTime = 0.2f;
        /// <summary>
        /// Elapsed time of the current damage flash, reset each time DamageEffect starts.
        /// </summary>
        private float m_DamageEffectTimeCurrent;

        /// <summary>
        /// m_BlockPos gets one entry per grid square, so a size-2 block gets 4. An enumerator is
        /// created up front so the first RunDamageEffect has one to stop.
        /// </summary>
        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            /// 石サイズをはめる
            m_BlockPos = new Vector2[m_blockSize * m_blockSize];
            /// 発動ID
            m_BombLaserTriggerIDs = new List<int>();
            /// 自身ID
            m_BombLaserSelfIDs = new List<int>();
            /// ダメージエフェクトコルーチン
            m_DamageEffect = DamageEffect();
        }

        /// 石座標設定
        private void SetBlockPosInfo()
        {
            // ローカル座標
            Vector2 pos = transform.localPosition;
            // X軸
            float blockTempX = (m_blockSize - 1) * 0.5f;
            // Cells start from the lower-left square. A size-2 block at local (3.5, 4.5) has
            // offset 0.5, giving posX 3 and posY 4 and the cells (3,4), (3,5), (4,4), (4,5),
            // filled column by column. The int cast truncates toward zero, which differs from
            // flooring for negative fractional coordinates.
            int posX = (int)(pos.x - blockTempX);
            // Y軸
            float blockTempY = (m_blockSize - 1) * 0.5f;
            int posY = (int)(pos.y - blockTempY);
            // インデックス
            int count = 0;

            for (int i = 0; i < m_blockSize; i++)
            {
                for (int j = 0; j < m_blockSize; j++)
                {
                    m_BlockPos[count] = new Vector2(posX + i, posY + j);
                    ++count;
                }
            }
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        /// コライダー衝突開始
        protected void OnCollisionEnter2D(Collision2D collision)
        {
            // Any object tagged Ball deals damage, but the power-up flag counts only when a Ball
            // component is present. The ball's special action runs after the damage.
            if (collision.gameObject.tag == "Ball")
            {
                Ball ball = collision.gameObject.GetComponent<Ball>();

                Damage(m_GameManager.GetCannonAttack(ball != null && ball.GetIsPowerUp()));

                ball?.HitBlock();
            }
        }

        /// エフェクトダメージのID削除
        /// <param name="instanceID">エフェクトのインスタンスID。</param>
        public void RemoveEffectDamageID(int instanceID)
        {
            // List.Remove does nothing when the ID is absent. Once removed from both lists, that
            // effect instance is no longer recognised as already applied or as the block's own.
            m_BombLaserTriggerIDs.Remove(instanceID);

            m_BombLaserSelfIDs.Remove(instanceID);
        }

        /// コライダー衝突開始
        /// <param name="collision">衝突対象。</param>
        protected void OnTriggerEnter2D(Collider2D collision)
        {
            // 下に落ちた時
            if (collision.gameObject.tag == "Bottom")
            {
                /// 端に達した時の処理
                EndLine();
            }
            else if (collision.gameObject.tag == "Bomb" || collision.gameObject.tag == "Laser")
            {
                // Only colliders that carry an EffectDamage component deal damage; a tagged
                // trigger without one is ignored.
                EffectDamage info = collision.GetComponent<EffectDamage>();

                if (info != null)
                {
                    int instanceID = info.m_InstanceID;

                    // An effect damages the block once; RemoveEffectDamageID forgets it when it ends.
                    if (m_BombLaserTriggerIDs.Contains(instanceID))
                    {
                        return;
                    }
                    else
                    {
                        m_BombLaserTriggerIDs.Add(instanceID);
                    }

                    // The instance ID is passed into Damage so subclasses can tell effects they
                    // fired themselves from other effects.
                    Damage(m_GameManager.GetEffectAttack(info.m_EffectType), instanceID);
                }
            }
        }

        /// ダメージエフェクト走行
        protected virtual void RunDamageEffect()
        {
            // ダメージスプライトレンダラーが空かどうかチェック
            if (m_DamageSprite == null)
            {
                return;
            }

            // コルーチンを停止
            StopCoroutine(m_DamageEffect);
            // コルーチンの生成
            m_DamageEffect = DamageEffect();
            // コルーチン開始
            StartCoroutine(m_DamageEffect);
        }

        /// ダメージエフェクト
        private IEnumerator DamageEffect()
        {
            // カウンターをリセット
            m_DamageEffectTimeCurrent = 0;

            // スプライトがある場合
            if (m_DamageSprite != null)
            {
                // 補間値
                float lerp = 0.0f;

                // The colour moves from normal to damage colour over 0.2 seconds, then snaps back.
                // At 0.05 s per frame the lerp steps through 0.25, 0.5, 0.75 and 1, and the clamp
                // keeps the last step at 1.
                while (m_DamageEffectTimeCurrent < m_DamageEffectTime)
                {
                    // 経過時間を加算
                    m_DamageEffectTimeCurrent += Time.deltaTime;
                    // 上限を超えないように切り捨て
                    m_DamageEffectTimeCurrent = Mathf.Min(m_DamageEffectTimeCurrent, m_DamageEffectTime);
                    // 補間値を計算
                    lerp = m_DamageEffectTimeCurrent / m_DamageEffectTime;
                    // 補間値に基づいて色を変更
                    m_DamageSprite.color = Color.Lerp(m_NormalColor, m_DamageColor, lerp);

                    // 次のフレームまで待機
                    yield return null;
                }

                // 通常色設定
                m_DamageSprite.color = m_NormalColor;
            }
        }

        /// フォント設定
        public void SetFontSetting(TMP_FontAsset fontAsset, float fontSize, float fontSize2x, float fontSize3x)
        {
            if (m_TextMeshPro)
            {
                // フォント設定
                m_TextMeshPro.font = fontAsset;
                
                // Sizes 2 and 3 get their own font sizes; size 1 and every other size use the base
                // size.
                switch (m_blockSize)
                {
                    case 2:
                        m_TextMeshPro.fontSize = fontSize2x;
                        break;

                    case 3:
                        m_TextMeshPro.fontSize = fontSize3x;
                        break;

                    case 1:
                    default:
                        m_TextMeshPro.fontSize = fontSize;
                        break;
                }
            }
        }

        /// ブロック基礎設定
        /// <param name="level">レベル。</param>
        /// <param name="maxHp">最大HP。</param>
        public void SetBlockBase(int level, int maxHp)
        {
            // 石レベル
            m_BlockLevel = level;
            // 最大HP
            m_BlockMaxHP = maxHp;
        }

        /// 石設定
        /// <param name="hp">HP。</param>
        /// <param name="rowID">欄id。</param>
        public virtual void SetBlock(int hp, int rowID)
        {
            m_Hp = hp;
            // HP is kept as int for the arithmetic in Damage and as CustomInteger for the text.
            m_HpCus = (CustomInteger)hp;
            // 欄ID
            m_RowID = rowID;

            /// HPテキストアップデイト
            UpdateHPText();
            /// 石色アップデイト
            UpdateBlockColor();
        }

        /// HPテキストアップデイト
        private void UpdateHPText()
        {
            if (m_TextMeshPro == null)
            {
                return;
            }

            // HPテキスト
            m_TextMeshPro.SetText(m_HpCus.ToUnit(false, false, 1));
        }

        /// 石色アップデイト
        private void UpdateBlockColor()
        {
            // Colour depends on the level, current HP and max HP from SetBlockBase, so it is
            // refreshed after every HP change.
            if (m_BlockSprite)
            {
                // 石色
                m_BlockSprite.color = m_GameManager.GetBlockColor(m_BlockLevel, m_Hp, m_BlockMaxHP);
            }
        }

        /// 座標範囲最小Y取得
        public int GetPosMinY()
        {
            // Y軸
            float blockTempY = (m_blockSize - 1) * 0.5f;
            // A size-3 block at local y 5 has offset 1, so its minimum is 4 here and its maximum
            // in GetPosMaxY is 6; a size-1 block returns its own row for both.
            return (int)(transform.localPosition.y - blockTempY);
        }

        /// 座標範囲最大Y取得
        public int GetPosMaxY()
        {
            // Y軸
            float blockTempY = (m_blockSize - 1) * 0.5f;
            return (int)(transform.localPosition.y + blockTempY);
        }

        /// ワールド最小Y取得
        public int GetPosWorldMinY() 
        {
            // Y軸
            float blockTempY = (m_blockSize - 1) * 0.5f;
            // Same as GetPosMinY but measured in world space, which is the value IsUnderLimit
            // compares.
            return (int)(transform.position.y - blockTempY);
        }

        /// 限界に達した取得
        /// <param name="posY">座標Y。</param>
        public virtual bool IsUnderLimit(float posY)
        {
            // ワールド最小Y取得
            return GetPosWorldMinY() <= posY;
        }

        /// ダメージ
        /// <param name="damage">ダメージ。</param>
        /// <param name="triggerId">トリガーID。</param>
        protected virtual void Damage(CustomInteger damage, int triggerId = -99999)
        {
            // A block already at zero ignores further hits, so score, experience and the break
            // each happen once.
            if (m_Hp <= 0)
            {
                return;
            }

            /// ダメージエフェクト走行
            RunDamageEffect();
            
            /// タプティック振動発射
            EnvironmentManager.LaunchTapticImpact(TapticPlugin.ImpactFeedback.Medium);

            // Score counts only the HP actually removed. HP 5 hit for 8 adds 5 to the score, and
            // the -3 left below is clamped to 0.
            CustomInteger realDamage = (CustomInteger)UnityEngine.Mathf.Min((int)damage, m_Hp);

            /// 得点をかける
            m_GameManager.AddScore(realDamage);

            /// HP計算
            m_Hp = (int)((CustomInteger)m_Hp - damage);

            /// 負数の場合ゼロに
            m_Hp = Mathf.Max(m_Hp, 0);
            m_HpCus = (CustomInteger)m_Hp;

            /// HPテキストアップデイト
            UpdateHPText();
            /// 石色アップデイト
            UpdateBlockColor();

            if (m_Hp <= 0)
            {
                // The collider is disabled first so nothing hits the block again.
                // BeforeBreakAction runs while the object still exists, and BlockBreak then
                // destroys it.
                m_Collider.enabled = false;

                m_GameManager.AddExp();

                /// 破壊アクション前
		        BeforeBreakAction();

                /// 石破壊
                BlockBreak();
            }
        }

        /// 破壊前のアクション
        protected virtual void BeforeBreakAction()
        { 

        }

        /// 石破壊
        protected virtual void BlockBreak()
        {
            // 破壊パーティクル生成
			Transform spVFX =
                Instantiate(
                m_GameManager.m_BlockManager.m_BlockBreakParticle,
                transform.position,
                m_GameManager.m_BlockManager.m_BlockBreakParticle.rotation);
            // The particle object is removed after 5 seconds, separately from this block.
            Destroy(spVFX.gameObject, 5);

            Destroy(gameObject);
        }

        /// 欄破壊
        /// <param name="rowID">欄id。</param>
        public bool RowBreak(int rowID)
        {
            // A row clear destroys the block directly, with no score, experience or
            // BeforeBreakAction. The return value tells the caller whether this block was in the
            // row.
            if (rowID == m_RowID)
            {
                BlockBreak();
                return true;
            }

            return false;
        }

        /// 端に達した時の処理
        protected virtual void EndLine()
        {
            // Base blocks end the game when they reach the bottom; BlockItem overrides this to do
            // nothing.
            m_GameManager.GameOver();
        }

        /// ブロック破壊時
        protected void OnDestroy()
        {
            m_BombLaserTriggerIDs.Clear();
        }
    }
}
