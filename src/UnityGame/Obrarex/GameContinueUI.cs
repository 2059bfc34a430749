/*
 * Continue prompt shown after a game over. ShowEvent waits 0.3 s, plays the show animation and,
 * once the animator reaches the countdown stand state, asks GameManager to start its countdown.
 * While this panel is active, GameUIManager calls SystemUpdate every frame; it mirrors
 * GameManager's countdown into the text and effects and, at zero, schedules ShowResult. Pressing
 * Continue pauses the countdown and plays a rewarded video: a reward calls GameManager.Continue,
 * and closing without one restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityGame.Utility;

namespace UnityGame.Obrarex
{
    public class GameContinueUI : IGameUISystem
    {
        public Animator m_Animator;
        public Text m_Score;

        public Text m_CountDown;
        public Button m_Continue;
        public Button m_Result;

        int m_CountDownValue;
        bool m_IsChange;
        /// <summary>
        /// Set once ShowResult is scheduled or run, which stops SystemUpdate from scheduling it
        /// again while the countdown sits at zero; ShowEvent clears it.
        /// </summary>
        bool m_IsClosing;
        public Animator[] m_CountDownEffect1;

        #region InterfaceMethod

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            m_Continue.onClick.AddListener(Continue);
            m_Result.onClick.AddListener(ShowResult);
        }

        #endregion InterfaceMethod

        #region Public Method

        public void SetScore(CustomInteger value)
        {
            m_Score.text = value.ToUnit(false, false, 1);
        }

        public override void ShowEvent()
        {
            m_IsClosing = false;
            Invoke(nameof(StartShowCountDown), 0.3f);
        }

        void StartShowCountDown()
        {
            m_Animator.SetTrigger("StartShow");
            StartCoroutine(CheckShowAnimatorFinish());
        }

        public override void SystemUpdate()
        {
            // Compared before the cache is overwritten; swapping these two lines would never
            // detect a change.
            m_IsChange = m_CountDownValue != m_GameManager.GetCountDownValue();
            m_CountDownValue = m_GameManager.GetCountDownValue();

            // Continue can be pressed only while a rewarded video is loaded, rechecked each frame.
            m_Continue.interactable = IronSourceManager.IsRewardedVideoReady();

            m_CountDown.text = m_CountDownValue.ToString();
            if (m_IsChange)
            {
                m_Animator.SetTrigger("ChangeNumber");
            }
            // Example: a countdown of 3 sets IsShow true on effects 0–2 and false on 3–9. The loop
            // always reads indices 0–9, so the array needs at least ten entries.
            for (int i = 0; i < 10; i++)
            {
                m_CountDownEffect1[i]?.SetBool("IsShow", (m_CountDownValue > i));
            }

            // At zero, the results follow 0.5 s later. Once that is scheduled, m_IsClosing stops
            // further scheduling.
            if (m_CountDownValue == 0 && !m_IsClosing)
            {
                m_IsClosing = true;
                Invoke(nameof(ShowResult), 0.5f);
            }
        }

        #endregion Public Method

        #region Private Method

        void Continue()
        {
            m_GameManager.m_ContinueManager.StopCountDown();

            IronSourceManager.SetEventOnRewardedVideoGetRewarded(CallContinue);
            IronSourceManager.SetEventOnRewardedVideoClosed(ContinueAdsClose);
            IronSourceManager.ShowRewardedVideo();
        }

        void CallContinue()
        {
            m_GameManager.Continue();
        }

        void ContinueAdsClose()
        {
            // After a reward the game continues through CallContinue, so the countdown resumes
            // only when the video closes without one.
            if (!IronSourceManager.IsRewardedVideoGetRewarded())
            {
                m_GameManager.m_ContinueManager.StartCountDown();
            }
        }

        void ShowResult()
        {
            m_IsClosing = true;

            // The hide animation and GameManager.Result start at once; HideUI waits for the
            // coroutine below to see the end state.
            m_GameManager.SetResetCountDown();

            m_Animator.SetTrigger("StartHide");
            StartCoroutine(CheckHideAnimatorFinish());

            m_GameManager.Result();
        }

        #endregion Private Method

        #region  IEnumerator

        IEnumerator CheckShowAnimatorFinish()
        {
            bool playing = !Utility.Utility.CheckAnimationPlaying(m_Animator, "ContinueCountDownStand");

            // Samples the state, then waits a frame before testing it, so the countdown starts at
            // least one frame after the animator reaches the stand state.
            do
            {
                playing = !Utility.Utility.CheckAnimationPlaying(m_Animator, "ContinueCountDownStand");
                yield return null;
            } while (playing == true);

            m_GameManager.SetStartCountDown();
        }

        IEnumerator CheckHideAnimatorFinish()
        {
            bool playing = !Utility.Utility.CheckAnimationPlaying(m_Animator, "EndHide");

            do
            {
                playing = !Utility.Utility.CheckAnimationPlaying(m_Animator, "EndHide");
                yield return null;
            } while (playing == true);

            HideUI();
        }

        #endregion  IEnumerator
    }
}
