using UnityEngine;

// Holds the player's one weapon of a type.
public class Player_WeaponSlot : MonoBehaviour
{
	public PlayerManager.WeaponType WeaponType;
	public WeaponData ChildData;
	public int ID;
}
