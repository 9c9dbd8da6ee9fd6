/*
 * These tests drive tutorial level 1: help screens that appear at set positions, a shop locked
 * until its tutorial button is clicked, and the ending that saves progress and loads the next
 * level once.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : PlayTest
{
	[Fact]
	public void HelpScreenShowsOncePerSavePausingPlayUntilClosed()
	{
		Play.Level(1);
		Play.Do("frames 1", "move Player -6 0 0", "frames 1");
		Assert.NotNull(Play.Find("HelpScreen1"));
		// A help screen freezes time and the player state until a touch closes it.
		Assert.Equal((0f, PlayerManager.PlayerState.Cutscene), (Time.timeScale, PlayerManager.state));
		Assert.Null(Play.Find("ShopButton"));
		Play.Do("touch 10 10");
		Assert.Null(Play.Find("HelpScreen1"));
		Assert.Equal((1f, PlayerManager.PlayerState.Playing), (Time.timeScale, PlayerManager.state));
		Assert.NotNull(Play.Find("ShopButton"));
		// Coming back to the spot, or relaunching, must not show the screen again; only a fresh
		// start with checkpoint -1 brings it back.
		Play.Do("move Player 0 0 0", "frames 1", "move Player -6 0 0", "frames 1");
		Assert.Null(Play.Find("HelpScreen1"));
		Host.Launch(1);
		Play.Do("frames 1", "move Player -6 0 0", "frames 1");
		Assert.Null(Play.Find("HelpScreen1"));
		Play.Do("move Player -6 0 8", "frames 1");
		Assert.NotNull(Play.Find("HelpScreen2"));
		Play.Do("click HelpScreen2");
		Assert.Null(Play.Find("HelpScreen2"));
		Assert.Equal(1f, Time.timeScale);
		PlayerPrefs.SetInt("Checkpoint ID", -1);
		Host.Launch(1);
		Play.Do("frames 1", "move Player -6 0 0", "frames 1");
		Assert.NotNull(Play.Find("HelpScreen1"));
	}

	[Fact]
	public void TutorialShopKeepsWeaponsAndExitLockedUntilItsButtonIsClicked()
	{
		Play.Level(1);
		// Item taps and the exit are ignored until TutorialShopButton is clicked, which enables
		// the exit and disables itself.
		Play.Do("frames 1", "click ShopButton", "frames 15", "tap Item Pistol 1", "frames 2", "click ExitButton", "frames 30");
		Assert.Null(WeaponShopSelection.Instance.SelectedWeapon);
		Assert.Equal(PlayerManager.PlayerState.Shop, PlayerManager.state);
		Assert.True(Play.Get<UILabel>("InstructionText").enabled);
		Play.Do("click TutorialShopButton", "frames 1");
		Assert.True(WeaponShopSelection.Instance.ExitButton.isEnabled);
		Assert.False(Play.Get<UIButton>("TutorialShopButton").isEnabled);
		Play.Do("tap Item Pistol 1", "frames 1");
		Assert.Equal("Pistol 1", WeaponShopSelection.Instance.SelectedWeapon.Name);
	}

	[Fact]
	public void ElevatorEndsTheTutorialAndLoadsTheNextLevelOnceThenTheMenu()
	{
		Play.Level(1, ("Last Unlocked Level", 2), ("level1kills", 4));
		Play.Do("frames 1", "move Player 8 0 0", "frames 25");
		Transform enemy = Play.Find("Enemy1").transform;
		Transform door = Play.Find("Door1").transform;
		Assert.Equal(new Vector3(6, 0, 4), door.position);
		Play.Do("move Player 8 0 6", "frames 50");
		Assert.True(door.position.x > 6.5f);
		Assert.True(Play.Get<Camera>("CutsceneCamera").enabled && !TP_Camera.Instance.camera.enabled);
		Assert.True(Play.Get<Animation>("PlayerMesh").IsPlaying("idle"));
		// The cutscene moves enemies to y -500 and deactivates them.
		Assert.Equal((new Vector3(0, -500, 0), false), (enemy.position, enemy.gameObject.activeSelf));
		Play.Do("frames 40");
		Assert.Equal(2, Application.loadedLevel);
		// The unlock rises from 2 to 3, the checkpoint resets to -1, and level 1's kills and time
		// are cleared.
		Assert.Equal((1, 3, -1), (PlayerPrefs.GetInt("Tutorial done"), PlayerPrefs.GetInt("Last Unlocked Level"), PlayerPrefs.GetInt("Checkpoint ID")));
		Assert.Equal((0, 0f), (PlayerPrefs.GetInt("level1kills"), PlayerPrefs.GetFloat("level1levelTime")));
		// A second finish loads the menu, level 0, instead of level 2.
		Application.LoadLevel(1);
		Play.Do("frames 2", "move Player 8 0 6", "frames 90");
		Assert.Equal(0, Application.loadedLevel);
	}
}
