/*
 * In-play HUD for score, diamond count, present progress, pause button and limit line. A small
 * state machine (Start, Showing, Play) fires an animator trigger per state and picks the action
 * SystemUpdate runs each frame. Showing waits for the intro animation to reach its stand state,
 * then switches to Play and calls GameManager.GamePlay, so gameplay begins only after the intro.
 * Play refreshes the three counters every frame, and HideEvent returns to Start, firing the Reset
 * trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityGame.Utility;
using TMPro;

namespace UnityGame.Obrarex
{
    public class GameUI : IGameUISystem
    {
        public Animator m_Animator;

        [SerializeField]
        Animator m_LimitLine;

        /// <summary>
        /// Cached in Initialize; SetIsShowLimitLinePos needs Initialize to have run first.
        /// </summary>
        RectTransform m_LimitLinePos;

        public enum GameUIState
        {
            Start,
            Showing,
            Play,
        }

        public Text m_GameScore;

        public Text m_DaimondCount;

        public Image m_PresentSlice;

        public Button m_Pause;

        UnityAction m_UpdateAction;

        GameUIState m_GameUIState;

        /// <summary>
        /// Last visibility sent to the limit line animator, kept so the bool is set only on change.
        /// </summary>
        private bool m_IsShowLimitLine;

        public Button testStart;


        #region InterfaceMethod

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);
            m_Pause.onClick.AddListener(m_GameManager.Pause);

            m_LimitLinePos = m_LimitLine.GetComponent<RectTransform>();
        }

        public override void GameSetting()
        {
            // Fills the counters once at game setup, since per-frame refresh happens only in the
            // Play state.
            UpdateScore();
            UpdatePlayerDiamond();
            UpdatePresentSlice();
        }

        /// <summary>
        /// 進入Start模式
        /// </summary>
        public void GameStand()
        {
            ChangeState(GameUIState.Start);
        }

        public void GameStart()
        {
            ChangeState(GameUIState.Showing);
        }

        public void GamePlaying()
        {
            ChangeState(GameUIState.Play);
        }

        /// <summary>
        /// 更換UI狀態
        /// </summary>
        /// <param name="state">欲變更的狀態</param>
        void ChangeState(GameUIState state)
        {
            m_GameUIState = state;

            switch (m_GameUIState)
            {
                case GameUIState.Start:
                    m_Animator.SetTrigger("Reset");
                    m_UpdateAction = StartUpdate;
                    break;

                case GameUIState.Showing:
                    m_Animator.SetTrigger("StartShow");
                    m_UpdateAction = ShowingUpdate;
                    break;

                case GameUIState.Play:
                    m_Animator.SetTrigger("Playing");
                    m_UpdateAction = PlayUpdate;
                    break;
            }
        }

        #endregion InterfaceMethod

        #region UpdateAction

        /// <summary>
        /// 設定顯示回歸Start模式UI
        /// </summary>
        void StartUpdate()
        {
        }

        void ShowingUpdate()
        {
            // Becomes true once the animator reaches GameUIStand; until then this check repeats
            // each frame with no other effect.
            bool isAnimaPlayOver = Utility.Utility.CheckAnimationPlaying(m_Animator, "GameUIStand");
            if (isAnimaPlayOver)
            {
                ChangeState(GameUIState.Play);
                m_GameManager.GamePlay();
                GameMediator.TopController.ShowHideTopPage(false);
            }
        }

        void PlayUpdate()
        {
            UpdateScore();
            UpdatePlayerDiamond();
            UpdatePresentSlice();
        }

        #endregion UpdateAction

        public override void SystemUpdate()
        {
            // m_UpdateAction is assigned only by ChangeState, so GameStand, GameStart or
            // GamePlaying must run before the first SystemUpdate.
            m_UpdateAction();
        }



        #region PublicMethod

        public void UpdateScore()
        {
            m_GameScore.text = m_GameManager.GetGameScore().ToUnit(false, false, 1);
        }

        public void UpdatePlayerDiamond()
        {
            m_DaimondCount.text = m_GameManager.GetDiamondCount().ToString();
        }

        public void UpdatePresentSlice()
        {
            // Image clamps fillAmount to 0–1, so rates outside that range show as empty or full.
            m_PresentSlice.fillAmount = m_GameManager.GetPresentExpRate();
        }

        public override void HideEvent()
        {
            // Hiding the HUD returns it to the Start state and fires the Reset trigger.
            GameStand();
        }

        public void SetIsShowLimitLine(bool value)
        {
            // Example: calling with true twice sets IsShow only on the first call.
            if (m_IsShowLimitLine != value)
            {
                m_IsShowLimitLine = value;

                m_LimitLine.SetBool("IsShow", m_IsShowLimitLine);
            }
        }

        public void SetIsShowLimitLinePos(Vector2 pos)
        {
            m_LimitLinePos.anchoredPosition = pos;
        }



        #endregion PublicMethod
    }
}
