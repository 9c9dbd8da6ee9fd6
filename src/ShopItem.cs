/*
 * Holds the price, ammo and stat values for one weapon entry in the shop, and links it to the
 * WeaponData component on the Weapon object. It also stores unlock and permanent-equip flags in
 * PlayerPrefs. Awake fetches that component, so Start and every flag setter depend on Weapon
 * carrying it. Start reads the unlock flag keyed by Name and marks the weapon available. The
 * unlock bar shrinks from its starting width as kills rise.
 */
using UnityEngine;
using System.Collections;

public class ShopItem : MonoBehaviour
{
	
	public GameObject Weapon;
	public int WeaponCost = 100;
	public int AmmoCount = 8;
	public int AmmoCost = 10;
	public Transform PreviewPosition;
	public int Damage = 50;
	public int ROF = 50;
	public int Acuracy = 50;

	public Renderer EquipedGUI;
	public Renderer PermaEquipGUI;
	public Transform UnlockProgress;


	public int KillsToUnlock;

	public string Name;
	/// <summary>
	/// Full x scale of the unlock bar, captured in Start; CalculateUnlockProgress measures from it,
	/// so it must not run before Start.
	/// </summary>
	float progressStartLength;

	WeaponData weaponData;
	Color origionalColor;
	Color redColor;

	public WeaponData WeaponData {
		get {
			return weaponData;
		}
		set {
			weaponData = value;
		}
	}
	
	public bool Selected {
		get;
		set;
	}

	WeaponShop_Unlockable _unlockable;
	public WeaponShop_PermaEquipable equipable {
		get {
			return _equipable;
		}
		set {
			_equipable = value;
		}
	}

	WeaponShop_PermaEquipable _equipable;
	public WeaponShop_Unlockable unlockable {
		get {
			return _unlockable;
		}
		set {
			_unlockable = value;
		}
	}

	void Awake()
	{
		weaponData = Weapon.GetComponent<WeaponData>();
	}
	
	void Start ()
	{
		progressStartLength = UnlockProgress.localScale.x;

		if(weaponData != null) {
			if(GetUnlockWeapon())
				weaponData.IsAvailable = true;
		}
		else
			Debug.LogWarning(transform.name + ": no weapon data set; t: " + Time.time);
	}

	public void CalculateUnlockProgress(int kills) {
		// Example: KillsToUnlock 20 and kills 5 give ratio 0.25, leaving the bar at 0.75 of its
		// starting width; kills above KillsToUnlock give a negative x.
		float ratio = (float)kills / KillsToUnlock;
		// The two-argument Vector3 constructor sets z to 0.
		UnlockProgress.localScale = new Vector3(progressStartLength - progressStartLength*ratio, UnlockProgress.localScale.y);
	}

	public void SetUnlockWeapon() {
		weaponData.IsAvailable = true;

		//turn the gun on in the save file
		Debug.Log("SHOP ITENZ: " + Name + "_unlocked TRUEZ***");
		// Two keys are written: one by the weapon object's name and one by this item's Name,
		// which GetUnlockWeapon reads.
		PlayerPrefs.SetInt(weaponData.transform.name + "IsAvailable",1);
		PlayerPrefs.SetInt(Name + "_unlocked", 1);
		PlayerPrefs.Save();
	}

	public bool GetUnlockWeapon() {
		// GetInt returns 0 for a missing key, so an item that was never unlocked reads false.
		if(PlayerPrefs.GetInt(Name + "_unlocked") == 1)
			return true;
		else
			return false;
	}

	public void SetPermaEquipable() {
		weaponData.AddOnStart = true;

		Debug.Log("SHOP ITENZ: " + Name + "_perma_equipable TRUEZ***");
		PlayerPrefs.SetInt(Name + "_perma_equipable", 1);
		PlayerPrefs.Save();
		// Marking an item equipable also records it as equipped, under the key that uses the
		// weapon object's name.
		SetPermaEquiped();
	}

	public void SetPermaEquiped() {
		PlayerPrefs.SetInt(weaponData.transform.name + "PermaEquiped", 1);
		PlayerPrefs.Save();
	}

	public bool GetPermaEquipable() {
		if(PlayerPrefs.GetInt(Name + "_perma_equipable") == 1)
			 return true;
		else
			return false;
	}

	public bool GetPermaEquiped() {
		// Keyed by the weapon object's name rather than Name, so it is separate from the
		// _perma_equipable flag.
		if(PlayerPrefs.GetInt(weaponData.transform.name + "PermaEquiped") == 1)
			return true;
		else
			return false;
	}

	//subtracts a little money every time the ammo is bought
	IEnumerator SubtractScore() {
		int amount = 0;

		PlayerManager.Instance.AddScore(-AmmoCost);

		while(amount < AmmoCost) {
			amount++;
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator FlashNoMoney(int counter) {

		while(counter > 0) {
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForSeconds(0.1f);
			counter--;
		}
	}

}
