/*
 * Writes unlock flags to PlayerPrefs in Awake and, when the weapon shop exists, makes every listed
 * weapon available with 1600 kills, saving once at the end.
 */
using UnityEngine;

public class UnlockEverything : MonoBehaviour
{
	void Awake()
	{
		PlayerPrefs.SetInt("Guard unlocked",1);
		PlayerPrefs.SetInt("Officer unlocked",1);
		PlayerPrefs.SetInt("Swat unlocked",1);
		PlayerPrefs.SetInt("Swat shield unlocked",1);

		// levelCount equals the last scene index plus one, which is the value LevelStats stores
		// after that scene is finished.
		PlayerPrefs.SetInt("Last Unlocked Level", Application.levelCount);
		
		if(WeaponShopSelection.Instance != null)
		{
			foreach(ShopItem item in WeaponShopSelection.Instance.Weapons)
			{
				PlayerManager.Instance.SetWeaponTypeKills(item.WeaponData.Type, 1600);
				PlayerPrefs.SetInt(item.WeaponData.Type.ToString()+"Kills",1600);
				PlayerPrefs.SetInt(item.WeaponData.transform.name+"IsAvailable",1);
				item.WeaponData.IsAvailable = true;
				item.renderer.material = WeaponShopSelection.Instance.AvailableMaterial;
				// The availability coroutine runs on the shop, not on this object.
				WeaponShopSelection.Instance.StartCoroutine(WeaponShopSelection.Instance.SetAvailableWeapons(item.WeaponData.Type));
			}
		}
		
		PlayerPrefs.Save();
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
}
