using UnityEngine;

// The HUD button that opens the weapon shop.
public class WeaponShopButton : MonoBehaviour
{
	public static WeaponShopButton Instance;

	public bool InShop;

	void Awake()
	{
		Instance = this;
	}

	void OnClick()
	{
		InShop = true;
		WeaponShopSelection.Instance.EnterShop();
	}
}
