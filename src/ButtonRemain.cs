/*
 * Shows the wait until the next reward and toggles the reward button; RefreshTextPresentRemain
 * always locks the button after it updates the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class ButtonRemain : MonoBehaviour
{
	[SerializeField] private Button _buttonPresentPlayerPoints;
	[SerializeField] private Image _imagePresentPlayerPointsMark;
	[SerializeField] private Image _imageOff;

	[SerializeField] private Text _textPresentPlayerPointsRemain;

	public void RefreshTextPresentRemain(TimeSpan timeSpan, string middleExtra)
	{
		// Only the hour, minute and second components are kept, so 1 day 2 h 5 s shows as
		// 02:00:05.
		DateTime dateTime = new DateTime(1990, 1, 1, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		_textPresentPlayerPointsRemain.text = string.Format("NEXT{0}{1:HH:mm:ss}", middleExtra, dateTime);
		RefreshButtonPresent(false);
	}

	public void RefreshButtonPresent(bool state)
	{
		// The button needs both state and a ready rewarded video, while _imageOff follows state
		// alone.
		_buttonPresentPlayerPoints.interactable = state && IronSourceManager.IsRewardedVideoReady();

		if (_imagePresentPlayerPointsMark != null)
			_imagePresentPlayerPointsMark.gameObject.SetActive(_buttonPresentPlayerPoints.interactable);

		_imageOff.gameObject.SetActive(!state);
	}
}
