using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs a scene as the example does: built by Scenes, driven by the host's typed commands.</summary>
static class Play
{
	// What the engine logged since the scene was loaded.
	static StringWriter log = new StringWriter();

	/// <summary>Fails when a script threw while the test ran: the engine logs the exception and goes on, as Unity does.</summary>
	public static void AssertNoScriptException()
	{
		Match thrown = Regex.Match(log.ToString(), @"^Error: \S+Exception\b.*", RegexOptions.Multiline);
		Assert.False(thrown.Success, thrown.Value);
	}

	/// <summary>Loads scene level on a cleared engine with these saved values; its scripts start at the next frame.</summary>
	public static void Level(int level, params (string key, int value)[] prefs)
	{
		Console.SetOut(log = new StringWriter());
		Engine.Reset();
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
		Host.Launch(level);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text(string label) { return Get<UILabel>(label).text; }
	public static ShopItem Item(string name) { return Get<ShopItem>("Item " + name); }
	public static WeaponData Weapon(string name) { return Item(name).WeaponData; }

	/// <summary>Opens the shop once the level's unlocks have run and goes to the weapon's buy or unlock menu.</summary>
	public static void OpenInShop(string weapon, int swipes)
	{
		Do("frames 40", "click ShopButton", "frames 15");
		for (int i = 0; i < swipes; i++) Do("swipe left", "frames 25");
		Do("tap Item " + weapon, "frames 30");
	}
}

/// <summary>Each test fails when a script threw while it ran.</summary>
public abstract class PlayTest : IDisposable
{
	public void Dispose() { Play.AssertNoScriptException(); }
}
