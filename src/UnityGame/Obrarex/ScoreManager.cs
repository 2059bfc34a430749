namespace UnityGame.Obrarex
{
    /// <summary>
    /// This game's score and the gems picked up during it. The gems are only added to the save
    /// when the game ends (GameManager.SaveGameResult).
    /// </summary>
    public class ScoreManager : IGameSystem
    {
        private CustomInteger m_Score = 0;
        private int m_GameDiamondCount;

        public ScoreManager(GameManager gameManager) : base(gameManager)
        {
        }

        public override void GameSetting()
        {
            m_Score = 0;
            m_GameDiamondCount = 0;
        }

        public void AddScore(CustomInteger score)
        {
            m_Score = m_Score + score;
        }

        public CustomInteger GetScore()
        {
            return m_Score;
        }

        // One gem picked up.
        public void AddDiamond()
        {
            m_GameDiamondCount++;
        }

        public int GetGameDiamondCount()
        {
            return m_GameDiamondCount;
        }

        /// <summary>
        /// The saved gems plus this game's, as the HUD shows them.
        /// </summary>
        public int GetDiamondCount()
        {
            return SaveManager.GetPlayerDiamond() + m_GameDiamondCount;
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }
    }
}
