/*
 * Runs the gacha panel. A paid or rerolled spin picks a pending item, which the view animates and
 * shows. The item is committed to the save only when the next paid spin starts or the panel
 * closes. The pending item lives in _regTurnGachaItem, and _isChangedItem marks a reroll granted
 * by a rewarded video; SaveTurnGachaResult commits and clears both. Free diamonds also come from a
 * rewarded video, gated by the player's time record.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(GachaView))]
[DisallowMultipleComponent]
public class GachaController : MonoBehaviour
{
    private GachaView _gachaView;
    /// <summary>
    /// The drawn but not yet saved result. It is null when nothing is pending or after a reroll
    /// discarded it.
    /// </summary>
    private ItemBase _regTurnGachaItem;

    /// <summary>
    /// Set after a rewarded reroll. It makes the next ShowPanelGacha spin again without charging
    /// and hides the change button for that result.
    /// </summary>
    private bool _isChangedItem;

    // Use this for initialization
    void Awake()
    {
        RefreshPresentPlayerFreeDiamond();
    }

    public void PlayGachaResultAudio()
    {
        EnvironmentManager.PlayAudio(EnvironmentManager.AudioType.SE, EnvironmentManager.AudioClipItem.COMMON_GET_ITEM);
    }

    public void RefreshPresentPlayerFreeDiamond()
    {
        // Fetched lazily here because Awake calls this method, and this is the only place
        // _gachaView is assigned.
        if(_gachaView == null)
        {
            _gachaView = GetComponent<GachaView>();
        }
        if (SaveManager.GetPlayerTimeRecord().IsPlayerFreeDiamondAvailable())
        {
            _gachaView.RefreshPresentFreeDiamond(true);
        }
        else
        {
            _gachaView.RefreshPresentFreeDiamond(SaveManager.GetPlayerTimeRecord().GetPlayerFreeDiamondRemain());
        }
    }

    public void ShowPanelGacha(bool isAutoTurnGachaByDiamond)
    {
        gameObject.SetActive(false);//animate again when show again.
        gameObject.SetActive(true);
        _gachaView.RefreshDiamondRequire(ConstantVars.GachaDiamondDiamondPrice);
        _gachaView.ShowHidePartGachaResult(false);
        _gachaView.ShowHidePartGachaMain(true);
        _gachaView.ShowHideGachaMainSecondaryObjectParent(true);
        if (isAutoTurnGachaByDiamond)
        {
            TurnGachaByDiamond();
        }
        else
        {
            if (_isChangedItem)
            {
                TurnGacha();    //Re-Gacha when is changed.
            }
        }
    }

    public void GetFreeDiamond()
    {
        IronSourceManager.SetEventOnRewardedVideoGetRewarded(GetFreeDiamondResult);
        IronSourceManager.ShowRewardedVideo();
    }

    private void GetFreeDiamondResult()
    {
        EnvironmentManager.PlayAudio(EnvironmentManager.AudioType.SE, EnvironmentManager.AudioClipItem.COMMON_GET_REWARDED);
        // The diamond counts before and after the award are both handed to the view.
        // RefreshPlayerAssets(false) below leaves the gacha diamond label untouched.
        int currentDiamonds = SaveManager.GetPlayerDiamond();
        SaveManager.GetPlayerTimeRecord().ResetPresentFreeDiamond();
        SaveManager.AttachPlayerDiamond(ConstantVars.FreeDiamondCount);
        SaveManager.Save();
        int gettedDiamonds = SaveManager.GetPlayerDiamond();
        _gachaView.SetAnimtionText(currentDiamonds, gettedDiamonds);
        _gachaView.PlayIconAnimation();
        GameMediator.TopController.StartRefreshTimeCounter();
        GameMediator.CommonController.RefreshPlayerAssets(false);
    }

    public void TurnGachaByDiamond()
    {
        if (_gachaView.GetIsIconAnimationPlaying())
        {
            return;
        }
        // Too few diamonds opens the shop instead of spinning. Otherwise the price is subtracted
        // by attaching a negative amount; for example, 150 diamonds and a price of 100 leave 50.
        if (SaveManager.GetPlayerDiamond() < ConstantVars.GachaDiamondDiamondPrice)
        {
            GameMediator.ShopController.ShowShop();
        }
        else
        {
            SaveManager.AttachPlayerDiamond(-ConstantVars.GachaDiamondDiamondPrice);
            GameMediator.CommonController.RefreshPlayerAssets();
            SaveManager.Save();
            // Commits any result still pending from an earlier spin before TurnGacha overwrites
            // _regTurnGachaItem.
            SaveTurnGachaResult();
            TurnGacha();
        }
    }

    public void ChangeResultGachaItem()
    {
        IronSourceManager.SetEventOnRewardedVideoGetRewarded(ChangeResultGachaItemRewarded);
        IronSourceManager.SetEventOnRewardedVideoClosed(null);
        IronSourceManager.ShowRewardedVideo();
    }

    private void ChangeResultGachaItemRewarded()
    {
        // The pending item is dropped without being saved, so the player gives it up in exchange
        // for the new spin.
        _regTurnGachaItem = null;
        _isChangedItem = true;
        ShowPanelGacha(false);
    }

    public void EquipItem()
    {
        // Points match neither branch, so equipping only changes the current cannon or ball. The
        // item itself is saved by ClosePanelGacha.
        if(_regTurnGachaItem._ItemType == ItemBase.ItemType.Cannon)
        {
            SaveManager.CurrentPlayerCannon = _regTurnGachaItem._ID;
        }
        else if(_regTurnGachaItem._ItemType == ItemBase.ItemType.Ball)
        {
            SaveManager.CurrentPlayerBall = _regTurnGachaItem._ID;
        }
        ClosePanelGacha();
    }

    public void ClosePanelGacha()
    {
        // Closing is refused while the icon animation plays, and the pending result stays in
        // place.
        if (_gachaView.GetIsIconAnimationPlaying())
        {
            return;
        }
        SaveTurnGachaResult();
        GameMediator.TopController.RefreshAll();
        _gachaView.ShowHidePartGachaMain(false);
        _gachaView.ShowHidePartGachaResult(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Turn the gacha, then get result.
    /// </summary>
    private void TurnGacha()
    {
        _gachaView.ShowHideGachaMainSecondaryObjectParent(false);
        List<ItemBase> availableGachas = GetAvalilableGachas();
        Debug.Log(string.Format("Gacha list count:{0}", availableGachas.Count));
        // The draw has two stages. GetAvalilableGachas first picks a category from the weight
        // table and returns that category's pool, then one entry of the pool is chosen here.
        int randomListIndex = RNGCryptoServiceProviderExtensions.Next(availableGachas.Count);
        _regTurnGachaItem = availableGachas[randomListIndex];
        ConfigureGachaResult();
        _gachaView.ShowTurnGachaAnimation();
    }

    private void ConfigureGachaResult()
    {
        // The change button appears only for a first result, not after a reroll.
        _gachaView.ShowHideButtonChangeItem(!_isChangedItem);
        if (_regTurnGachaItem._ItemType == ItemBase.ItemType.Point)
        {
            _gachaView.SetButtonEquipInteractable(false);
            // Points cannot be equipped. The amount shown is the player's gacha point value, which
            // SaveTurnGachaResult later awards.
            _gachaView.RefreshResultPoint(_regTurnGachaItem._ID, SaveManager.GetPlayerGachaPoints().ToUnit(false, false, 1));
        }
        else if (_regTurnGachaItem._ItemType == ItemBase.ItemType.Ball)
        {
            _gachaView.SetButtonEquipInteractable(true);
            _gachaView.RefreshResultCannonBall(_regTurnGachaItem._ID, ItemBase.ItemType.Ball.ToString());
        }
        else
        {
            _gachaView.SetButtonEquipInteractable(true);
            _gachaView.RefreshResultCannonBall(_regTurnGachaItem._ID, _regTurnGachaItem._RareType.ToString());
        }
    }

    public ItemBase TurnGachaGetResult()
    {
        // Draws the same way as TurnGacha but returns the item without storing it, updating the
        // view or saving.
        List<ItemBase> availableGachas = GetAvalilableGachas();
        int randomListIndex = RNGCryptoServiceProviderExtensions.Next(availableGachas.Count);
        return availableGachas[randomListIndex];
    }

    public void ShowTurnGachaResult()
    {
        _gachaView.ShowHidePartGachaResult(true);
    }

    /// <summary>
    /// Gets the avalilable gachas.
    /// </summary>
    /// <returns>The avalilable gachas.</returns>
    private List<ItemBase> GetAvalilableGachas()
    {
        List<ItemBase> result = new List<ItemBase>();
        // The weights are copied into a new dictionary, so the removals below leave
        // GameBaseParament's table unchanged.
        Dictionary<ItemBase.ItemType, int> itemWeight = GameMediator.GameBaseParament.GetItemWeight().ToDictionary(x => x.Key, x => x.Value);

        // Categories the player has fully collected are dropped from the draw. For example,
        // weights of Cannon 30, Ball 30 and Point 40, with every ball owned, leave only Cannon 30
        // and Point 40 to choose from.
        if (GetAvalilableCannonGacha().Count.Equals(0))
        {
            Debug.Log("Remove cannon");
            itemWeight.Remove(ItemBase.ItemType.Cannon);
        }
        if (GetAvalilableBallGacha().Count.Equals(0))
        {
            Debug.Log("Remove ball");
            itemWeight.Remove(ItemBase.ItemType.Ball);
        }

        ItemBase.ItemType[] randomResult = CommonRandomResult.GetRandomResult(itemWeight, 1);
        // Only the single requested result is used. The list then holds every unowned item of the
        // chosen category, or all point types.
        switch (randomResult[0])
        {
            case ItemBase.ItemType.Cannon:
                Debug.Log("Add cannon");
                result.AddRange(GetAvalilableCannonGacha());
                break;
            case ItemBase.ItemType.Ball:
                Debug.Log("Add ball");
                result.AddRange(GetAvalilableBallGacha());
                break;
            case ItemBase.ItemType.Point:
                Debug.Log("Add point");
                result.AddRange(ItemFactory.GetTotalPointTypes());
                break;
            default:
                break;
        }
        return result;
    }

    private List<ItemBase> GetAvalilableCannonGacha()
    {
        List<ItemBase> allCannonTypes = ItemFactory.GetTotalCannonTypes();
        List<ItemBase> playerCannonTypes = SaveManager.GetPlayerTotalCannonTypes();
        // Ownership is matched by _ID, not by reference, so an owned entry excludes every catalog
        // item that shares its id.
        return allCannonTypes.Where(x => !playerCannonTypes.Any(y =>  x._ID == y._ID)).ToList();
    }

    private List<ItemBase> GetAvalilableBallGacha()
    {
        List<ItemBase> allBallTypes = ItemFactory.GetTotalBallTypes();
        List<ItemBase> playerBallTypes = SaveManager.GetPlayerTotalBallTypes();
        return allBallTypes.Where(x => !playerBallTypes.Any(y => x._ID == y._ID)).ToList();
    }

    private void SaveTurnGachaResult()
    {
        // With nothing pending, this only resets the flags, so calling it twice commits a result
        // only once.
        if(_regTurnGachaItem != null)
        {
            if (_regTurnGachaItem._ItemType == ItemBase.ItemType.Cannon)
            {
                SaveManager.SetNewCannon(_regTurnGachaItem);
            }
            else if (_regTurnGachaItem._ItemType == ItemBase.ItemType.Ball)
            {
                SaveManager.SetNewBall(_regTurnGachaItem);
            }
            else if (_regTurnGachaItem._ItemType == ItemBase.ItemType.Point)
            {
                // A point result adds the player's gacha point value as it is at save time, not a
                // value stored with the item.
                SaveManager.AttachPlayerPoint(SaveManager.GetPlayerGachaPoints());
                GameMediator.CommonController.RefreshPlayerAssets();
            }
            SaveManager.Save();
        }
        _isChangedItem = false;
        _regTurnGachaItem = null;
    }

    //Debug
    private void PrintList(List<ItemBase> list)
    {
        string debug = string.Empty;
        foreach (ItemBase i in list)
        {
            // Builds one line per item with its id, rarity and type, then writes them in a single
            // log call.
            debug += i._ID + " " + i._RareType + " " + i._ItemType + "\n";
        }
        Debug.Log(debug);
    }
}
