/*
 * Test harness that steps through camera settings entries by index. For the selected entry it lays
 * out the camera, the cannon, three walls, the level label and the background. Start shows entry
 * 0. LevelUp and LevelDown move the index by one, clamp it to the list's range and redraw.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class TestChangeLevel : MonoBehaviour
    {
        public Camera m_Camera;
        public Transform m_Cannon;
        public Transform m_WallRight;
        public Transform m_WallLeft;
        public Transform m_WallTop;
        public Transform m_SpwanPoint;
        public Transform m_Ball;
        public CameraSettings m_CameraSettings;
        public Text m_LevelText;
        public Image[] m_TestBgs;

        public CannonController m_CannonController;
        public float m_Power;

        private int level;

        // Start is called before the first frame update
        void Start()
        {
            level = 0;

            SetScreenByLevel();
        }

        private void SetScreenByLevel()
        {
            // level is a list index, while the label below shows the entry's own Level value.
            var currentLevelSetting = m_CameraSettings.m_CameraSettings[level];

            // Only the camera's y comes from the setting. Its x and z keep their current local
            // values.
            Vector3 v = m_Camera.transform.localPosition;
            v.y = currentLevelSetting.CameraPosition.y;

            m_Camera.orthographicSize = currentLevelSetting.CameraSize;
            m_Camera.transform.localPosition = v;

            m_Cannon.localPosition = currentLevelSetting.CannonPosition;

            m_LevelText.text = "Level:" + currentLevelSetting.Level.ToString();

            // The side walls mirror one value, so a WallLeftRight of 5 puts the right wall at x 5
            // and the left wall at x -5.
            m_WallRight.localPosition = new Vector3(currentLevelSetting.WallLeftRight, 0, 0);
            m_WallLeft.localPosition = new Vector3(-currentLevelSetting.WallLeftRight, 0, 0);
            m_WallTop.localPosition = new Vector3(0, currentLevelSetting.WallTop, 0);

            // Hides every background first, so only the one at this index stays visible.
            HideAllBg();
            m_TestBgs[level]?.gameObject.SetActive(true);
        }

        public void LevelUp()
        {
            level++;
            // Clamps at the last entry, so with 3 entries repeated LevelUp calls stop at index 2.
            level = Mathf.Min(level, m_CameraSettings.m_CameraSettings.Count - 1);
            SetScreenByLevel();
        }

        public void LevelDown()
        {
            level--;
            // Clamps at 0, so LevelDown on the first entry stays there.
            level = Mathf.Max(level, 0);
            SetScreenByLevel();
        }

        public void ShootBall()
        {
        }

        void HideAllBg()
        {
            for (int i = 0; i < m_TestBgs.Length; i++)
            {
                m_TestBgs[i].gameObject.SetActive(false);
            }
        }
    }
}
