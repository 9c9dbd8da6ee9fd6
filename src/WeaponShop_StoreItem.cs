using UnityEngine;

/// <summary>
/// In-app product of a shop item: starts its purchase, grants it when bought, and shows the menu
/// that started the purchase again when it ends, since that menu closed when it began.
/// </summary>
public abstract class WeaponShop_StoreItem : MonoBehaviour, IStoreItem
{
	public string ProductID;

	protected ShopItem _item;
	private bool _purchasing;

	protected virtual void Awake()
	{
		_item = GetComponent<ShopItem>();
	}

	public void OnBuy()
	{
		_purchasing = true;
		WeaponShop_IAPController.Instance.currentItems.Add(this);
		WeaponShop_IAPController.Instance.ShowPurchaseInProgress();
		GoogleIAB.purchaseProduct(ProductID);
	}

	public string GetProductID()
	{
		return ProductID;
	}

	public void UnlockProduct()
	{
		Grant();
		EndPurchase();
	}

	public void CancelPurchase()
	{
		EndPurchase();
	}

	// A restore grants without a purchase, so no menu comes back then.
	void EndPurchase()
	{
		if (_purchasing)
			ShowMenu();
		_purchasing = false;
	}

	protected abstract void Grant();
	protected abstract void ShowMenu();
}
