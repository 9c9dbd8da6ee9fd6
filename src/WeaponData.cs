using UnityEngine;

/// <summary>
/// One weapon: its type, ammo, targeting range and whether the player owns it.
/// </summary>
public class WeaponData : MonoBehaviour
{
	public PlayerManager.WeaponType Type;
	public bool AddOnStart;
	public bool IsAvailable;
	public bool IsInInventory;

	// A RoundsMax of -1 marks a weapon without an ammo limit.
	public int RoundsMax = 30;
	public int RoundsTotal;
	public int CurrentRound;

	public UISprite Icon;

	// Targeting locks on enemies within Distance and inside the AimAngle cone.
	public float Distance = 30f;
	public float AimAngle = 60f;

	//puts the weapon into the slot of its type
	public void AddToInventory()
	{
		foreach (Player_WeaponSlot slot in WeaponSelection.Instance.weaponSlots)
		{
			if (slot.WeaponType == Type)
				AddToInventory(slot);
		}
	}

	public void AddToInventory(Player_WeaponSlot slot)
	{
		slot.ChildData = this;
		if (!PlayerManager.Instance.EquipedWeaponList.Contains(this))
			PlayerManager.Instance.EquipedWeaponList.Add(this);
		IsInInventory = true;
	}

	// The slot keeps pointing at the weapon; callers check EquipedWeaponList to tell it is gone.
	public void RemoveFromInventory(bool removeAmmo)
	{
		PlayerManager.Instance.EquipedWeaponList.Remove(this);
		IsInInventory = false;
		Icon.enabled = false;
		if (removeAmmo)
		{
			CurrentRound = 0;
			if (RoundsMax != -1)
				RoundsTotal = 0;
		}
	}

	public void SetAmmo()
	{
		AmmoDisplay.Instance.AmmoText.text = CurrentRound + " / " + RoundsTotal;
	}

	public void SetIcon()
	{
		Icon.enabled = true;
	}
}
