/*
 * Presents the gacha screen for a controller that drives it. It toggles the main and result
 * sections, fills in the diamond cost and the drawn item's title, name and sprite, and fires the
 * open animation. The counting icon animation is forwarded to an IconAnimation component. Apart
 * from the item sprite, which it looks up through GameMediator.CommonController, every value shown
 * is passed in by the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GachaView : MonoBehaviour
{
	[SerializeField]private GameObject _objPartGachaMain;
	[SerializeField]private GameObject _objPartGachaResult;

	[SerializeField]private Button _buttonEquip;
	[SerializeField]private Button _buttonChangeItem;
	
	[SerializeField]private ButtonRemain _buttonRemainFreeGacha;
	[SerializeField]private Image _imageGachaAvatar;
	
	[SerializeField]private Text _textItemName;
	[SerializeField]private Text _textItemTitle;
	[SerializeField]private Text _textDiamondRequire;
	[SerializeField]private Text _textDiamondNextRequire;
	
	[SerializeField]private Animator _animatorGahca;
	[SerializeField]private GameObject _objTouchToOpen;
	[SerializeField]private GameObject _objDiamondRequire;
	[SerializeField]private GameObject _objDiamondFreeGet;

	[SerializeField] private IconAnimation _IconAnimation = null;

	void Update()
	{
		// Re-read every frame so the change-item button follows rewarded-video readiness while the
		// screen stays open.
		_buttonChangeItem.interactable = IronSourceManager.IsRewardedVideoReady();
	}

	private void Awake()
	{
	}

	public void ShowHidePartGachaMain(bool state)
	{
		_objPartGachaMain.SetActive(state);
	}
	
	public void ShowHidePartGachaResult(bool state)
	{
		_objPartGachaResult.SetActive(state);
	}
	
	public void SetButtonEquipInteractable(bool state)
	{
		_buttonEquip.interactable = state;
	}

	public void RefreshPresentFreeDiamond(TimeSpan timeSpan)
	{
		// The TimeSpan overload updates the countdown text, while the bool overload below switches
		// the button's ready state instead.
		_buttonRemainFreeGacha.RefreshTextPresentRemain(timeSpan, " ");
	}

	public void RefreshPresentFreeDiamond(bool state)
	{
		_buttonRemainFreeGacha.RefreshButtonPresent(state);
	}

	public void RefreshDiamondRequire(int diamonds)
	{
		string textNumber = diamonds.ToString();
		// The same number goes to both cost labels, e.g. 300 shows as "300" in each.
		_textDiamondRequire.text = textNumber;
		_textDiamondNextRequire.text = textNumber;
	}
	
	public void RefreshResultPoint(string itemId, string textPoint)
	{
		RefreshImageAvatar(itemId);
		_textItemTitle.text = "GET POINT !";
		// The title is fixed, and the caller's text gets a suffix, e.g. "1.2K" shows as "1.2K
		// pts".
		_textItemName.text = string.Format("{0} pts", textPoint);
	}

	public void RefreshResultCannonBall(string itemId, string textRare)
	{
		RefreshImageAvatar(itemId);
		// The rarity is upper-cased, so "rare" gives "GET RARE ITEM !", and the name label shows
		// the raw itemId.
		_textItemTitle.text = string.Format("GET {0} ITEM !", textRare.ToUpper());
		_textItemName.text = itemId;
	}
	
	public void ShowHideGachaMainSecondaryObjectParent(bool state)
	{
		_objTouchToOpen.SetActive(state);
		ShowHideObjDiamondFreeGet(state);
		_objDiamondRequire.SetActive(state);
	}

	private void ShowHideObjDiamondFreeGet(bool state)
	{
		_objDiamondFreeGet.SetActive(state);
	}

	private void RefreshImageAvatar(string itemId)
	{
		Sprite sprite = GameMediator.CommonController.GetSpriteFromTotal(itemId);
		_imageGachaAvatar.sprite = sprite;
		// SetNativeSize resizes the image to the new sprite's pixel size, so a sprite isn't
		// stretched into the previous one's rect.
		_imageGachaAvatar.SetNativeSize();
	}

	public void ShowHideButtonChangeItem(bool state)
	{
		_buttonChangeItem.gameObject.SetActive(state);
	}
	
	public void ShowTurnGachaAnimation()
	{
		// The string must match a trigger parameter in the Animator's controller.
		_animatorGahca.SetTrigger("TriggerOpen");
	}

	public void SetAnimtionText(CustomInteger startNumber , CustomInteger targetNumber)
	{
		_IconAnimation.SetAnimtionText(startNumber, targetNumber);
	}

	public void PlayIconAnimation()
	{
		_IconAnimation.StartAni();
	}

	public void ForceEndAni()
	{
		_IconAnimation.ForceEndAni();
	}

	public bool GetIsIconAnimationPlaying()
	{
		// It turns false once IconAnimation reaches its End state, so callers can wait for the
		// animation or skip it.
		return _IconAnimation.m_Playing;
	}
}
