/*
 * Pause panel whose three buttons forward straight to GameManager's Resume, ReStart and BackHome.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class GamePauseUI : IGameUISystem
    {
        public Button m_ButtonResume;
        public Button m_ButtonRetry;
        public Button m_ButtonHome;

        #region InterfaceMethod

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            // Listeners are bound to the m_GameManager instance held after base.Initialize has
            // run.
            m_ButtonResume.onClick.AddListener(m_GameManager.Resume);
            m_ButtonRetry.onClick.AddListener(m_GameManager.ReStart);
            m_ButtonHome.onClick.AddListener(m_GameManager.BackHome);
        }

        #endregion InterfaceMethod
    }
}
