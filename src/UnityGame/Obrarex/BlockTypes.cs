/*
 * Two enums: one names 22 block kinds, each pinned to an explicit integer from 0 to 21, and one
 * names four laser directions.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityGame.Obrarex
{
    public enum BlockType
    {
        /// <summary>
        /// The values are explicit and run with no gaps, so reordering the members leaves each
        /// member's number unchanged.
        /// </summary>
        Block1 = 0,
        Block2 = 1,
        Block3 = 2,
        Block4 = 3,
        Block5 = 4,
        Block6 = 5,
        BallBlock1 = 6,
        BallBlock2 = 7,
        BallBlock3 = 8,
        BallBlock4 = 9,
        BallBlock5 = 10,
        BallBlock6 = 11,
        Block221 = 12,
        Block222 = 13,
        Block331 = 14,
        Block332 = 15,
        LaserBlock1 = 16,
        LaserBlock2 = 17,
        LaserBlock3 = 18,
        ItemBlockBomb = 19,
        ItemBlockDiamond = 20,
        ItemBlockPowerUp = 21
    }
    public enum LaserType
    {
        /// <summary>
        /// These values are implicit, so Horizontal is 0 and None, declared last, is 3.
        /// </summary>
        Horizontal,
        Vertical,
        Both,
        None,
    }
}
