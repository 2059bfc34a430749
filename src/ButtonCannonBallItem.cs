/*
 * Drives one item button: the caller assigns its sprite, label and ID, adds click handlers, and
 * later asks it to highlight, rescale or lock itself. SetBorderShowHide compares against the ID
 * stored by SetAvatarInformation, so that call must come first or no border shows.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonCannonBallItem : MonoBehaviour
{
    [SerializeField]
    private Button _buttonItem;

    [SerializeField]
    private Image _imageAvatar;

    [SerializeField]
    private GameObject _imageBorder;

    [SerializeField]
    private Text _textAvatar;

    [SerializeField]
    private GameObject _objMask;

    private string _itemID;

    public void SetButtonOnClickCallback(UnityAction callback)
    {
        // AddListener appends, so calling this twice makes one click run both callbacks.
        _buttonItem.onClick.AddListener(callback);
    }

    public void SetAvatarInformation(Sprite sprite, string text, string itemID)
    {
        _imageAvatar.sprite = sprite;
        _textAvatar.text = text;
        _itemID = itemID;
    }

    public void SetAvatarNativeSize() => _imageAvatar.SetNativeSize();

    public void SetBorderShowHide(string itemID) => _imageBorder.SetActive(_itemID == itemID);

    public void SetScale(Vector3 scale) => gameObject.transform.localScale = scale;

    public void SetButtonIsActive(bool isActvie)
    {
        _buttonItem.interactable = isActvie;
        _objMask.SetActive(!isActvie);
    }
}
