/*
 * Gift screen shown after a game when a present was drawn. SetPresentResult hides the details
 * group, fills the avatar and texts from the item, and saves the item into the player's data at
 * once. Tapping the present fires the open animation; the animation-end event reveals the details,
 * and Next hands over to GameUIManager.ShowResult.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class GamePresentUI : IGameUISystem
    {

        [SerializeField]
        private Image m_ImageAvatar;

        [SerializeField]
        private Text m_TextItemName;

        [SerializeField]
        private Text m_TextItemTitle;

        [SerializeField]
        private Button m_ButtonOpenPresent;

        [SerializeField]
        private Animator m_PresentAnim;

        [SerializeField]
        private AnimationDelegate m_AnimationDelegate;

        [SerializeField]
        private Button m_ButtonNext;

        [SerializeField]
        private GameObject m_ResultInfoGroup;

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            m_ButtonNext.onClick.AddListener(m_GameManager.m_GameUIManager.ShowResult);
            m_ButtonOpenPresent.onClick.AddListener(OpenPresent);
            // ShowResultInfo runs from the animation end event, not from the open button, so
            // details appear only once the open animation finishes.
            m_AnimationDelegate._eventOnAnimaitonEnd.AddListener(ShowResultInfo);
        }

        public void SetPresentResult(ItemBase itemBase)
        {
            // Hidden again for each new present so the details wait for the next open animation.
            m_ResultInfoGroup.SetActive(false);
            if (itemBase._ItemType == ItemBase.ItemType.Point)
            {
                // For point items the text shows the player's current gacha point total from
                // SaveManager rather than a value on the item.
                RefreshResultPoint(itemBase._ID, SaveManager.GetPlayerGachaPoints().ToUnit(false, false, 1));
            }
            else
            {
                RefreshResultCannonBall(itemBase._ID, itemBase._RareType.ToString());
            }
            // Saving happens when the result is set, before the player taps the present.
            SaveTurnGachaResult(itemBase);
        }

        private void OpenPresent() => m_PresentAnim.SetTrigger("TriggerOpen");

        private void ShowResultInfo() => m_ResultInfoGroup.SetActive(true);

        private void RefreshResultPoint(string itemId, string textPoint)
        {
            RefreshImageAvatar(itemId);
            m_TextItemTitle.text = "GET POINT !";
            m_TextItemName.text = $"{textPoint} pts";
        }

        private void RefreshResultCannonBall(string itemId, string textRare)
        {
            RefreshImageAvatar(itemId);
            // Example: a rarity value named Rare gives GET RARE ITEM !, with the item ID as the
            // name.
            m_TextItemTitle.text = $"GET {textRare.ToUpper()} ITEM !";
            m_TextItemName.text = itemId;
        }

        private void RefreshImageAvatar(string itemId)
        {
            m_ImageAvatar.sprite = GameMediator.CommonController.GetSpriteFromTotal(itemId);
            // SetNativeSize resizes the image to the new sprite's pixel size.
            m_ImageAvatar.SetNativeSize();
        }

        private void SaveTurnGachaResult(ItemBase itemBase)
        {
            if (itemBase != null)
            {
                switch (itemBase._ItemType)
                {
                    case ItemBase.ItemType.Cannon:
                        SaveManager.SetNewCannon(itemBase);
                        break;

                    case ItemBase.ItemType.Ball:
                        SaveManager.SetNewBall(itemBase);
                        break;

                    case ItemBase.ItemType.Point:
                        // Point items add the gacha point total to the player's points and refresh
                        // the asset display; Save then runs for every non-null item.
                        SaveManager.AttachPlayerPoint(SaveManager.GetPlayerGachaPoints());
                        GameMediator.CommonController.RefreshPlayerAssets(true);
                        break;
                }
                SaveManager.Save();
            }
        }
    }
}
