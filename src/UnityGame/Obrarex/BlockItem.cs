/*
 * An item block ignores the damage passed in: each hit runs its item effect, then deals exactly 1
 * damage through the base class, with HP set by item type. A bomb item fires a bomb effect on each
 * hit and records its ID as its own. A diamond item grants a diamond per hit and has 5 HP. A
 * power-up item calls SetPowerUp only when it breaks. Item blocks never flash, never count as
 * under the limit and never end the game; they are destroyed when they leave the Bottom trigger.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// アイテムブロック
    public class BlockItem : BlockBase
    {
        public enum ItemType
        {
            Bomb = 0,
            Daimond = 1,
            PowerUp = 2
        }

        /// アイテムタイプ
        public ItemType m_ItemType;

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);
        }

        /// ダメージ
        /// <param name="damage">ダメージ。</param>
        protected override void Damage(CustomInteger damage, int triggerId = -99999)
        {
            switch (m_ItemType)
            {
                case ItemType.Bomb:
                    int tempId = m_GameManager.FireEffectDamage(EffectDamage.EffectType.Bomb, LaserType.None, transform.position);
                    m_BombLaserSelfIDs.Add(tempId);
                    break;

                case ItemType.Daimond:
                    m_GameManager.AddDiamond();
                    break;

                case ItemType.PowerUp:
                    break;

                default:
                    break;
            }

            // The incoming damage is replaced with 1, so the HP set in SetBlock equals the number
            // of hits needed.
            base.Damage((CustomInteger)1, triggerId);
        }

        /// 破壊前のアクション
        protected override void BeforeBreakAction()
        {
            switch (m_ItemType)
            {
                case ItemType.Bomb:
                    break;

                case ItemType.Daimond:
                    break;

                case ItemType.PowerUp:
                    m_GameManager.SetPowerUp();
                    break;

                default:
                    break;
            }
        }

        /// 石設定
        /// <param name="hp">HP。</param>
        /// <param name="rowID">欄id。</param>
        public override void SetBlock(int hp, int rowID)
        {
            // The hp argument is ignored, and neither m_HpCus nor the text or colour is set here;
            // only the row and the type-based HP are stored.
            m_RowID = rowID;

            switch (m_ItemType)
            {
                case ItemType.Bomb:
                    m_Hp = 1;
                    break;

                case ItemType.Daimond:
                    m_Hp = 5;
                    break;

                case ItemType.PowerUp:
                    m_Hp = 1;
                    break;
                default:
                    break;
            }
        }

        protected override void RunDamageEffect()
        {
        }

        /// 限界に達した取得
        /// <param name="posY">座標Y。</param>
        public override bool IsUnderLimit(float posY)
        {
            return false;
        }

        /// コライダー衝突終了
        /// <param name="collision">衝突対象。</param>
        protected void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Bottom")
            {
                Destroy(gameObject);
            }
        }

        /// 端に達した時の処理
        protected override void EndLine()
        {

        }
    }
}
