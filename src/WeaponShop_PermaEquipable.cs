/// <summary>
/// In-app product that makes its shop item's weapon perma-equipable.
/// </summary>
public class WeaponShop_PermaEquipable : WeaponShop_StoreItem
{
	protected override void Awake()
	{
		base.Awake();
		_item.equipable = this;
	}

	protected override void Grant()
	{
		_item.SetPermaEquipable();
	}

	protected override void ShowMenu()
	{
		WeaponBuyMenu.Instance.ShowMenu();
	}
}
