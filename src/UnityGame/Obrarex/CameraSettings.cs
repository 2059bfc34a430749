/*
 * Per-level camera layout asset: camera position and size, cannon position, side and top wall
 * values, and a NextExp figure for each level entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityGame.Obrarex
{
    [CreateAssetMenu(menuName = "ScriptableObject/Crearte CameraSettings")]
    public class CameraSettings : SettingBase
    {
        public List<CameraSetting> m_CameraSettings;
    }

    [System.Serializable]
    public class CameraSetting
    {
        public int Level;
        public Vector2 CameraPosition;
        public float CameraSize;

        public Vector2 CannonPosition;
        public float WallLeftRight;
        public float WallTop;

        public int NextExp;
    }
}
