/*
 * Draws one power-up row with its value, level and cost texts, dimming the row and blocking input
 * when it can't be bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpItemView : MonoBehaviour
{
    [SerializeField] private CanvasGroup _canvasGroupPowerUpItem;
    
    [SerializeField] private Text _textValue;
    [SerializeField] private Text _textLevel;
    [SerializeField] private Text _textCostPoint;

    private void Awake()
    {
    }

    public void Refresh(bool isNotActive, string textValue, int level, CustomInteger cost)
    {
        // e.g. when isNotActive is true the alpha is 0.5 and every control inside the group stops
        // taking clicks.
        _canvasGroupPowerUpItem.interactable = !isNotActive;
        _canvasGroupPowerUpItem.alpha = isNotActive ? 0.5f : 1;
        
        _textValue.text = textValue;
        _textLevel.text = string.Format("Lv.{0}", level);
        _textCostPoint.text = cost.ToUnit(false, false, 1);
    }
}
