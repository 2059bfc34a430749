using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// The block field: makes rows of blocks, moves them down and raises the block level.
    ///
    /// Geometry: the blocks live under m_BlockContent, one cell a world unit (the content must
    /// have scale 1 and no rotation). Cell (x, y) of a size-k block's lower-left corner puts the
    /// block at localPosition (x + (k - 1) / 2, y + (k - 1) / 2), as BlockBase reads it back.
    /// Columns 0 .. max-1 span the widest width level (WidthLevelManager.GetMaxColumnCount), and
    /// the content's x puts the middle column on x = 0, so a narrower level uses the middle
    /// columns only and blocks never move sideways when the field widens. Row y is the row made
    /// by the y-th CreateBlocks of the game (GameManager skips the first rows with
    /// SetCreateIndex), so rows count upward. The whole content falls at the drop speed; a new
    /// row is made each time the top row has come down one cell from the top row line
    /// (WidthLevelManager.GetTopRowY).
    /// </summary>
    public class BlockManager : IGameItem
    {
        /// Break particle prefab (BlockBase instantiates it).
        public Transform m_BlockBreakParticle;

        /// Block count, block type and HP settings for each block level.
        public BlockCreateSettings m_BlockCreateSettings;

        /// The blocks' parent, moved down as a whole.
        public Transform m_BlockContent;

        /// Rows broken by a continue: the lowest ones that have blocks.
        public int m_ContinueBreakRows = 3;

        private class BlockRecord
        {
            public BlockBase Block;
            public int Row;
        }

        private List<BlockRecord> m_Blocks = new List<BlockRecord>();

        // Cells already taken by the upper part of 2x2 and 3x3 blocks, per row still to come.
        private Dictionary<int, bool[]> m_ReservedCells = new Dictionary<int, bool[]>();

        private int m_CreateIndex;
        private int m_BlockLevel = 1;
        private int m_Exp;
        private int m_SafeRowCount;
        private bool m_IsFalling = true;

        /// <summary>
        /// Destroys every block and goes back to level 1, row 0, with the field at its start.
        /// </summary>
        public override void GameSetting()
        {
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                if (m_Blocks[i].Block != null)
                {
                    Destroy(m_Blocks[i].Block.gameObject);
                }
            }

            m_Blocks.Clear();
            m_ReservedCells.Clear();

            m_BlockLevel = 1;
            m_Exp = 0;
            m_SafeRowCount = 0;
            m_IsFalling = true;

            SetCreateIndex(0);
        }

        /// <summary>
        /// Sets the next row to make and places the field so that this row appears on the top row
        /// line.
        /// </summary>
        public void SetCreateIndex(int index)
        {
            m_CreateIndex = index;

            float x = -(GetMaxColumnCount() - 1) * 0.5f;
            float y = m_GameManager.m_WidthLevelManager.GetTopRowY() - index;
            m_BlockContent.position = new Vector3(x, y, m_BlockContent.position.z);
        }

        public override void SystemUpdate()
        {
            PruneBlocks();

            if (m_IsFalling)
            {
                Vector3 pos = m_BlockContent.position;
                pos.y -= GameMediator.GameBaseParament.GetBlockDropSpeed() * Time.deltaTime;
                m_BlockContent.position = pos;

                // The top row (m_CreateIndex - 1) sits at pos.y + m_CreateIndex - 1; once it is
                // a cell below the line, the next row comes. After the field widens (the line
                // moves up) several rows may come in one frame.
                float topRowY = m_GameManager.m_WidthLevelManager.GetTopRowY();
                int guard = 0;
                while (pos.y + m_CreateIndex <= topRowY && guard < 30)
                {
                    CreateBlocks();
                    guard++;
                }
            }

            UpdateLimitLine();
        }

        private void UpdateLimitLine()
        {
            float limitY = m_GameManager.m_CannonController.GetLimitLinePos().y;
            bool isUnderLimit = false;

            for (int i = 0; i < m_Blocks.Count; i++)
            {
                if (m_Blocks[i].Block.IsUnderLimit(limitY))
                {
                    isUnderLimit = true;
                    break;
                }
            }

            m_GameManager.m_GameUIManager.SetIsShowLimitLine(isUnderLimit);
        }

        /// <summary>
        /// Makes the row at the create index and moves the index on. The first rows of a new
        /// block level (its SafeRowCount) stay empty.
        /// </summary>
        public void CreateBlocks()
        {
            int row = m_CreateIndex;
            m_CreateIndex++;

            bool[] reserved = GetReservedCells(row);
            m_ReservedCells.Remove(row);

            if (m_SafeRowCount > 0)
            {
                m_SafeRowCount--;
                return;
            }

            int maxColumns = GetMaxColumnCount();
            int columns = Mathf.Min(m_GameManager.m_WidthLevelManager.GetColumnCount(), maxColumns);
            int firstColumn = (maxColumns - columns) / 2;

            List<int> freeColumns = new List<int>();
            for (int c = firstColumn; c < firstColumn + columns; c++)
            {
                if (!reserved[c])
                {
                    freeColumns.Add(c);
                }
            }

            int count = Mathf.Min(PickBlockCount(), freeColumns.Count);
            if (count <= 0)
            {
                return;
            }

            freeColumns = CommonRandomResult.Shuffle(freeColumns);

            // This row's cells taken so far; the upper cells of big blocks go to m_ReservedCells.
            bool[] taken = (bool[])reserved.Clone();

            for (int i = 0; i < count; i++)
            {
                BlockTypeSetting type = PickBlockType(false);
                int column = type != null ? FindColumn(freeColumns, taken, row, type.BlockSize, firstColumn + columns) : -1;

                // A big block that fits nowhere gives way to a single one.
                if (column < 0)
                {
                    type = PickBlockType(true);
                    column = type != null ? FindColumn(freeColumns, taken, row, 1, firstColumn + columns) : -1;
                }

                if (column < 0)
                {
                    break;
                }

                int size = Mathf.Clamp(type.BlockSize, 1, 3);
                TakeCells(taken, column, row, size);
                for (int c = column; c < column + size; c++)
                {
                    freeColumns.Remove(c);
                }

                CreateBlock(type, column, row, size);
            }
        }

        /// <summary>
        /// The first free column (in the shuffled order) where a size x size block fits.
        /// </summary>
        private int FindColumn(List<int> freeColumns, bool[] taken, int row, int size, int columnEnd)
        {
            size = Mathf.Clamp(size, 1, 3);

            for (int i = 0; i < freeColumns.Count; i++)
            {
                int column = freeColumns[i];

                if (column + size > columnEnd)
                {
                    continue;
                }

                bool fits = true;
                for (int x = column; x < column + size && fits; x++)
                {
                    if (taken[x])
                    {
                        fits = false;
                    }

                    for (int y = row + 1; y < row + size && fits; y++)
                    {
                        if (GetReservedCells(y)[x])
                        {
                            fits = false;
                        }
                    }
                }

                if (fits)
                {
                    return column;
                }
            }

            return -1;
        }

        private void TakeCells(bool[] taken, int column, int row, int size)
        {
            for (int x = column; x < column + size; x++)
            {
                taken[x] = true;

                for (int y = row + 1; y < row + size; y++)
                {
                    bool[] cells = GetReservedCells(y);
                    cells[x] = true;
                    m_ReservedCells[y] = cells;
                }
            }
        }

        private bool[] GetReservedCells(int row)
        {
            bool[] cells;
            if (!m_ReservedCells.TryGetValue(row, out cells) || cells.Length < GetMaxColumnCount())
            {
                cells = new bool[GetMaxColumnCount()];
            }

            return cells;
        }

        private void CreateBlock(BlockTypeSetting type, int column, int row, int size)
        {
            BlockBase block = Instantiate(type.Block, m_BlockContent, false);
            block.m_blockSize = size;

            float half = (size - 1) * 0.5f;
            block.transform.localPosition = new Vector3(column + half, row + half, 0);

            // HP: the level's range in hits of the cannon's attack, more for the big blocks.
            BlockHPSetting hpSetting = GetHPSetting(m_BlockLevel);
            float minValue = hpSetting != null ? hpSetting.MinValue : 1f;
            float maxValue = hpSetting != null ? hpSetting.MaxValue : 1f;
            float sizeRate = 1f;
            if (size == 2)
            {
                sizeRate = GameMediator.GameBaseParament.GetBlock2XHpRate();
            }
            else if (size == 3)
            {
                sizeRate = GameMediator.GameBaseParament.GetBlock3XHpRate();
            }

            CustomInteger attack = m_GameManager.GetCannonAttack();
            int hp = Mathf.Max((int)(attack * (Random.Range(minValue, maxValue) * sizeRate)), 1);
            int maxHp = Mathf.Max((int)(attack * (maxValue * sizeRate)), hp);

            block.Initialize(m_GameManager);
            block.SetBlockBase(m_BlockLevel, maxHp);
            block.SetBlock(hp, row);

            BlockFontSettings.BlockLevelFontSetting font = m_GameManager.m_WidthLevelManager.GetFontSetting();
            if (font != null)
            {
                block.SetFontSetting(font.FontAsset, font.FontSize, font.FontSize2x, font.FontSize3x);
            }

            m_Blocks.Add(new BlockRecord { Block = block, Row = row });
        }

        private int PickBlockCount()
        {
            BlockLevelCountSetting levelCount = GetLevelCountSetting(m_BlockLevel);
            if (levelCount == null || levelCount.BlockCountSettings == null)
            {
                return 0;
            }

            Dictionary<int, int> weights = new Dictionary<int, int>();
            for (int i = 0; i < levelCount.BlockCountSettings.Count; i++)
            {
                BlockCountSetting setting = levelCount.BlockCountSettings[i];
                int weight;
                weights.TryGetValue(setting.Count, out weight);
                weights[setting.Count] = weight + setting.Weighting;
            }

            int[] result = CommonRandomResult.GetRandomResult(weights, 1);

            return result.Length > 0 ? result[0] : 0;
        }

        /// <summary>
        /// A block type by Weighting (only the single-cell ones when asked); null when none can
        /// be made.
        /// </summary>
        private BlockTypeSetting PickBlockType(bool singleOnly)
        {
            List<BlockTypeSetting> types = m_BlockCreateSettings.m_BlockTypeSetting;
            Dictionary<int, int> weights = new Dictionary<int, int>();

            for (int i = 0; i < types.Count; i++)
            {
                if (types[i].Block == null || (singleOnly && types[i].BlockSize > 1))
                {
                    continue;
                }

                weights[i] = types[i].Weighting;
            }

            int[] result = CommonRandomResult.GetRandomResult(weights, 1);

            return result.Length > 0 ? types[result[0]] : null;
        }

        private BlockHPSetting GetHPSetting(int level)
        {
            return GetLevelSetting(m_BlockCreateSettings.m_BlockHPSetting, level, setting => setting.Level);
        }

        private BlockLevelCountSetting GetLevelCountSetting(int level)
        {
            return GetLevelSetting(m_BlockCreateSettings.m_BlockLevelCountSetting, level, setting => setting.Level);
        }

        // The entry for a level: that Level, else the highest below it, else the first.
        private static T GetLevelSetting<T>(List<T> settings, int level, System.Func<T, int> levelOf) where T : class
        {
            T ret = null;

            for (int i = 0; i < settings.Count; i++)
            {
                if (levelOf(settings[i]) == level)
                {
                    return settings[i];
                }

                if (levelOf(settings[i]) < level && (ret == null || levelOf(settings[i]) > levelOf(ret)))
                {
                    ret = settings[i];
                }
            }

            return ret ?? (settings.Count > 0 ? settings[0] : null);
        }

        private int GetMaxColumnCount()
        {
            return m_GameManager.m_WidthLevelManager.GetMaxColumnCount();
        }

        /// <summary>
        /// Adds exp; at the level's NextExp the block level rises (up to the highest level in
        /// the HP settings) and that level's first SafeRowCount rows come empty.
        /// </summary>
        public void AddExp(int exp)
        {
            int maxLevel = 0;
            for (int i = 0; i < m_BlockCreateSettings.m_BlockHPSetting.Count; i++)
            {
                maxLevel = Mathf.Max(maxLevel, m_BlockCreateSettings.m_BlockHPSetting[i].Level);
            }

            BlockHPSetting hpSetting = GetHPSetting(m_BlockLevel);
            if (hpSetting == null || hpSetting.NextExp <= 0 || m_BlockLevel >= maxLevel)
            {
                return;
            }

            m_Exp += exp;

            if (m_Exp >= hpSetting.NextExp)
            {
                m_Exp = 0;
                m_BlockLevel++;

                BlockLevelCountSetting levelCount = GetLevelCountSetting(m_BlockLevel);
                m_SafeRowCount = levelCount != null ? levelCount.SafeRowCount : 0;
            }
        }

        public int GetBlockLevel()
        {
            return m_BlockLevel;
        }

        /// <summary>
        /// Breaks the lowest rows that have blocks (no score, no exp), then calls onDone.
        /// </summary>
        public void Continue(UnityAction onDone)
        {
            PruneBlocks();

            List<int> rows = new List<int>();
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                if (!rows.Contains(m_Blocks[i].Row))
                {
                    rows.Add(m_Blocks[i].Row);
                }
            }

            rows.Sort();
            if (rows.Count > m_ContinueBreakRows)
            {
                rows.RemoveRange(m_ContinueBreakRows, rows.Count - m_ContinueBreakRows);
            }

            for (int i = m_Blocks.Count - 1; i >= 0; i--)
            {
                if (rows.Contains(m_Blocks[i].Row) && m_Blocks[i].Block.RowBreak(m_Blocks[i].Row))
                {
                    m_Blocks.RemoveAt(i);
                }
            }

            UpdateLimitLine();

            onDone?.Invoke();
        }

        public void RemoveEffectDamageID(int instanceID)
        {
            PruneBlocks();

            for (int i = 0; i < m_Blocks.Count; i++)
            {
                m_Blocks[i].Block.RemoveEffectDamageID(instanceID);
            }
        }

        /// <summary>
        /// The blocks still on the field.
        /// </summary>
        public List<BlockBase> GetBlocks()
        {
            PruneBlocks();

            List<BlockBase> blocks = new List<BlockBase>();
            for (int i = 0; i < m_Blocks.Count; i++)
            {
                blocks.Add(m_Blocks[i].Block);
            }

            return blocks;
        }

        // Destroyed blocks compare equal to null; drop them.
        private void PruneBlocks()
        {
            m_Blocks.RemoveAll(record => record.Block == null);
        }

        public override void Pause()
        {
            m_IsFalling = false;
        }

        public override void Resume()
        {
            m_IsFalling = true;
        }
    }
}
