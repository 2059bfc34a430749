/*
 * Runs the game as a singleton MonoBehaviour. Start keeps the first instance, builds and
 * initialises the subsystems, and enters Stand. ChangeState swaps the delegate that Update calls
 * each frame. Only Play advances gameplay systems; Start updates the UI, and Result updates the UI
 * and the continue countdown. Other objects call its public methods to start, pause, continue,
 * shoot and score, and it forwards these to the managers and derives values such as attack. A run
 * goes through GameStartClick, GameStart, then GamePlay into Play, and GameOver into Result, with
 * Continue returning to Play.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Obrarex
{
    public class GameManager : MonoBehaviour
    {
        [Header("Game System")]
        public DragHandler m_DragHandler;
        public ScoreManager m_ScoreManager;
        public ContinueManager m_ContinueManager;
        public BallPowerUpManager m_BallPowerUpManager;
        public AudioSource m_BallPowerUpAudioSource;

        [Header("Game Item")]
        public CannonController m_CannonController;
        public WidthLevelManager m_WidthLevelManager;
        public ShootController m_ShootController;
        public BallManager m_BallManager;
        public BlockManager m_BlockManager;
        public EffectDamageManager m_EffectDamageManager;
        public GamingPresentController m_GamingPresentController;
        [SerializeField] private BlockColorManager m_BlockColorManager;

        [Header("Game UI System")]
        public GameUIManager m_GameUIManager;
        public Transform m_EffectContent;

        [Header("Debug panel")]
        public DebugPresentLevelSetting m_DebugPresentLevelSetting;
        public DebugBlockHPSetting m_DebugBlockHPSetting;
        public DebugBlockTypeSetting m_DebugBlockTypeSetting;
        public DebugBlockCountSetting m_DebugBlockCountSetting;
        public DebugGameParamentSetting m_DebugGameParamentSetting;


        /// <summary>
        /// Set once in Start. Any later instance destroys its own game object.
        /// </summary>
        public static GameManager m_Instance { get; private set; }

        /// <summary>
        /// Assigned only by ChangeState and called every frame by Update.
        /// </summary>
        private UnityAction m_GameUpdate;
        private GameState m_GameState;

        #region Game Paramenters
        //連續加碼
        public int m_ContinueTimesMax;
        /// <summary>
        /// Counts GameOver calls since the last GameSetting.
        /// </summary>
        private int m_ContinueTimesCurrent;
        /// <summary>
        /// True on every third gaming count (3, 6, 9) with the default interval, and also when the
        /// count is 0.
        /// </summary>
        public bool m_IsShowInterstital => SaveManager.GetPlayerGamingTimes() % m_ShowInterstitalTimes == 0;//插頁廣告次數
        /// <summary>
        /// True once the player has played at least m_ShowReviewTimes games and the review prompt
        /// has not been shown.
        /// </summary>
        public bool m_IsReview => !SaveManager.IsPlayerIsReviewShowed() && SaveManager.GetPlayerGamingTimes() >= m_ShowReviewTimes;//評論提示

        //是否可以再接關
        public bool m_IsCanContinue => m_ContinueTimesCurrent < m_ContinueTimesMax;

        //初始砲彈攻擊力
        private CustomInteger m_CannonAttack = 10;

        //雷射效果攻擊比例
        public float m_LaserDisplayTime;
        public float m_LaserDamageRate;

        //砲彈效果攻擊比例
        public float m_BombDisplayTime;
        public float m_BombDamageRate;
        public float m_BombRange;

        //道具效果攻擊比例
        public float m_PowerUpAttackRate;

        //預先創造方塊
        public int m_PreCreateRows = 6;

        //略過創造方塊
        public int m_SkipCreateRows = 5;

        //插頁間隔次數
        private int m_ShowInterstitalTimes = 3;

        //顯示評價的時間
        private int m_ShowReviewTimes = 5;
        #endregion

        void Start()
        {
            if (m_Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }

            m_Instance = this;

            // Initialize has to run before the first ChangeState so subsystems exist when updates
            // begin.
            Initialize();
            ChangeState(GameState.Stand);
        }

        private void Update()
        {
            //遊戲狀態更新
            m_GameUpdate();
        }

        /// <summary>
        /// Plain subsystems are constructed before the scene items are initialised, and the UI
        /// manager is initialised last.
        /// </summary>
        private void Initialize()
        {
            //初始化遊戲工具
            m_DragHandler = new DragHandler(m_Instance);
            m_ScoreManager = new ScoreManager(m_Instance);
            m_ContinueManager = new ContinueManager(m_Instance);
            m_BallPowerUpManager = new BallPowerUpManager(m_Instance);

            //======================
            m_DragHandler.Initialize();

            m_CannonController.Initialize(m_Instance);
            m_ShootController.Initialize(m_Instance);
            m_BallManager.Initialize(m_Instance);
            m_BlockManager.Initialize(m_Instance);
            m_EffectDamageManager.Initialize(m_Instance);
            m_GamingPresentController.Initialize(m_Instance);

            m_WidthLevelManager.Initialize(m_Instance);

            m_GameUIManager.Initialize(m_Instance);

            //道具音效設定
            m_BallPowerUpAudioSource.clip = EnvironmentManager.GetAudioClipItem(EnvironmentManager.AudioClipItem.GAME_POWER_UP);
        }

        /// <summary>
        /// Resets per-run state in every subsystem. isNewStart true hides the cannon and fully
        /// resets width levels. False only restarts the width level.
        /// </summary>
        private void GameSetting(bool isNewStart = true)
        {
            //清空接續次數
            m_ContinueTimesCurrent = 0;

            //設定砲彈初始攻擊力
            m_CannonAttack = SaveManager.GetCurrentBallPower();

            //======================
            m_ScoreManager.GameSetting();

            m_CannonController.GameSetting();
            m_ShootController.GameSetting();
            m_BallManager.GameSetting();
            m_BlockManager.GameSetting();
            m_BallPowerUpManager.GameSetting();
            m_EffectDamageManager.GameSetting();
            m_GamingPresentController.SetPresentLevel(SaveManager.GetPlayerGamingPresentLevel(), SaveManager.GetPlayerGamingPresentLevelExp());

            if (isNewStart)
            {
                m_CannonController.HideCannon();
                m_WidthLevelManager.GameSetting();
            }
            else
            {
                m_WidthLevelManager.ReStart();
            }

            // Sets the block creation index to the skipped row count, which GamePlay's row loop
            // starts from.
            m_BlockManager.SetCreateIndex(m_SkipCreateRows);
            m_GameUIManager.SetIsShowLimitLine(false);

            m_GameUIManager.GameSetting();
        }

        /// <summary>
        /// Switches only the per-frame delegate. Result also resets the continue countdown each
        /// time it is entered.
        /// </summary>
        public void ChangeState(GameState gameState)
        {
            m_GameState = gameState;

            switch (m_GameState)
            {
                case GameState.Stand:
                    m_GameUpdate = StandUpdate;
                    break;

                case GameState.Start:
                    m_GameUpdate = StartUpdate;
                    break;

                case GameState.Play:
                    m_GameUpdate = PlayUpdate;
                    break;

                case GameState.Pause:
                    m_GameUpdate = PauseUpdate;
                    break;

                case GameState.Result:
                    m_ContinueManager.ResetCountDown();
                    m_GameUpdate = ResultUpdate;
                    break;
            }
        }

        private void StandUpdate()
        {
            //沒事幹
        }

        private void StartUpdate()
        {
            m_GameUIManager.SystemUpdate();
        }

        /// <summary>
        /// Order matters each frame: input is read first, then the power-up timer, cannon,
        /// shooting, balls, blocks, effects and UI, so shots and balls see this frame's drag.
        /// </summary>
        private void PlayUpdate()
        {
            m_DragHandler.SystemUpdate();
            m_BallPowerUpManager.SystemUpdate();
            m_CannonController.SystemUpdate();
            m_ShootController.SystemUpdate();
            m_BallManager.SystemUpdate();
            m_BlockManager.SystemUpdate();
            m_EffectDamageManager.SystemUpdate();
            m_GameUIManager.SystemUpdate();
        }

        private void PauseUpdate()
        {
            //沒事幹
        }

        private void ResultUpdate()
        {
            m_ContinueManager.SystemUpdate();
            m_GameUIManager.SystemUpdate();
        }

        //Methods
        //=================================
        //=================================
        public void GameStartClick()
        {
            // Resets, then waits in Stand so nothing updates while objects settle. GameStart is
            // invoked by name, so renaming it breaks the delayed call without a compile error.
            GameSetting(false);
            ChangeState(GameState.Stand);
            Invoke("GameStart", 0.1f);//為了等物件先較好位置需要delay           
        }

        /// <summary>
        /// ReStart Click
        /// </summary>
        public void GameStart()
        {
            //初始UI
            m_GameUIManager.GameStart(true);

            // In Start only the UI updates; gameplay systems stay idle until Play is entered.
            ChangeState(GameState.Start);
        }

        //再來一次
        public void GameReStart()
        {
            //初始UI
            m_GameUIManager.GameStart(false);

            // Enters Play. GamePlay then builds rows, shows the cannon and sets Play again.
            ChangeState(GameState.Play);
            GamePlay();
        }

        public void GamePlay()
        {
            // Creates m_PreCreateRows minus m_SkipCreateRows rows; none when the skip count is the
            // same or larger.
            for (int i = m_SkipCreateRows; i < m_PreCreateRows; i++)
            {
                //創建方塊
                m_BlockManager.CreateBlocks();
            }

            //重新顯否砲彈
            m_CannonController.ShowCannon();

            ChangeState(GameState.Play);
        }

        //遊戲是否開始
        public bool IsGaming()
        {
            return m_GameState == GameState.Play;
        }

        //遊戲是否結束
        public bool IsGameOver()
        {
            return m_GameState == GameState.Result;
        }

        //暫停
        public void Pause()
        {
            // Changing state first stops PlayUpdate from the next frame before each item is told
            // to pause.
            ChangeState(GameState.Pause);
            m_BallManager.Pause();
            m_BlockManager.Pause();
            m_EffectDamageManager.Pause();
            m_GameUIManager.Pause();
        }

        //恢復
        public void Resume()
        {
            // Ignored in Result, so a resume cannot leave the result screen straight into Play.
            if (IsGameOver())
                return;

            ChangeState(GameState.Play);
            m_BallManager.Resume();
            m_BlockManager.Resume();
            m_EffectDamageManager.Resume();
            m_GameUIManager.Resume();
        }

        public void ReStart()
        {
            GameSetting(false);
            // Invoked by name after 0.5 s, so GameReStart must keep this exact name.
            Invoke("GameReStart", 0.5f);//為了等物件先較好位置需要delay
        }

        //遊戲結束
        public void GameOver()
        {
            // Makes GameOver take effect once per Result; repeat calls do nothing until the state
            // leaves Result.
            if (IsGameOver())
                return;

            Debug.Log("お前はもう死んでいる！");

            ChangeState(GameState.Result);
            m_BallManager.GameOver();
            m_EffectDamageManager.GameOver();

            if (!m_IsCanContinue)
            {
                //隱藏砲彈顯示
                m_CannonController.HideCannon();
            }

            m_GameUIManager.GameOver(m_ScoreManager.GetScore());
            // Incremented after the m_IsCanContinue check, so the check sees the count before this
            // game over.
            m_ContinueTimesCurrent++;
        }

        public void Result()
        {
            m_GameUIManager.GameOver(m_ScoreManager.GetScore());
        }

        //接續挑戰
        public void Continue()
        {
            Debug.Log("Continue");

            m_GameUIManager.Resume();

            //重設倒數時間
            m_ContinueManager.ResetCountDown();

            //方塊回復
            m_BlockManager.Continue(() =>
            {
                ChangeState(GameState.Play);
            });
        }

        //回首頁
        public void BackHome()
        {
            //移除遊戲開始物件
            m_GameUIManager.BackHome();

            //移除遊戲物件
            m_BlockManager.GameSetting();
            m_BallManager.GameSetting();

            //********************
            //歸零砲台
            m_CannonController.GameSetting();
            m_CannonController.HideCannon();

            //移除效果
            m_EffectDamageManager.ClearEffectDamage();

            //顯示標題列
            GameMediator.TopController.ShowHideTopPage(true);
        }

        //砲彈射擊
        public void ShootBall(Quaternion quaternion, float power)
        {
            m_BallManager.ShootBall(quaternion, power);
        }

        //方塊經驗和熟練度經驗
        public void AddExp()
        {
            //增加方塊經驗
            m_BlockManager.AddExp(1);

            //增加熟練度
            m_WidthLevelManager.AddExp(1);

            //增加熟練度
            m_GamingPresentController.AddExp(1);
        }

        //增加分數
        public void AddScore(CustomInteger score)
        {
            m_ScoreManager.AddScore(score);
        }

        public void AddDiamond()
        {
            m_ScoreManager.AddDiamond();
        }

        //倒數計算時間重設
        public void SetResetCountDown()
        {
            m_ContinueManager.ResetCountDown();
        }

        public void SetStartCountDown()
        {
            m_ContinueManager.StartCountDown();
        }

        //小球震動動畫3秒
        public void SetPowerUp()
        {
            m_BallPowerUpAudioSource.Play();
            m_BallPowerUpManager.SetPowerUp();
            m_GameUIManager.SetPowerUp();
        }

        public void EndPowerUp()
        {
            m_GameUIManager.EndPowerUp();
        }

        public void AddEffectDamage(EffectDamage effectDamage)
        {
            m_EffectDamageManager.AddEffectDamage(effectDamage);
        }

        public void SaveGameResult()
        {
            // Adds both this game's diamonds and score to the save before writing it, whereas
            // SaveGameReward adds only the score.
            SaveManager.AttachPlayerDiamond(m_ScoreManager.GetGameDiamondCount());
            SaveManager.AttachPlayerPoint(m_ScoreManager.GetScore());
            //總鑽石數量
            //總分數

            SaveManager.Save();
        }

        public void SaveGameReward()
        {
            SaveManager.AttachPlayerPoint(m_ScoreManager.GetScore());
            SaveManager.Save();
        }

        public int FireEffectDamage(EffectDamage.EffectType effectType, LaserType laserType, Vector2 pos) 
        {
            return m_EffectDamageManager.FireEffectDamage(effectType, laserType, pos);
        }

        public void RemoveEffectDamageID(int instanceID)
        {
            m_BlockManager.RemoveEffectDamageID(instanceID);
        }

        public void OnReviewClose() 
        {
            m_GameUIManager.OnReviewClose();
        }

        //================
        //Methods
        //================

        //鼠標拖曳
        public bool GetIsDragging()
        {
            return m_DragHandler.isDragging;
        }

        //滑鼠x軸上的移動方向
        public float DistanceBetweenLastFrameAndNewFrameMousePositionOnXAxis()
        {
            return m_DragHandler.DistanceBetweenLastFrameAndNewFrameMousePositionOnXAxis();
        }

        //取得砲彈攻擊
        public CustomInteger GetCannonAttack(bool isPowerUp = false)
        {
            // Computed as saved ball power × base attack × power-up rate, truncated to int and
            // never below 1. Power 2, base 10 and rate 1.5 give 30. It reads save data directly,
            // not m_CannonAttack.
            return (int)Mathf.Max((SaveManager.GetCurrentBallPower() * GameMediator.GameBaseParament.GetCannonBaseAttack()) * (isPowerUp ? m_PowerUpAttackRate : 1f), 1) ;
        }

        //取得砲彈正在攻擊
        public bool GetIsPowerUp()
        {
            return m_BallPowerUpManager.GetIsPowerUpping();
        }

        //取得砲彈的位置
        public float GetCannonPosition()
        {
            return m_WidthLevelManager.GetCannonPosition();
        }

        public CustomInteger GetEffectAttack(EffectDamage.EffectType type) 
        {
            switch (type)
            {
                case EffectDamage.EffectType.Laser:
                    // Attack 10 with a laser rate of 0.5 gives 5, and a rate of 0.05 truncates to
                    // 0, which is raised to 1. Types other than laser and bomb deal 0.
                    return Mathf.Max((int)(m_CannonAttack * m_LaserDamageRate) , 1);

                case EffectDamage.EffectType.Bomb:
                    return Mathf.Max((int)(m_CannonAttack * m_BombDamageRate), 1);

                default:
                    return 0;
            }
        }

        public float GetPresentExpRate() 
        {
            return m_GamingPresentController.GetExpRate();
        }

        public CustomInteger GetGameScore()
        {
            return m_ScoreManager.GetScore();
        }

        public int GetCountDownValue() 
        {
            return m_ContinueManager.GetCountDownValue();
        }

        public float GetPowerUpTimeRate() 
        {
            return m_BallPowerUpManager.GetPowerUpTimeRate();
        }

        public int GetDiamondCount() 
        {
            return m_ScoreManager.GetDiamondCount();        
        }

        public int GetGameDiamondCount()
        {
            return m_ScoreManager.GetGameDiamondCount();
        }

        public Color GetBlockColor(int level , int hp , int maxhp) 
        {
            return m_BlockColorManager.GetBlockColor(level,hp,maxhp);
        }

        //================
        //Methods END
        //================

        void OnApplicationPause(bool pause)
        {
            // Pauses only when the app is suspended during Play. Returning to the app does not
            // resume automatically.
            if (IsGaming() && pause)
            {
                Pause();
            }
        }

        //Enum

        public enum GameState
        {
            Stand,
            Start,
            Play,
            Pause,
            Result
        }
    }
}
