using UnityEngine;
using System.Collections.Generic;

public class WeaponSelection : MonoBehaviour
{
	public static WeaponSelection Instance;

	/// <summary>
	/// The order matters, because PlayerManager falls back to the first slot.
	/// </summary>
	public List<Player_WeaponSlot> weaponSlots;

	void Awake()
	{
		Instance = this;
	}
}
