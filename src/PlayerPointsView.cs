/*
 * Shows a credited amount in the unit format, followed by " pts".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPointsView : MonoBehaviour
{
    [SerializeField] private Text _textPoints;
    
    public void RefreshTextPoints(CustomInteger customInteger)
    {
        _textPoints.text = customInteger.ToUnit(false, false, 1) + " pts";
    }
}
