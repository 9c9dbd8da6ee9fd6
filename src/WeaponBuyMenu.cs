/*
 * Runs the weapon shop's buy panel for the item WeaponShopSelection has selected. ShopWeapon fills
 * in cash, price and stats and enables the buttons; clicks wired in Start route to buy, replace,
 * back or permanent equip. A purchase uses the player slot whose type matches the item. If a
 * different equipped weapon fills that slot, a replace dialog opens and remembers the displaced
 * weapon in replaceWeapon. Confirming removes that weapon and retries the purchase. Score drops at
 * once while the cash label counts down frame by frame.
 */
using UnityEngine;
using System.Collections;

public class WeaponBuyMenu : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last instance to wake is the one others reach.
	/// </summary>
	public static WeaponBuyMenu Instance;

	bool _menuActive;
	public bool MenuActive {
		get {
			return _menuActive;
		}
	}

	public GameObject shopPanel;
	
	public UIButton buyButton;
	public UIButton permaEquip;
	public UIButton backButton;
	public UILabel buyButtonText;
	
	ShopItem _selectedItem;

	public UISprite ReplaceWeaponIcon;
	public UIButton ReplaceButon;
	public UIButton CancelButon;
	public GameObject ReplaceDialogBox;

	public UISprite[] weaponIcons;

	bool replaceDialogActive;
	public bool ReplaceActive {
		get {
			return replaceDialogActive;
		}
	}
	WeaponData replaceWeapon;

	Color origionalTextColor;
	Color redTextColor;
	Color originalButtonColor;
	Color redButtonColor;
	bool canBuy;

	public string buyWeaponText = "Buy Weapon";

	public UILabel ReplaceText;
	public UILabel CashName;
	public UILabel CashText;
	public UILabel PriceName;
	public UILabel PriceText;

	public WeaponShopStats WeaponStats;

	public AudioClip BuySound;
	public AudioClip DenyBuySound;

	public bool MouseEnabled = false;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		if(audio)
			audio.clip = BuySound;

		origionalTextColor = CashText.material.color;
		redTextColor = Color.red;

		UIEventListener.Get(permaEquip.gameObject).onClick += OnPermaEquip;
		UIEventListener.Get(buyButton.gameObject).onClick += OnBuy;
		UIEventListener.Get(backButton.gameObject).onClick += OnBack;

		UIEventListener.Get(ReplaceButon.gameObject).onClick += OnReplaceOk;
		UIEventListener.Get(CancelButon.gameObject).onClick += OnReplaceCancel;
	}

	public void ShowMenu() {
		// The selection is captured here, and buying, replacing and perma-equipping all act on it,
		// so ShowMenu must run before them.
		_selectedItem = WeaponShopSelection.Instance.SelectedWeapon;

		CashText.text = PlayerManager.Instance.CurrentScore.ToString() + "$";
		SetPriceDisplay();
		
		WeaponStats.AdjustStats(_selectedItem.Damage, _selectedItem.ROF, _selectedItem.Acuracy);
		WeaponStats.EnableStats();

		backButton.isEnabled = true;

		// A weapon already added on start cannot be perma-equipped again.
		if(_selectedItem.WeaponData.AddOnStart)
			permaEquip.isEnabled = false;
		else
			permaEquip.isEnabled = true;


		shopPanel.SetActiveRecursively(true);
		SetBuyTexture();
		HideReplace();

		_menuActive = true;
	}

	public void HideMenu() {
		HideReplace();
		WeaponStats.DisableStats();
		shopPanel.SetActive(false);
		backButton.isEnabled = false;
		permaEquip.isEnabled = false;

		_menuActive = false;
	}

	void SetPriceDisplay() {
		PriceName.text = "Weapon Price";
		PriceText.text = WeaponShopSelection.Instance.SelectedWeapon.WeaponCost.ToString() + "$";
		
	}

	public void BuyWeapon() {

		foreach(Player_WeaponSlot slot in WeaponSelection.Instance.weaponSlots) {

			// Only the first slot matching the type is used, because the loop returns or breaks
			// there.
			if(slot.WeaponType == _selectedItem.WeaponData.Type) {

				// Money is checked before the slot: when short, the cash label flashes red twice
				// and no dialog appears.
				if(PlayerManager.Instance.CurrentScore < _selectedItem.WeaponCost) {
					StartCoroutine(FlashNoMoney(2));
					return;
				} else {
					if(PlayerManager.Instance.EquipedWeaponList.Contains(slot.ChildData)) {
						WeaponData weapon = slot.ChildData;
						// If the slot already holds this same weapon, it falls through to the
						// purchase.
						if(weapon != _selectedItem.WeaponData) {
							ShowReplace(weapon.Icon.spriteName);
							replaceWeapon = weapon;
							return;
						}
					}

					StartCoroutine(SubtractScore(_selectedItem.WeaponCost));
					PlayerManager.Instance.MoneySpentInLevel += _selectedItem.WeaponCost;
					_selectedItem.WeaponData.AddToInventory(slot);
					// Order matters: CurrentRound takes the old RoundsTotal before RoundsTotal is
					// refilled. Example: RoundsTotal 8, RoundsMax 40 gives CurrentRound 8 and
					// RoundsTotal 40.
					_selectedItem.WeaponData.CurrentRound = _selectedItem.WeaponData.RoundsTotal;
					_selectedItem.WeaponData.RoundsTotal = _selectedItem.WeaponData.RoundsMax;
					_selectedItem.WeaponData.SetAmmo();
					_selectedItem.WeaponData.SetIcon();
					SetBuyTexture();

					SaveGame_Helper.SavePlayerState();
					break;
				}
			}

		}
	}

	void ReplaceWeapon(WeaponData oldWeapon) {
		oldWeapon.RemoveFromInventory(true);
		// The retry reopens the dialog only if the removed weapon is still in EquipedWeaponList.
		BuyWeapon();
	}

	void ShowReplace(string replaceIcon) {
			replaceDialogActive = true;
		ReplaceDialogBox.SetActiveRecursively(true);
		backButton.isEnabled = false;

		// Only the icon whose sprite name matches the displaced weapon stays visible.
		foreach(UISprite weapon in weaponIcons) {
			if(weapon.spriteName == replaceIcon)
				weapon.enabled = true;
			else
				weapon.enabled = false;
		}
	}

	void HideReplace() {
		replaceDialogActive = false;
		ReplaceDialogBox.SetActiveRecursively(false);
		backButton.isEnabled = true;
	}

	void SetBuyTexture() {

		SetPriceDisplay();

		if(PlayerManager.Instance.EquipedWeaponList.Contains(_selectedItem.WeaponData)) {
			buyButton.isEnabled = false;
		} else
			buyButton.isEnabled = true;

		// When the cost exceeds the score, the deny sound is assigned as the clip.
		if(PlayerManager.Instance.CurrentScore < _selectedItem.WeaponCost) {
			canBuy = false;
			if(audio)
				audio.clip = DenyBuySound;
		} else {
			canBuy = true;
			if(audio)
				audio.clip = BuySound;
		}

		buyButtonText.text = buyWeaponText;
	}

	IEnumerator SubtractScore(int cost) {
		int amount = 0;
		// The old score is kept so the label counts down from it. Example: cost 100 from 250 shows
		// 250 down to 151 over 100 frames, then the final 150.
		int score = PlayerManager.Instance.CurrentScore;

		PlayerManager.Instance.AddScore(-cost);

		while(amount < cost) {
			CashText.text = (score - amount).ToString() + "$";
			amount++;
			yield return new WaitForEndOfFrame();
		}
		CashText.text = PlayerManager.Instance.CurrentScore.ToString() + "$";
	}

	/// <summary>
	/// Each cycle is 0.1 s red plus 0.1 s normal, so a counter of 2 lasts 0.4 s.
	/// </summary>
	IEnumerator FlashNoMoney(int counter) {
	
		while(counter > 0) {
			CashText.material.color = redTextColor;
			yield return new WaitForSeconds(0.1f);
			CashText.material.color = origionalTextColor;
			yield return new WaitForSeconds(0.1f);
			counter--;
		}
	}

	void OnBuy(GameObject go) {
		BuyWeapon();
	}

	void OnReplaceOk(GameObject go) {
		ReplaceWeapon(replaceWeapon);
		HideReplace();
		replaceDialogActive = false;
	}

	void OnReplaceCancel(GameObject go) {
		HideReplace();
		replaceDialogActive = false;
	}

	void OnBack(GameObject go) {
		// Only raises a flag on WeaponShopSelection; the panel is not hidden here.
		WeaponShopSelection.Instance.BackToClassViewHit = true;
	}

	public void OnPermaEquip(GameObject go) {
		// AddOnStart is cleared on every shop item of the same type, so the selected weapon, set
		// at the end, is the one left with it.
		if(_selectedItem.GetPermaEquipable()) {
			foreach(ShopItem item in WeaponShopSelection.Instance.Weapons) {
				if(item.WeaponData.Type == _selectedItem.WeaponData.Type)
					if(item.WeaponData.AddOnStart)
						item.WeaponData.AddOnStart = false;
			}
		
			foreach(Player_WeaponSlot slot in WeaponSelection.Instance.weaponSlots) {
			
				if(slot.WeaponType == _selectedItem.WeaponData.Type) {
					if(PlayerManager.Instance.EquipedWeaponList.Contains(slot.ChildData)) {
						WeaponData weapon = slot.ChildData;
						if(weapon != _selectedItem.WeaponData) {
							// The displaced weapon is removed with no charge; nothing is deducted
							// in this path.
							weapon.RemoveFromInventory(true);
						}
							
					}
					
					_selectedItem.WeaponData.AddToInventory(slot);
					_selectedItem.WeaponData.CurrentRound = _selectedItem.WeaponData.RoundsTotal;
					_selectedItem.WeaponData.RoundsTotal = _selectedItem.WeaponData.RoundsMax;
					_selectedItem.WeaponData.SetAmmo();
					_selectedItem.WeaponData.SetIcon();
				}
			}

			permaEquip.isEnabled = false;

			_selectedItem.WeaponData.AddOnStart = true;

			_selectedItem.SetPermaEquiped();
		}
		else {
			// If the item is not yet perma-equipable, the work goes to its equipable component's
			// OnBuy and the menu closes.
			_selectedItem.equipable.OnBuy();

			HideMenu();
		}
	}

}
