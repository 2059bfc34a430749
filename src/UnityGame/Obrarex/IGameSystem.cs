namespace UnityGame.Obrarex
{
    /// <summary>
    /// Base for the plain (non-MonoBehaviour) game systems that GameManager builds in its
    /// Initialize. The manager drives them: Initialize once, GameSetting per game, SystemUpdate
    /// each frame of play.
    /// </summary>
    public abstract class IGameSystem
    {
        protected GameManager m_GameManager;

        public IGameSystem(GameManager gameManager)
        {
            m_GameManager = gameManager;
        }

        public virtual void Initialize()
        {

        }

        public virtual void GameSetting()
        {

        }

        public virtual void SystemUpdate()
        {

        }

        public abstract void Pause();
        public abstract void Resume();
    }
}
