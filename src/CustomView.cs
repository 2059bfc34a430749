/*
 * Holds the customization screen's two collection panels and their page containers, and is driven
 * by CustomController. It adds item tiles to a given page, updates the ball preview images and
 * empties all pages.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomView : MonoBehaviour
{
    [SerializeField]
    private Image _panelCustomCannons;
    [SerializeField]
    private GameObject[] _pagesCustomCannons;
    [SerializeField]
    private Image _panelCustomBalls;
    [SerializeField]
    private GameObject[] _pagesCustomBalls;

    [SerializeField]
    private Color _panelUnactiveColor;

    [SerializeField]
    private Image[] _imageMainAvatarBalls;

    public void ShowPanelCustomCannons()
    {
        SetCollectsPanels(_panelCustomCannons, _panelCustomBalls);
    }

    public void ShowPanelCustomBalls()
    {
        SetCollectsPanels(_panelCustomBalls, _panelCustomCannons);
    }

    private void SetCollectsPanels(Image active, Image unactive)
    {
        active.color = Color.white;
        unactive.color = _panelUnactiveColor;
        // Moving the inactive panel to sibling index 0 makes it draw first, behind the active one,
        // because later UI siblings render on top.
        unactive.transform.SetSiblingIndex(0);
    }

    public T AddItemCannon<T>(int pageIndex, T cannonItem) where T : UnityEngine.Object
    {
        // pageIndex must fall within the page array; an item past the last page throws
        // IndexOutOfRangeException. Passing false positions the copy relative to its page parent.
        return Instantiate(cannonItem, _pagesCustomCannons[pageIndex].transform, false);
    }

    public T AddItemBall<T>(int pageIndex, T ballItem) where T : UnityEngine.Object
    {
        return Instantiate(ballItem, _pagesCustomBalls[pageIndex].transform, false);
    }

    public void RefreshPreviewAvatarCannon()
    {
        GameMediator.CommonController.RefreshPlayerAvatarCannon();
    }

    public void RefreshPreviewAvatarBall(Sprite ball)
    {
        foreach (Image i in _imageMainAvatarBalls)
        {
            i.sprite = ball;
        }
    }

    public void ClearPageItems()
    {
        ClearPageItems(_pagesCustomCannons);
        ClearPageItems(_pagesCustomBalls);
    }

    private void ClearPageItems(GameObject[] pages)
    {
        foreach(GameObject go in pages)
        {
            foreach(Transform tr in go.transform)
            {
                // Destroy is deferred to the end of the frame, so the children stay in the
                // hierarchy while this loop walks them.
                Destroy(tr.gameObject);
            }
        }
    }

}
