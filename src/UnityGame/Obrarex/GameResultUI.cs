/*
 * Results screen for a finished run. SetScore fills the run score and the player's saved point
 * total; GameSetting re-arms the one-per-game reward. While results are shown, SystemUpdate
 * enables the reward button only if it is still unused and a rewarded video is ready. Pressing it
 * spends the chance and plays the video, whose reward calls GameManager.SaveGameReward.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class GameResultUI : IGameUISystem
    {
        [SerializeField]
        public Text m_Score;

        [SerializeField]
        public Text m_PlayerScore;

        [SerializeField]
        public Button m_RewardAd;

        [SerializeField]
        public Button m_Home;

        private bool m_IsCanRewarded = true;

        #region InterfaceMethod

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="gameManager">場景管理器</param>
        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);
            m_Home.onClick.AddListener(m_GameManager.BackHome);
            m_RewardAd.onClick.AddListener(GetRewardClick);
        }

        public override void GameSetting()
        {
            // Starts disabled each game; SystemUpdate enables it once a video is ready.
            m_RewardAd.interactable = false;
            m_IsCanRewarded = true;
        }

        #endregion InterfaceMethod

        #region PublicMethod

        /// <summary>
        /// 設置當前分數
        /// </summary>
        /// <param name="value">當前分數</param>
        public void SetScore(CustomInteger value)
        {
            m_Score.text = value.ToUnit(false, false, 1);
            m_PlayerScore.text = SaveManager.GetPlayerPoint().ToUnit(false, false, 1);
        }

        public override void SystemUpdate()
        {
            m_RewardAd.interactable = (m_IsCanRewarded && IronSourceManager.IsRewardedVideoReady());
        }

        #endregion PublicMethod

        void GetRewardClick()
        {
            // Cleared before the video plays so the button stays off for the rest of this game,
            // rewarded or not.
            m_IsCanRewarded = false;
            m_RewardAd.interactable = false;

            IronSourceManager.SetEventOnRewardedVideoGetRewarded(GetReward);

            IronSourceManager.ShowRewardedVideo();
        }

        void GetReward()
        {
            m_GameManager.SaveGameReward();
        }
    }
}
