/*
 * Owns the in-game panels and switches between them through one state enum. Initialize hands the
 * GameManager to each child panel. ChangeState shows or hides panels, handles banner ads and
 * chooses the per-frame method SystemUpdate calls, so only the active panel gets updates: Play
 * drives the HUD and power-up bar, Continue the countdown panel, Result the results panel.
 * GameOver routes to Continue while GameManager allows it; otherwise a present is drawn once per
 * game and shown if there is one, and the present's Next button leads to Result. Entering Result
 * records the play, then shows the review prompt or an ad.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// UI管理器
    /// </summary>
    public class GameUIManager : IGameItem
    {
        /// <summary>
        /// 遊戲主要UI (Score / Diomond / Slice / Pause / Patience / PowerUp)
        /// </summary>
        public GameUI m_GameUI;

        /// <summary>
        /// 遊戲暫停
        /// </summary>
        public GamePauseUI m_GamePauseUI;

        /// <summary>
        /// 遊戲繼續
        /// </summary>
        public GameContinueUI m_GameContinueUI;

        /// <summary>
        /// 禮物
        /// </summary>
        public GamePresentUI m_GamePresentUI;

        /// <summary>
        /// 結算UI
        /// </summary>
        public GameResultUI m_GameResultUI;

        /// <summary>
        /// PowerUp時間條
        /// </summary>
        public GamePowerUpBarUI m_GamePowerUpBarUI;

        /// <summary>
        /// 評論畫面
        /// </summary>
        public CommentController m_CommentController;

        /// <summary>
        /// Null until the first ChangeState; the null-conditional call in SystemUpdate makes
        /// earlier frames do nothing.
        /// </summary>
        UnityAction m_GameUpdate;

        /// <summary>
        /// 當前UI狀態
        /// </summary>
        GameUIState m_GameUIState;

        public enum GameUIState
        {
            Home,
            Stand,
            Play,
            Pause,
            Continue,
            Result,
            Present,
        }

        /// <summary>
        /// Ensures GetPresent is called at most once per game; GameSetting clears it, and m_Present
        /// keeps the draw for later GameOver calls.
        /// </summary>
        bool m_IsPresentGot = false;

        ItemBase m_Present;

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            m_GameUI.Initialize(m_GameManager);
            m_GamePauseUI.Initialize(m_GameManager);
            m_GameContinueUI.Initialize(m_GameManager);

            m_GamePowerUpBarUI.Initialize(m_GameManager);
            m_GameResultUI.Initialize(m_GameManager);
            m_GamePresentUI.Initialize(m_GameManager);
        }

        /// <summary>
        /// 遊戲中UI更換狀態
        /// </summary>
        /// <param name="state">UI狀態</param>
        void ChangeState(GameUIState state)
        {
            m_GameUIState = state;

            switch (m_GameUIState)
            {
                case GameUIState.Home:
                    // Home hides the banner and the game panels and ends any power-up bar.
                    IronSourceManager.HideBanner();

                    m_GamePauseUI.HideUI();
                    m_GameContinueUI.HideUI();
                    m_GameResultUI.HideUI();
                    m_GameUI.HideUI();

                    EndPowerUp();

                    m_GameUpdate = StandUpdate;
                    break;

                case GameUIState.Stand:
                    m_GameUI.ShowUI();
                    m_GameContinueUI.HideUI();
                    m_GameResultUI.HideUI();
                    m_GameUI.HideUI();

                    m_GameUpdate = StandUpdate;
                    break;

                case GameUIState.Play:
                    IronSourceManager.HideBanner();
                    m_GameUI.ShowUI();
                    m_GamePauseUI.HideUI();
                    m_GameContinueUI.HideUI();
                    m_GameResultUI.HideUI();

                    m_GameUpdate = PlayUpdate;
                    break;

                // Only the pause panel is shown on top; the empty PauseUpdate stops HUD and bar
                // refreshes while paused.
                case GameUIState.Pause:
                    m_GamePauseUI.ShowUI();

                    m_GameUpdate = PauseUpdate;
                    break;

                // The continue panel's SystemUpdate now runs each frame, driving its countdown
                // display.
                case GameUIState.Continue:
                    m_GameContinueUI.ShowUI();

                    m_GameUpdate = ContinueUpdate;

                    break;

                case GameUIState.Result:
                    // Order: the play counter is incremented and saved, the review prompt or ad is
                    // triggered, the results panel is shown and the present panel hidden, and
                    // GameManager saves the game result.
                    SaveManager.AddPlayerGamingTimes();
                    SaveManager.Save();
                    ShowFrontResult();

                    m_GameResultUI.ShowUI();

                    m_GamePresentUI.HideUI();
                    m_GameManager.SaveGameResult();

                    m_GameUpdate = ResultUpdate;
                    break;

                case GameUIState.Present:
                    m_GamePresentUI.ShowUI();
                    m_GameUpdate = PresentUpdate;
                    break;
            }
        }

        public override void GameSetting()
        {
            // Reset before the child panels and the Stand state so the next game can draw a new
            // present.
            m_IsPresentGot = false;

            m_GameUI.GameSetting();
            m_GameResultUI.GameSetting();

            ChangeState(GameUIState.Stand);
        }

        public override void SystemUpdate()
        {
            m_GameUpdate?.Invoke();
        }

        void StandUpdate()
        {
        }

        void PlayUpdate()
        {
            m_GameUI.SystemUpdate();

            m_GamePowerUpBarUI.SetPowerUpBarRate(m_GameManager.GetPowerUpTimeRate());
        }

        void PauseUpdate()
        {
        }

        void ContinueUpdate()
        {
            m_GameContinueUI.SystemUpdate();
        }

        void ResultUpdate()
        {
            m_GameResultUI.SystemUpdate();
        }

        void PresentUpdate()
        {
        }

        #region PublicMethod

        /// <summary>
        /// 遊戲暫停
        /// </summary>
        public override void Pause()
        {
            ChangeState(GameUIState.Pause);
        }

        /// <summary>
        /// 遊戲繼續
        /// </summary>
        public override void Resume()
        {
            ChangeState(GameUIState.Play);
        }

        /// <summary>
        /// The manager enters Play either way; with animation the HUD goes to Showing and starts
        /// gameplay itself after the intro, without it the HUD jumps straight to Play.
        /// </summary>
        public void GameStart(bool isWithAnima = true)
        {
            ChangeState(GameUIState.Play);

            if (isWithAnima)
            {
                m_GameUI.GameStart();
            }
            else
            {
                m_GameUI.GamePlaying();
            }
        }

        public void BackHome()
        {
            ChangeState(GameUIState.Home);
        }

        /// <summary>
        /// 遊戲結束
        /// </summary>
        public void GameOver(CustomInteger score)
        {
            m_GameResultUI.SetScore(score);

            // Continue is offered only while GameManager's m_IsCanContinue is set; the results
            // panel already has the score either way.
            if (m_GameManager.m_IsCanContinue)
            {
                m_GameContinueUI.SetScore(score);
                ChangeState(GameUIState.Continue);
            }
            else
            {
                Debug.Log($"m_IsPresentGot:{m_IsPresentGot}");
                // Example: a first GameOver with no continue left draws the present; if GameOver
                // runs again in the same game, the stored m_Present is reused without another
                // draw.
                if (!m_IsPresentGot)
                {
                    Debug.Log("Get Present");
                    m_IsPresentGot = true;
                    m_Present = m_GameManager.m_GamingPresentController.GetPresent();
                }

                if (m_Present != null)
                {
                    m_GamePresentUI.SetPresentResult(m_Present);
                    ChangeState(GameUIState.Present);
                }
                else
                {
                    // Re-entering Result would count another play, save again and re-run the ad
                    // step, so it is entered only once.
                    if (m_GameUIState != GameUIState.Result)
                    {
                        ChangeState(GameUIState.Result);
                    }
                }
            }
        }

        /// <summary>
        /// Called by the present panel's Next button; shares the same guard against re-entering
        /// Result.
        /// </summary>
        public void ShowResult()
        {
            if (m_GameUIState != GameUIState.Result)
            {
                ChangeState(GameUIState.Result);
            }
        }

        private void ShowFrontResult()
        {
            // When the review flag is set, the comment prompt takes the place of the ad step;
            // OnReviewClose later performs that same step.
            if (m_GameManager.m_IsReview)
            {
                m_CommentController.OnButtonShowComment_Click();
            }
            else
            {
                ShowAds();
            }
        }

        public void OnReviewClose()
        {
            SaveManager.PlayerIsReviewShowed();
            SaveManager.Save();

            ShowAds();
        }

        private void ShowAds()
        {
            // An interstitial plays only when loaded and GameManager allows it, and the banner is
            // shown once it closes; otherwise the banner appears at once.
            if (IronSourceManager.IsInterstitialReady() && m_GameManager.m_IsShowInterstital)
            {
                IronSourceManager.SetEventOnInterstitialClosed(IronSourceManager.ShowBanner);
                IronSourceManager.ShowInterstitial();
            }
            else
            {
                IronSourceManager.ShowBanner();
            }
        }

        #endregion PublicMethod

        /// <summary>
        /// Home also hides this bar through EndPowerUp.
        /// </summary>
        public void SetPowerUp()
        {
            m_GamePowerUpBarUI.ShowUI();
        }

        public void EndPowerUp()
        {
            m_GamePowerUpBarUI.HideUI();
        }

        public void SetIsShowLimitLine(bool value)
        {
            m_GameUI.SetIsShowLimitLine(value);
        }

        public void SetIsShowLimitLinePos(Vector2 pos)
        {
            m_GameUI.SetIsShowLimitLinePos(pos);
        }
    }
}
