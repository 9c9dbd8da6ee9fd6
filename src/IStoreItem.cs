// A product of the in-app store, as WeaponShop_IAPController handles it.
public interface IStoreItem
{
	string GetProductID();
	void UnlockProduct();
	void CancelPurchase();
}
