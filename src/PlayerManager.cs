/*
 * Holds the player's level-wide state in a singleton plus a static PlayerState: per-class kills
 * and unlocks, level counters, checkpoint and objective, inventory lists and the active weapon
 * slot. Awake sets the instance, resets state to Playing and reads the checkpoint and last
 * unlocked level. Start needs WeaponShopSelection.Instance and WeaponSelection.Instance already
 * set; it loads the saved player state, adds start weapons and picks the saved weapon slot. The
 * score changes only through AddScore and SetScore.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's state for the level: score, kills, unlocks, inventory and progress.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public enum PlayerState { Playing, Pause, Cutscene, Shop }
	public enum WeaponType { Pistol, SMG, AR, Shotgun, Heavy }

	public static PlayerManager Instance;
	/// <summary>
	/// The state is static, so it outlives the scene; Awake puts it back to Playing, and
	/// LevelManager only checks objectives while it stays Playing.
	/// </summary>
	public static PlayerState state;

	public int pistolKills;
	public int smgKills;
	public int arKills;
	public int shotgunKills;
	public int heavyKills;

	public bool pistolClassUnlocked;
	public bool smgClassUnlocked;
	public bool arClassUnlocked;
	public bool shotgunClassUnlocked;
	public bool heavyClassUnlocked;

	public int TotalDeaths;
	public int KillsInLevel;
	public int DeathsInLevel;
	public int MoneyEarnedInLevel;
	public int MoneySpentInLevel;
	public int BarrelsDestroyed;

	public int lastUnlockedLevel;
	public int activeCheckpointID;
	public Objective activeObjective;

	public List<GameObject> SaveableEntityList = new List<GameObject>();
	public List<WeaponData> EquipedWeaponList = new List<WeaponData>();
	public List<WeaponData> AvailableWeaponList = new List<WeaponData>();

	public Player_WeaponSlot ActiveWeaponSlot;

	private int currentScore;
	public int CurrentScore {
		get { return currentScore; }
	}

	public int TotalKills {
		get { return pistolKills + smgKills + arKills + shotgunKills + heavyKills; }
	}

	public WeaponData ActiveWeaponData {
		get { return ActiveWeaponSlot.ChildData; }
	}

	void Awake()
	{
		Instance = this;
		state = PlayerState.Playing;
		SaveGame_Helper.LoadCheckpointID();
		// PlayerPrefs returns the default 1 when the key is missing.
		lastUnlockedLevel = PlayerPrefs.GetInt("Last Unlocked Level", 1);
	}

	void Start()
	{
		SaveGame_Helper.LoadPlayerState();

		// Weapons added at start join the inventory, unless the save already put them there.
		foreach (ShopItem sItem in WeaponShopSelection.Instance.Weapons)
		{
			// The IsInInventory check keeps a weapon the save already restored from being added
			// twice.
			if (sItem.WeaponData.AddOnStart && !sItem.WeaponData.IsInInventory)
				sItem.WeaponData.AddToInventory();
		}

		// A missing key reads as 0, the first slot's ID. The first slot stays if no ID matches,
		// and if several match, the last one wins.
		int selectedID = PlayerPrefs.GetInt("Selected weapon");
		ActiveWeaponSlot = WeaponSelection.Instance.weaponSlots[0];
		foreach (Player_WeaponSlot slot in WeaponSelection.Instance.weaponSlots)
		{
			if (slot.ID == selectedID)
				ActiveWeaponSlot = slot;
		}
	}

	public void AddScore(int amount)
	{
		currentScore += amount;
	}

	public void SetScore(int score)
	{
		currentScore = score;
	}

	public int GetWeaponTypeKills(WeaponType type)
	{
		switch (type)
		{
			case WeaponType.Pistol: return pistolKills;
			case WeaponType.SMG: return smgKills;
			case WeaponType.AR: return arKills;
			case WeaponType.Shotgun: return shotgunKills;
			// The default covers Heavy and any value outside the enum.
			default: return heavyKills;
		}
	}

	public void SetWeaponTypeKills(WeaponType type, int kills)
	{
		switch (type)
		{
			case WeaponType.Pistol: pistolKills = kills; break;
			case WeaponType.SMG: smgKills = kills; break;
			case WeaponType.AR: arKills = kills; break;
			case WeaponType.Shotgun: shotgunKills = kills; break;
			// As in GetWeaponTypeKills, the default writes the heavy counter for Heavy and for any
			// value outside the enum.
			default: heavyKills = kills; break;
		}
	}

	//empties the lists that belong to this level
	public void ClearLists()
	{
		SaveableEntityList.Clear();
		EquipedWeaponList.Clear();
		AvailableWeaponList.Clear();
	}
}
