/*
 * Thin facade over the CommonView on the same object: it forwards asset and avatar refreshes and
 * exposes sprite lookups by item id. The view is cached in Awake, so calls made before Awake hit a
 * null reference. The lookups index dictionaries directly, so an unknown id throws
 * KeyNotFoundException.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CommonView))]
public class CommonController : MonoBehaviour
{
    private CommonView _commonView;

    private void Awake()
    {
        _commonView = GetComponent<CommonView>();
    }

    public void RefreshPlayerAssets(bool isRefreshGachaText = true)
    {
        _commonView.RefreshPlayerAssets(isRefreshGachaText);
    }

    public void RefreshPlayerAvatarCannon()
    {
        _commonView.RefreshPlayerAvatarCannon();
    }

    public Sprite GetCannonSprite(string id)
    {
        return _commonView.GetSpritesCannon()[id];
    }

    public Sprite GetBallSprite(string id)
    {
        return _commonView.GetSpritesBall()[id];
    }

    public Sprite GetPointSprite(string id)
    {
        return _commonView.GetSpritesPoint()[id];
    }

    public Sprite GetSpriteFromTotal(string id)
    {
        return _commonView.GetSpritesTotal()[id];
    }

}
