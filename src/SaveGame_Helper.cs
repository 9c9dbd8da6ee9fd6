/*
 * Saves, loads and wipes player progress in Unity's PlayerPrefs, copying values to and from the
 * live PlayerManager, LevelManager, LevelStats and weapon-shop singletons. SavePlayerState and
 * LoadPlayerState are the matching pair. Save writes per-weapon keys made from each weapon's
 * transform name plus a suffix, and load rebuilds EquipedWeaponList from those keys after emptying
 * it. ResetLevelState clears only checkpoint, pickup and objective progress, while
 * ClearPlayerState also zeroes stats, weapons, shop unlocks and level and class unlocks. Per-level
 * stat keys include the current LevelManager.levelID, so that ID must be set before stats are
 * saved, loaded or cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaveGame_Helper
{

	/// <summary>
	/// Sends the player back to a fresh start of the level: checkpoint -1, every saved pickup key
	/// removed and objective 0. Weapons, score, stats and unlocks are left as they are, and the
	/// writes are flushed at the end.
	/// </summary>
	public static void ResetLevelState()
	{
		PlayerManager.Instance.activeCheckpointID = -1;
		PlayerPrefs.SetInt("Checkpoint ID", PlayerManager.Instance.activeCheckpointID);
		//level pickups
		foreach (GameObject item in PlayerManager.Instance.SaveableEntityList)
		{
			// A pickup key is "object" plus the entity's position in SaveableEntityList, so the
			// third entry uses "object2". The list order must therefore match the order used when
			// the keys were written.
			if (PlayerPrefs.HasKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(item).ToString()))
				PlayerPrefs.DeleteKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(item).ToString());
		}

		//objectives
		PlayerPrefs.SetInt("objective ID", 0);

		PlayerPrefs.Save();
	}

	//resets persistent progress like level stats, pickups, weapons, level and class unlocks. Super hard reset
	public static void ClearPlayerState()
	{
		PlayerManager.Instance.activeCheckpointID = -1;
		GameManager.LastPlayedLevelID = 0;

		// ClearLevelStats below runs while LevelManager.levelID still holds the current level,
		// because levelID is set to 0 only later. With levelID 4 it zeroes "level4kills" and the
		// other level 4 keys, not the level 0 keys.
		PlayerPrefs.SetInt("Checkpoint ID", PlayerManager.Instance.activeCheckpointID);

		//clear stats from the level
		ClearLevelStats();

		//clear all the pickups
		foreach (GameObject item in PlayerManager.Instance.SaveableEntityList)
		{
			if (PlayerPrefs.HasKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(item).ToString()))
				PlayerPrefs.DeleteKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(item).ToString());
		}

		//clear all weapons from inventory
		Queue<WeaponData> itemsToDelete = new Queue<WeaponData>();
		// Only weapons with AddOnStart false are removed; weapons marked to be added on start stay
		// equipped. Removal waits until this loop has finished, so RemoveFromInventory never runs
		// while EquipedWeaponList is being iterated.
		foreach (WeaponData wd in PlayerManager.Instance.EquipedWeaponList)
		{
			//these weapons drop during the level, so remove them from weapons menu
			if (!wd.AddOnStart)
				itemsToDelete.Enqueue(wd);
		}
		while (itemsToDelete.Count > 0)
		{
			WeaponData wd = itemsToDelete.Dequeue();
			wd.RemoveFromInventory(true);
		}
		itemsToDelete.Clear();
		//clear weapon upgrades in shop
		if (WeaponShopSelection.Instance != null)
		{
			//clear all data
			foreach (ShopItem sItem in WeaponShopSelection.Instance.Weapons)
			{
				PlayerManager.Instance.SetWeaponTypeKills(sItem.WeaponData.Type, 0);
				PlayerPrefs.SetInt(sItem.WeaponData.Type.ToString() + "Kills", 0);
				PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "IsAvailable", 0);
				// A weapon whose RoundsMax is -1 stores -1 as its total ammo instead of 0, so that
				// marker value survives the reset.
				if (sItem.WeaponData.RoundsMax != -1)
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "AmmoTotal", 0);
				else
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "AmmoTotal", -1);

				PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "AmmoCurrent", 0);
				sItem.WeaponData.IsAvailable = false;
				sItem.renderer.material = WeaponShopSelection.Instance.UnavailableMaterial;
				// Starts one SetAvailableWeapons coroutine per shop item on the shop's own
				// MonoBehaviour, so that work can go on over later frames after this method
				// returns.
				WeaponShopSelection.Instance.StartCoroutine(WeaponShopSelection.Instance.SetAvailableWeapons(sItem.WeaponData.Type));
			}
		}

		//reset equiped weapons
		PlayerManager.Instance.ActiveWeaponSlot.ID = 0;
		// Deleting and then setting leaves the key holding 0. The same pattern below leaves the
		// last played level at 0 and the last unlocked level at 1.
		PlayerPrefs.DeleteKey("Selected weapon");
		PlayerPrefs.SetInt("Selected weapon", PlayerManager.Instance.ActiveWeaponSlot.ID);
		PlayerPrefs.DeleteKey("Last played level ID");
		GameManager.LastPlayedLevelID = 0;
		LevelManager.Instance.levelID = 0;
		PlayerPrefs.SetInt("Last played level ID", LevelManager.Instance.levelID);

		PlayerPrefs.DeleteKey("Last Unlocked Level");
		PlayerManager.Instance.lastUnlockedLevel = 1;
		PlayerPrefs.SetInt("Last Unlocked Level", PlayerManager.Instance.lastUnlockedLevel);

		//clear any class unlocks
		PlayerPrefs.DeleteKey("Guard unlocked");
		PlayerPrefs.DeleteKey("Officer unlocked");
		PlayerPrefs.DeleteKey("Swat unlocked");
		PlayerPrefs.DeleteKey("Swat shield unlocked");
		PlayerPrefs.DeleteKey("Pistol class unlocked");
		PlayerPrefs.DeleteKey("SMG class unlocked");
		PlayerPrefs.DeleteKey("AR class unlocked");
		PlayerPrefs.DeleteKey("Shotgun class unlocked");
		PlayerPrefs.DeleteKey("Heavy class unlocked");
		PlayerManager.Instance.pistolClassUnlocked = false;
		PlayerManager.Instance.smgClassUnlocked = false;
		PlayerManager.Instance.arClassUnlocked = false;
		PlayerManager.Instance.shotgunClassUnlocked = false;
		PlayerManager.Instance.heavyClassUnlocked = false;

		PlayerPrefs.SetInt("objective ID", 0);
		PlayerPrefs.Save();
		Debug.Log("Player data deleted; t: " + Time.time);
	}

	/// <summary>
	/// Writes a full progress snapshot and flushes once at the end. The order is the current
	/// level's stats, then per-weapon keys for every shop item, then checkpoint, selected weapon,
	/// objective, level, score, unlock and barrel counters. When WeaponShopSelection.Instance is
	/// null, the weapon block is skipped and the weapon keys saved earlier stay as they were.
	/// </summary>
	public static void SavePlayerState()
	{
		SaveLevelStats();
		//save weapons in inventory
		if (WeaponShopSelection.Instance != null)
		{
			foreach (ShopItem sItem in WeaponShopSelection.Instance.Weapons)
			{
				//saves whether the item is acquired
				if (sItem.WeaponData.IsInInventory)
				{
					// The bare transform-name key holds 1 for owned and 0 for not owned. Ammo keys
					// are written only for owned weapons, so an unowned weapon keeps whatever ammo
					// was last saved for it.
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name, 1);
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "AmmoTotal", sItem.WeaponData.RoundsTotal);
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "AmmoCurrent", sItem.WeaponData.CurrentRound);
				}
				else
				{
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name, 0);
				}
				//saves kills per weapon type for adding kills to achievements
				PlayerPrefs.SetInt(sItem.WeaponData.Type.ToString() + "Kills", PlayerManager.Instance.GetWeaponTypeKills(sItem.WeaponData.Type));
				//saves weapon upgrade unlocks
				if (sItem.WeaponData.IsAvailable)
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "IsAvailable", 1);
				else
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "IsAvailable", 0);

				if (sItem.WeaponData.AddOnStart)
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "PermaEquiped", 1);
				else
					PlayerPrefs.SetInt(sItem.WeaponData.transform.name + "PermaEquiped", 0);

			}
		}
		//save progression based data
		PlayerPrefs.SetInt("Checkpoint ID", PlayerManager.Instance.activeCheckpointID);
		PlayerPrefs.SetInt("Selected weapon", PlayerManager.Instance.ActiveWeaponSlot.ID);

		// With no active objective, the stored objective ID is left unchanged rather than reset.
		if (PlayerManager.Instance.activeObjective != null)
			PlayerPrefs.SetInt("objective ID", PlayerManager.Instance.activeObjective.ID);

		PlayerPrefs.SetInt("Last played level ID", LevelManager.Instance.levelID);
		PlayerPrefs.SetInt("Player Score", PlayerManager.Instance.CurrentScore);
		PlayerPrefs.SetInt("Last Unlocked Level", PlayerManager.Instance.lastUnlockedLevel);
		PlayerPrefs.SetInt("BarrelsDestroyed", PlayerManager.Instance.BarrelsDestroyed);
		PlayerPrefs.Save();
		Debug.Log("Player data saved!");
	}

	/// <summary>
	/// Rebuilds runtime state from PlayerPrefs. Emptying EquipedWeaponList first means it ends up
	/// holding only weapons whose saved owned flag is 1, each added once by LoadWeaponState.
	/// </summary>
	public static void LoadPlayerState()
	{
		//clear the loadout items first
		PlayerManager.Instance.EquipedWeaponList.Clear();

		LoadScore();
		LoadWeaponKills();
		LoadCheckpointID();
		foreach (ShopItem sItem in WeaponShopSelection.Instance.Weapons)
		{
			// Perma-equipable items get AddOnStart set before their saved state is applied. This
			// path only ever sets the flag to true.
			if (sItem.GetPermaEquipable())
			{
				sItem.WeaponData.AddOnStart = true;
			}
			LoadWeaponState(sItem.WeaponData);
		}

		if (PlayerPrefs.HasKey("BarrelsDestroyed"))
			PlayerManager.Instance.BarrelsDestroyed = PlayerPrefs.GetInt("BarrelsDestroyed");
		else
			PlayerManager.Instance.BarrelsDestroyed = 0;
		Debug.Log("Player data loaded!");
	}

	/// <summary>
	/// Applies one weapon's saved keys. If there is no key under the weapon's transform name, the
	/// weapon is left exactly as it is, availability included. An owned weapon is added to
	/// EquipedWeaponList unless it is already there, gets its ammo counts (read as 0 when missing)
	/// and is then added to the inventory.
	/// </summary>
	public static void LoadWeaponState(WeaponData data)
	{
		if (PlayerPrefs.HasKey(data.transform.name))
		{
			if (PlayerPrefs.GetInt(data.transform.name) == 1)
			{
				if (!PlayerManager.Instance.EquipedWeaponList.Contains(data))
					PlayerManager.Instance.EquipedWeaponList.Add(data);

				data.RoundsTotal = PlayerPrefs.GetInt(data.transform.name + "AmmoTotal");
				data.CurrentRound = PlayerPrefs.GetInt(data.transform.name + "AmmoCurrent");
				data.IsInInventory = true;
				data.AddToInventory();
			}
			// Availability is read for any weapon that has a saved owned key, owned or not. A
			// missing IsAvailable key reads as 0 and so sets the weapon unavailable.
			if (PlayerPrefs.GetInt(data.transform.name + "IsAvailable") == 1)
				data.IsAvailable = true;
			else
				data.IsAvailable = false;
		}
	}

	public static void LoadWeaponKills()
	{
		// Kill counts are loaded per weapon-selection slot, while SavePlayerState writes them per
		// shop item. The key is the weapon type name plus "Kills", so a type Pistol gives
		// "PistolKills".
		foreach (Player_WeaponSlot slot in WeaponSelection.Instance.weaponSlots)
		{
			// Concatenating the enum gives the same key string as the explicit ToString used
			// below.
			if (!PlayerPrefs.HasKey(slot.WeaponType + "Kills"))
			{
				PlayerManager.Instance.SetWeaponTypeKills(slot.WeaponType, 0);
			}
			else
			{
				PlayerManager.Instance.SetWeaponTypeKills(slot.WeaponType, PlayerPrefs.GetInt(slot.WeaponType.ToString() + "Kills"));
			}
		}
	}

	public static void LoadScore()
	{
		if (PlayerPrefs.HasKey("Player Score"))
			PlayerManager.Instance.SetScore(PlayerPrefs.GetInt("Player Score"));
		else
			PlayerManager.Instance.SetScore(0);
	}

	/// <summary>
	/// A missing key reads as PlayerPrefs' default of 0, not the -1 that the reset methods store.
	/// </summary>
	public static void LoadCheckpointID()
	{
		Debug.Log("active checkpoint ID: " + PlayerPrefs.GetInt("Checkpoint ID"));
		PlayerManager.Instance.activeCheckpointID = PlayerPrefs.GetInt("Checkpoint ID");
	}

	/// <summary>
	/// Each key is "level" + levelID + stat name, so kills in level 3 go to "level3kills". The
	/// level time is stored as a float.
	/// </summary>
	public static void SaveLevelStats()
	{
		//save player stats
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "kills", PlayerManager.Instance.KillsInLevel);
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "deaths", PlayerManager.Instance.DeathsInLevel);
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "moneyEarned", PlayerManager.Instance.MoneyEarnedInLevel);
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "moneySpent", PlayerManager.Instance.MoneySpentInLevel);
		PlayerPrefs.SetFloat("level" + LevelManager.Instance.levelID + "levelTime", LevelStats.Instance.LevelTime);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Missing keys read back as 0 or 0f. Unlike the save and clear methods, this method makes no
	/// PlayerPrefs.Save call, since it only reads.
	/// </summary>
	public static void LoadLevelStats()
	{
		PlayerManager.Instance.KillsInLevel = PlayerPrefs.GetInt("level" + LevelManager.Instance.levelID + "kills");
		PlayerManager.Instance.DeathsInLevel = PlayerPrefs.GetInt("level" + LevelManager.Instance.levelID + "deaths");
		PlayerManager.Instance.MoneyEarnedInLevel = PlayerPrefs.GetInt("level" + LevelManager.Instance.levelID + "moneyEarned");
		PlayerManager.Instance.MoneySpentInLevel = PlayerPrefs.GetInt("level" + LevelManager.Instance.levelID + "moneySpent");
		LevelStats.Instance.LevelTime = PlayerPrefs.GetFloat("level" + LevelManager.Instance.levelID + "levelTime");
	}

	//clears stats for this level save (kills, deaths, money, etc)
	public static void ClearLevelStats()
	{
		// Zeroes the in-memory stats first, then writes those zeros under the current level's keys
		// and flushes, so memory and storage end up holding the same values.
		PlayerManager.Instance.KillsInLevel = 0;
		PlayerManager.Instance.DeathsInLevel = 0;
		PlayerManager.Instance.MoneyEarnedInLevel = 0;
		PlayerManager.Instance.MoneySpentInLevel = 0;
		LevelStats.Instance.LevelTime = 0;

		//save player stats
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "kills", PlayerManager.Instance.KillsInLevel);
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "deaths", PlayerManager.Instance.DeathsInLevel);
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "moneyEarned", PlayerManager.Instance.MoneyEarnedInLevel);
		PlayerPrefs.SetInt("level" + LevelManager.Instance.levelID + "moneySpent", PlayerManager.Instance.MoneySpentInLevel);
		PlayerPrefs.SetFloat("level" + LevelManager.Instance.levelID + "levelTime", LevelStats.Instance.LevelTime);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reports total kills and the kills-per-death score to two leaderboards, then reports progress
	/// on each barrel and kill achievement tier.
	/// </summary>
	public static void ReportToSocial()
	{
		LevelStats.Instance.ReportScore(PlayerManager.Instance.TotalKills, "KillLeaderboard");
		// The KD board gets kills over deaths, with zero deaths counted as one, as in ShowStats.
		int totalDeaths = PlayerManager.Instance.TotalDeaths;
		if (totalDeaths == 0) totalDeaths = 1;
		LevelStats.Instance.ReportScore(PlayerManager.Instance.TotalKills / totalDeaths, "KDLeaderboard");

		// Each value is progress toward the tier's threshold as a percentage, cut down to a whole
		// number by the cast to long. For example, 50 barrels gives 200 for Blow_I and 20 for
		// Blow_II, because the value is not capped at 100.
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.BarrelsDestroyed / 25f) * 100f), "Blow_I");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.BarrelsDestroyed / 250f) * 100f), "Blow_II");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.BarrelsDestroyed / 500f) * 100f), "Blow_III");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.BarrelsDestroyed / 1000f) * 100f), "Blow_IV");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.BarrelsDestroyed / 2500f) * 100f), "Blow_V");

		// Kills follow the same scheme: 500 kills gives 200 for Kills_I, 50 for Kills_II and 20
		// for Kills_III.
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.TotalKills / 250f) * 100f), "Kills_I");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.TotalKills / 1000f) * 100f), "Kills_II");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.TotalKills / 2500f) * 100f), "Kills_III");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.TotalKills / 5000f) * 100f), "Kills_IV");
		LevelStats.Instance.ReportAchievement((long)((PlayerManager.Instance.TotalKills / 7500f) * 100f), "Kills_V");
	}


}
