/// <summary>
/// In-app product that unlocks its shop item's weapon.
/// </summary>
public class WeaponShop_Unlockable : WeaponShop_StoreItem
{
	protected override void Awake()
	{
		base.Awake();
		_item.unlockable = this;
	}

	protected override void Grant()
	{
		_item.SetUnlockWeapon();
	}

	protected override void ShowMenu()
	{
		WeaponShop_UnlockMenu.Instance.ShowGUI();
	}
}
