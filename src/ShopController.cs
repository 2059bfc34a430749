/*
 * Shows the shop panel and ties it to purchasing. Each enable initializes IAPManager, and its
 * callback fills in the prices and removes the lock image. Disabling puts the lock back.
 */
using UnityEngine;
using UnityMyIAP;

[RequireComponent(typeof(ShopView))]
public class ShopController : MonoBehaviour
{
	private ShopView _shopView;

	private void Awake()
	{
		_shopView = GetComponent<ShopView>();
	}

	void OnEnable()
	{
		IAPManager.Init(() => 
		{
			_shopView.RefreshShopView();
			RefreshImageLock(false);
		});
	}

	void OnDisable()
	{
		RefreshImageLock(true);
	}

	void RefreshImageLock(bool state)
	{
		_shopView.RefreshImageLock(state);
	}

    public void OnButtonPurchaseDiamond(int index)
    {
		// The button index is cast directly to the consumable product enum, so button order must
		// follow that enum's order.
		IAPManager.PurchaseConsumableProduct((IAPShoppingCart.ConsumableProduct)index);
    }

	public void ShowShop()
	{
		gameObject.SetActive(true);
	}

	public void HideShop()
	{
		gameObject.SetActive(false);
	}
}
