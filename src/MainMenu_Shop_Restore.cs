/*
 * In Start it hooks the button's click. A click disables the button, shows restore progress,
 * records every store item as current and queries GoogleIAB's inventory with all their product
 * IDs.
 */
using UnityEngine;
using System.Collections.Generic;

// Main menu button that restores the purchases the store has on record.
public class MainMenu_Shop_Restore : MonoBehaviour
{
	public static MainMenu_Shop_Restore Instance;

	public UIButton Button;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UIEventListener.Get(Button.gameObject).onClick += OnRestore;
	}

	void OnRestore(GameObject go)
	{
		Button.isEnabled = false;
		WeaponShop_IAPController.Instance.ShowRestoreInProgress();

		List<string> productIDs = new List<string>();
		foreach (IStoreItem item in WeaponShop_IAPController.Instance.StoreItems)
		{
			WeaponShop_IAPController.Instance.currentItems.Add(item);
			productIDs.Add(item.GetProductID());
		}
		GoogleIAB.queryInventory(productIDs.ToArray());
	}
}
