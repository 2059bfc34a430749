/*
 * Builds the customization screen's cannon and ball grids each time it is enabled and tears them
 * down on disable. For each kind, it instantiates one button per catalog item through a CustomView
 * add method and splits the buttons across pages of nine. It enables only the items the player
 * owns, appends placeholder tiles, then highlights the current selection. Clicking an item stores
 * its id as the current cannon or ball, refreshes the preview and moves the highlight. Hiding the
 * panel saves and refreshes the top screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(CustomView))]
public class CustomController : MonoBehaviour
{
    [SerializeField]
    private ButtonCannonBallItem _prefabItemCannon;
    [SerializeField]
    private ButtonCannonBallItem _prefabItemBall;
    [SerializeField]
    private GameObject _prefabItemCannonComingSoon;
    [SerializeField]
    private GameObject _prefabItemBallComingSoon;

    private CustomView _customView;

    /// <summary>
    /// Matches CustomView.AddItemCannon and AddItemBall with T as ButtonCannonBallItem, so either
    /// one can be passed as the add target.
    /// </summary>
    public delegate ButtonCannonBallItem DelegateAddItem(int pageIndex, ButtonCannonBallItem item);

    private List<ButtonCannonBallItem> _CannonButtonList;
    private List<ButtonCannonBallItem> _BallButtonList;


    /// <summary>
    /// Items per page: an item's index divided by this picks its page, so indices 0-8 land on page
    /// 0 and index 9 starts page 1.
    /// </summary>
    private int _cellCount = 9;
    private int _cannonComingSoonCount = 2;
    private int _ballComingSoonCount = 1;

    private void Awake()
    {
        _customView = GetComponent<CustomView>();
    }

    private void OnEnable()
    {
        // The grids are built before the avatars are applied, because ChangeAvatarCannon and
        // ChangeAvatarBall walk the freshly filled button lists to move the highlight.
        GenerateItemCannons();
        GenerateItemBalls();
        ChangeAvatarCannon(SaveManager.CurrentPlayerCannon);
        ChangeAvatarBall(SaveManager.CurrentPlayerBall);
    }

    private void OnDisable()
    {
        _customView.ClearPageItems();
    }

    private void GenerateItemCannons()
    {
        List<ItemBase> allCannonTypes = ItemFactory.GetTotalCannonTypes();
        _CannonButtonList = new List<ButtonCannonBallItem>();
        int playerCannonCount = GenerateItemsFromList(allCannonTypes, _CannonButtonList, _customView.AddItemCannon, _prefabItemCannon, ChangeAvatarCannon);
        //Coming soon cannon
        for (int i = playerCannonCount, cnt = playerCannonCount + _cannonComingSoonCount; i < cnt; i++)
        {
            // Placeholders continue the numbering after the real items. With 12 cannons and 2
            // placeholders, indices 12 and 13 both go to page 12/9 = 1.
            _customView.AddItemCannon(i / _cellCount, _prefabItemCannonComingSoon);
        }
        SetCannonBorderShowHide();
    }

    private void GenerateItemBalls()
    {
        List<ItemBase> allBallTypes = ItemFactory.GetTotalBallTypes();
        _BallButtonList = new List<ButtonCannonBallItem>();
        int playerBallCount = GenerateItemsFromList(allBallTypes, _BallButtonList, _customView.AddItemBall, _prefabItemBall, ChangeAvatarBall);
        //Coming soon ball
        for (int i = playerBallCount, cnt = playerBallCount + _ballComingSoonCount; i < cnt; i++)
        {
            _customView.AddItemBall(i / _cellCount, _prefabItemBallComingSoon);
        }
        SetBallBorderShowHide();
    }

    private int GenerateItemsFromList(List<ItemBase> list, List<ButtonCannonBallItem> content, DelegateAddItem target, ButtonCannonBallItem prefab, System.Action<string> callback)
    {
        int count = 0;
        for (; count < list.Count; count++)
        {
            ButtonCannonBallItem aItem = target(count / _cellCount, prefab);
            string aItemId = list[count]._ID;
            string descriptionShow = list[count]._Name;
            aItem.SetAvatarInformation(GameMediator.CommonController.GetSpriteFromTotal(aItemId), descriptionShow, aItemId);
            // aItemId is declared inside the loop, so each closure captures its own id rather than
            // the last one.
            aItem.SetButtonOnClickCallback(() => { callback(aItemId); });
            // Items the player does not own still appear, but their button is set inactive.
            aItem.SetButtonIsActive(SaveManager.GetPlayerTotalItemId().Contains(aItemId));
            content.Add(aItem);
        }
        // Returns list.Count, which the callers use as the index of the first placeholder.
        return count;
    }

    public void SetCannonBorderShowHide()
    {
        for(int i = 0; i < _CannonButtonList.Count; i++)
        {
            _CannonButtonList[i].SetBorderShowHide(SaveManager.CurrentPlayerCannon);
        }
    }

    public void SetBallBorderShowHide()
    {
        for (int i = 0; i < _BallButtonList.Count; i++)
        {
            _BallButtonList[i].SetBorderShowHide(SaveManager.CurrentPlayerBall);
        }
    }

    public void ChangeAvatarCannon(string id)
    {
        SaveManager.CurrentPlayerCannon = id;
        _customView.RefreshPreviewAvatarCannon();
        SetCannonBorderShowHide();
    }

    public void ChangeAvatarBall(string id)
    {
        SaveManager.CurrentPlayerBall = id;
        _customView.RefreshPreviewAvatarBall(GameMediator.CommonController.GetSpriteFromTotal(id));
        SetBallBorderShowHide();
    }

    public void ShowCustomPanel()
    {
        gameObject.SetActive(true);
    }

    public void HideCustomPanel()
    {
        SaveManager.Save();
        GameMediator.TopController.RefreshAll();
        gameObject.SetActive(false);
    }

    public void ShowPanelCustomCannons()
    {
        _customView.ShowPanelCustomCannons();
    }

    public void ShowPanelCustomBalls()
    {
        _customView.ShowPanelCustomBalls();
    }

}
