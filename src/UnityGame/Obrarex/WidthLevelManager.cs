using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// The play-field width levels. Each CameraSetting gives the camera size and position, the
    /// cannon position, the walls and the exp to the next level; BlockFontSettings gives the fonts
    /// for the same level.
    ///
    /// Field geometry (shared with BlockManager): one block cell is 1 world unit. The walls are
    /// 1 unit thick and centred on their transforms, so the side walls at x = ±WallLeftRight leave
    /// 2 * WallLeftRight - 1 columns between them (WallLeftRight 4, 5, 6 give 7, 9, 11 columns),
    /// and the top wall at y = WallTop has its inner face at WallTop - 0.5. New rows appear with
    /// their cell centres at GetTopRowY() = WallTop - 3, which leaves room above for the upper
    /// cells of a 3x3 block.
    /// </summary>
    public class WidthLevelManager : IGameItem
    {
        public Camera m_Camera;
        public Transform m_Cannon;
        public Transform m_WallLeft;
        public Transform m_WallRight;
        public Transform m_WallTop;
        public CameraSettings m_CameraSettings;
        public BlockFontSettings m_BlockFontSettings;

        // Rows appear this far below the top wall's centre.
        private const float m_TopRowOffset = 3f;

        // Index into m_CameraSettings.m_CameraSettings.
        private int m_LevelIndex;
        private int m_Exp;

        public override void Initialize(GameManager gameManager)
        {
            base.Initialize(gameManager);

            // Lays the first level out before any game, so the scene is right behind the top page.
            ResetLevel();
        }

        public override void GameSetting()
        {
            ResetLevel();
        }

        public void ReStart()
        {
            ResetLevel();
        }

        private void ResetLevel()
        {
            m_LevelIndex = 0;
            m_Exp = 0;

            SetWidthLevel();
        }

        /// <summary>
        /// Adds exp and moves to the next width level at the current level's NextExp (the last
        /// level, or a NextExp of 0, stays).
        /// </summary>
        public void AddExp(int exp)
        {
            CameraSetting setting = GetCameraSetting();

            if (m_LevelIndex >= m_CameraSettings.m_CameraSettings.Count - 1 || setting.NextExp <= 0)
            {
                return;
            }

            m_Exp += exp;

            if (m_Exp >= setting.NextExp)
            {
                m_Exp = 0;
                m_LevelIndex++;

                SetWidthLevel();
            }
        }

        /// <summary>
        /// Camera, walls and cannon as TestChangeLevel places them, then the cannon line, the ball
        /// count font and the block fonts.
        /// </summary>
        private void SetWidthLevel()
        {
            CameraSetting setting = GetCameraSetting();

            m_Camera.orthographicSize = setting.CameraSize;
            Vector3 cameraPosition = m_Camera.transform.localPosition;
            cameraPosition.x = setting.CameraPosition.x;
            cameraPosition.y = setting.CameraPosition.y;
            m_Camera.transform.localPosition = cameraPosition;

            m_WallRight.localPosition = new Vector3(setting.WallLeftRight, 0, 0);
            m_WallLeft.localPosition = new Vector3(-setting.WallLeftRight, 0, 0);
            m_WallTop.localPosition = new Vector3(0, setting.WallTop, 0);

            m_Cannon.localPosition = setting.CannonPosition;

            BlockFontSettings.BlockLevelFontSetting font = GetFontSetting();

            m_GameManager.m_CannonController.ChangeWidthLevel();

            if (font != null)
            {
                m_GameManager.m_ShootController.ChangeWidthLevel(setting.Level, font.FontAsset, font.CannonFontSize);

                List<BlockBase> blocks = m_GameManager.m_BlockManager.GetBlocks();
                for (int i = 0; i < blocks.Count; i++)
                {
                    blocks[i].SetFontSetting(font.FontAsset, font.FontSize, font.FontSize2x, font.FontSize3x);
                }
            }
        }

        private CameraSetting GetCameraSetting()
        {
            return m_CameraSettings.m_CameraSettings[m_LevelIndex];
        }

        /// <summary>
        /// The width level number (CameraSetting.Level) in use.
        /// </summary>
        public int GetLevel()
        {
            return GetCameraSetting().Level;
        }

        /// <summary>
        /// The fonts for the current width level: the entry with that Level, else the highest one
        /// below it, else the first.
        /// </summary>
        public BlockFontSettings.BlockLevelFontSetting GetFontSetting()
        {
            if (m_BlockFontSettings == null || m_BlockFontSettings.m_BlockLevelCountSettings == null || m_BlockFontSettings.m_BlockLevelCountSettings.Count == 0)
            {
                return null;
            }

            int level = GetLevel();
            BlockFontSettings.BlockLevelFontSetting ret = m_BlockFontSettings.m_BlockLevelCountSettings[0];

            for (int i = 0; i < m_BlockFontSettings.m_BlockLevelCountSettings.Count; i++)
            {
                BlockFontSettings.BlockLevelFontSetting font = m_BlockFontSettings.m_BlockLevelCountSettings[i];

                if (font.Level == level)
                {
                    return font;
                }

                if (font.Level < level && font.Level > ret.Level)
                {
                    ret = font;
                }
            }

            return ret;
        }

        /// <summary>
        /// Columns between the walls at the current width level.
        /// </summary>
        public int GetColumnCount()
        {
            return ToColumnCount(GetCameraSetting().WallLeftRight);
        }

        /// <summary>
        /// Columns at the widest level; BlockManager lays its grid out for this width.
        /// </summary>
        public int GetMaxColumnCount()
        {
            int max = 1;

            for (int i = 0; i < m_CameraSettings.m_CameraSettings.Count; i++)
            {
                max = Mathf.Max(max, ToColumnCount(m_CameraSettings.m_CameraSettings[i].WallLeftRight));
            }

            return max;
        }

        private int ToColumnCount(float wallLeftRight)
        {
            // Whole cells only; 4.2 still gives 7.
            return Mathf.Max((int)(2f * wallLeftRight - 1f + 0.01f), 1);
        }

        /// <summary>
        /// World y of the cell centres of a new row.
        /// </summary>
        public float GetTopRowY()
        {
            return GetCameraSetting().WallTop - m_TopRowOffset;
        }

        /// <summary>
        /// The cannon's height on the field (world y).
        /// </summary>
        public float GetCannonPosition()
        {
            return m_Cannon.position.y;
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }
    }
}
