/*
 * Shows the player's points, diamonds and current cannon sprite, and holds the inspector-assigned
 * sprite dictionaries for cannons, balls and points. At Awake these are merged into one
 * id-to-sprite table so any item type can be looked up by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CommonView : MonoBehaviour
{
    [SerializeField]
    private Text _textTopPlayerPoints;
    [SerializeField]
    private Text _textTopPlayerDiamonds;

    [SerializeField]
    private Text _textGachaPlayerDiamonds;

    [SerializeField]
    private Image[] _imagesPlayerAvatarCannon;

    [SerializeField]
    private DictionaryItemSprites _spritesCannon;
    [SerializeField]
    private DictionaryItemSprites _spritesBall;
    [SerializeField]
    private DictionaryItemSprites _spritesPoint;
    private Dictionary<string, Sprite> _spritesTotal;

    private void Awake()
    {
        // Union drops only pairs that are fully identical. An id that appears in two dictionaries
        // with different sprites makes ToDictionary throw ArgumentException.
        _spritesTotal = _spritesCannon.Union(_spritesBall).Union(_spritesPoint).ToDictionary(k => k.Key, v => v.Value);
    }

    public void RefreshPlayerAssets(bool isRefreshGachaText)
    {
        _textTopPlayerPoints.text = SaveManager.GetPlayerPoint().ToUnit(false,false,1);    //Updated to Unit Format
        _textTopPlayerDiamonds.text = SaveManager.GetPlayerDiamond().ToString();
        if (isRefreshGachaText)
        {
            // Skipped when false, as the free-diamond reward does, so the gacha diamond label can
            // be handled separately.
            _textGachaPlayerDiamonds.text = SaveManager.GetPlayerDiamond().ToString();
        }
    }

    public void RefreshPlayerAvatarCannon()
    {
        foreach(Image i in _imagesPlayerAvatarCannon)
        {
            // Reads the merged table, so the current cannon id must exist in one of the three
            // dictionaries.
            i.sprite = _spritesTotal[SaveManager.CurrentPlayerCannon];
        }
    }

    public DictionaryItemSprites GetSpritesCannon()
    {
        return _spritesCannon;
    }

    public DictionaryItemSprites GetSpritesBall()
    {
        return _spritesBall;
    }

    public DictionaryItemSprites GetSpritesPoint()
    {
        return _spritesPoint;
    }

    public Dictionary<string, Sprite> GetSpritesTotal()
    {
        return _spritesTotal;
    }

}
