/*
 * Power-up timer bar; GameUIManager feeds GameManager's power-up time rate into the image fill
 * each frame while playing, and Image clamps fillAmount to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class GamePowerUpBarUI : IGameUISystem
    {
        public Image m_PowerUpBar;

        #region Public Method

        public void SetPowerUpBarRate(float value)
        {
            m_PowerUpBar.fillAmount = value;
        }

        #endregion Public Method
    }
}
