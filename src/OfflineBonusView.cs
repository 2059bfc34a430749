/*
 * Shows the offline bonus amount, and enables the 2x button only while a rewarded video is ready,
 * rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineBonusView : MonoBehaviour
{
	[SerializeField]private Text _textGetPoints;
	[SerializeField]private Button _buttonGetOfflinePoints2x;

	private void Awake()
	{
	}

	void Update()
	{
		_buttonGetOfflinePoints2x.interactable = IronSourceManager.IsRewardedVideoReady();
	}

	public void RefreshTextGetPoints(CustomInteger customInteger)
	{
		_textGetPoints.text = customInteger.ToUnit(false, false, 1);
	}
}
