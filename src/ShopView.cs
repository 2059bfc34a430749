/*
 * Writes localized store prices into the shop labels, pairing each label with the product at the
 * same index, and toggles the lock overlay.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityMyIAP;

public class ShopView : MonoBehaviour
{
    [SerializeField] private Text[] _textShopItems;
    [SerializeField] private Image _imageLock;

    public void RefreshShopView()
    {
        Product[] totalProducts = IAPManager.GetTotalProducts();
        for (int i = 0; i < _textShopItems.Length; i++)
        {
            // Labels and products pair by position, so the label array must follow
            // GetTotalProducts's order.
            _textShopItems[i].text = totalProducts[i].metadata.localizedPriceString;
        }
    }

    public void RefreshImageLock(bool state)
    {
        _imageLock.gameObject.SetActive(state);
    }
}
