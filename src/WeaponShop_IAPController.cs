/*
 * Initializes Google Play billing with a public key and gathers the perma-equip and unlock weapon
 * controllers into StoreItems. Billing events are handled only while the component is enabled. A
 * successful purchase unlocks and removes the first in-flight item with a matching ID, a failure
 * cancels and removes all in-flight items, and an inventory query unlocks items matching returned
 * purchases. While a purchase or restore is in progress, every UIButton in the scene is disabled
 * and queued for re-enabling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponShop_IAPController : MonoBehaviour
{	
	//android key - base 64 key
	private string androidPubeKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
	private static WeaponShop_IAPController _instance;
	public static WeaponShop_IAPController Instance
	{
		get { return _instance; }
	}
	
	//anchors to disable your GUI
	public GameObject purchaseProgressAnchor;
	public GameObject restoreProgressAnchor;

	public WeaponShop_PermaEquipable[] permaEquipableWeapons;
	public WeaponShop_Unlockable[] unlockableWeapons;

	//private variables
	private List<IStoreItem> _storeItems;
	public List<IStoreItem> StoreItems
	{
		get{ return _storeItems; }
	}
	/// <summary>
	/// Items with a purchase or restore in flight; billing callbacks match them by product ID.
	/// </summary>
	private List<IStoreItem> _currentItems;
	public List<IStoreItem> currentItems
	{
		get{ return _currentItems; }
	}
	/// <summary>
	/// Items removed from currentItems when a restore ends, whichever way it ends.
	/// </summary>
	private Queue<IStoreItem> _completedItems;
	/// <summary>
	/// Buttons disabled by a Show…InProgress call and re-enabled by the matching Hide call.
	/// </summary>
	private Queue<UIButton> _buttons;

	void Awake()
	{
		_instance = this;
		_storeItems = new List<IStoreItem>();
		_currentItems = new List<IStoreItem>();
		_completedItems = new Queue<IStoreItem>();
		_buttons = new Queue<UIButton>();

		// Perma-equip controllers are added first, then the unlockables.
		foreach (WeaponShop_PermaEquipable permaEquipWeaponController in permaEquipableWeapons)
		{
			_storeItems.Add(permaEquipWeaponController as IStoreItem);
		}
		foreach (WeaponShop_Unlockable unlockController in unlockableWeapons)
		{
			_storeItems.Add(unlockController as IStoreItem);
		}
		
		string key = androidPubeKey;
		GoogleIAB.init(key);
	}

	void OnDestroy()
	{
		if(_storeItems != null)
			_storeItems.Clear();
		if(_buttons != null)
			_buttons.Clear();
	}

	void OnEnable()
	{
		// Attached here and detached in OnDisable, so a disabled controller receives no billing
		// events.
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent += RestoreSuccessful;
		GoogleIABManager.queryInventoryFailedEvent += RestoreFailed;
	}


	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= RestoreSuccessful;
		GoogleIABManager.queryInventoryFailedEvent -= RestoreFailed;
	}

	// Use this for initialization
	void Start ()
	{
		HidePurchaseInProgress ();
		HideRestoreInProgress ();
	}

	void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		// Removal waits until after the loop because a list cannot change while it is enumerated.
		// If no ID matches, the progress anchor stays shown.
		IStoreItem controllerToRemove = null;
		foreach (IStoreItem controller in _currentItems)
		{
			if (purchase.productId == controller.GetProductID())
			{
				controllerToRemove = controller;
				Debug.Log("purchased product: " + purchase.productId + "; t: " + Time.time);
				controller.UnlockProduct();
				HidePurchaseInProgress();
				break;
			}
		}
		if (controllerToRemove != null)
		{
			_currentItems.Remove(controllerToRemove);
		}

	}
	
	void PurchaseFailedEvent(string message)
	{
		Debug.LogError(message);
		// Any failure cancels every in-flight item, not only the one that failed.
		foreach (IStoreItem controller in _currentItems)
		{
			controller.CancelPurchase();
		}
		_currentItems.Clear();
		HidePurchaseInProgress();
	}
	
	void RestoreSuccessful(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Unlocks each in-flight item whose ID appears among the returned purchases, without
		// removing it here.
		foreach (var purchase in purchases)
		{
			foreach (var controller in _currentItems)
			{
				if (purchase.productId == controller.GetProductID())
				{
					Debug.Log("purchased product: " + purchase.productId + "; t: " + Time.time);
					controller.UnlockProduct();
				}
			}
		}
		MainMenu_Shop_Restore.Instance.Button.isEnabled = true;
		while (_completedItems.Count > 0)
		{
			_currentItems.Remove(_completedItems.Dequeue());
		}
		HideRestoreInProgress();
	}
	
	void RestoreFailed(string error)
	{
		MainMenu_Shop_Restore.Instance.Button.isEnabled = true;
		Debug.LogError(error);
		while (_completedItems.Count > 0)
		{
			_currentItems.Remove(_completedItems.Dequeue());
		}
		HideRestoreInProgress();
	}

	//anchor control
	public void ShowPurchaseInProgress()
	{
		purchaseProgressAnchor.SetActive(true);
		// Every UIButton found is queued, so the Hide call re-enables all of them, including
		// buttons already disabled before.
		var allButtons = FindObjectsOfType(typeof(UIButton)) as UIButton[];
		foreach (UIButton button in allButtons)
		{
			button.isEnabled = false;
			_buttons.Enqueue(button);
		}
	}
	
	public void HidePurchaseInProgress()
	{
		purchaseProgressAnchor.SetActive(false);
		while (_buttons.Count > 0)
		{
			UIButton button = _buttons.Dequeue();
			button.isEnabled = true;
		}
		_buttons.Clear();
	}
	
	public void ShowRestoreInProgress()
	{
		restoreProgressAnchor.SetActive(true);
		var allButtons = FindObjectsOfType(typeof(UIButton)) as UIButton[];
		foreach (UIButton button in allButtons)
		{
			button.isEnabled = false;
			_buttons.Enqueue(button);
		}
	}
	
	public void HideRestoreInProgress()
	{
		restoreProgressAnchor.SetActive(false);
		while (_buttons.Count > 0)
		{
			UIButton button = _buttons.Dequeue();
			button.isEnabled = true;
		}
		_buttons.Clear();
	}
}
