/*
 * Debug panel of input fields for cannon base values, block drop speed, GuildLineLength, 2X and 3X
 * block HP rates and gacha weights. It also has a slider and text for the cannon angle limit, plus
 * one save button. Initialize only stores the GameBaseParament the panel works on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityGame.Obrarex
{
    public class DebugGameParamentSetting : MonoBehaviour
    {
        public InputField m_CannonBaseAttackInput;
        public InputField m_CannonBaseSpeedInput;
        public InputField m_CannonBaseCountInput;
        public InputField m_CannonBaseInvertalInput;
        public Slider m_CannonAngleLimitSlider;
        public Text m_CannonAngleLimitText;

        public InputField m_BlockDropSpeedInput;
        public InputField m_GuildLineLengthInput;
        
        public InputField m_Block2XHpRateInput;
        public InputField m_Block3XHpRateInput;
        
        public InputField m_GachaCannonWeightInput;
        public InputField m_GachaBallWeightInput;
        public InputField m_GachaPointWeightInput;

        public Button m_Save;

        private GameBaseParament m_GameBaseParament;
        private int m_EditLevel;

        /// <summary>
        /// Stores the parameter object. No other member assigns it.
        /// </summary>
        public void Initialize(GameBaseParament gameBaseParament)
        {
            m_GameBaseParament = gameBaseParament;
        }
    }
}
