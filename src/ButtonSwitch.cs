/*
 * Shows an on/off state by swapping the target image between two sprites set in the inspector; the
 * button itself is not touched.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class ButtonSwitch : MonoBehaviour
{
	//状態表示するボタンのイメージ
	[SerializeField] private Image _buttonTargetImage;

	//状態はOFFの画像
	[SerializeField] private Sprite _spriteOff;
	//状態はONの画像
	[SerializeField] private Sprite _spriteOn;

	//スイッチの状態を設定する。
	public void SetButtonSwitch(bool state)
	{
		Sprite spriteSelected = state ? _spriteOn : _spriteOff;
		_buttonTargetImage.sprite = spriteSelected;
	}
}
