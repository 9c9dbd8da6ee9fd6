using UnityEngine;
using Xunit;

public class LevelTests : PlayTest
{
	[Fact]
	public void LevelStartLoadsSavedProgress()
	{
		Play.Level(2, ("Player Score", 1234), ("PistolKills", 15), ("Checkpoint ID", 2), ("SMG 1", 1), ("SMG 1AmmoTotal", 40),
			("SMG 1AmmoCurrent", 12), ("SMG 1IsAvailable", 1), ("BarrelsDestroyed", 7), ("Last Unlocked Level", 4),
			("objective ID", 1), ("level2kills", 5), ("Selected weapon", 1));
		Play.Do("frames 1");
		PlayerManager pm = PlayerManager.Instance;
		WeaponData smg = Play.Weapon("SMG 1");
		Assert.Equal((1234, 15, 2, 7, 4, 5), (pm.CurrentScore, pm.pistolKills, pm.activeCheckpointID, pm.BarrelsDestroyed, pm.lastUnlockedLevel, pm.KillsInLevel));
		Assert.Equal((40, 12, true), (smg.RoundsTotal, smg.CurrentRound, smg.IsAvailable));
		Assert.Equal(new[] { smg, Play.Weapon("Pistol 1") }, pm.EquipedWeaponList);
		Assert.Same(smg, pm.ActiveWeaponData);
		Assert.Equal(1, pm.activeObjective.ID);
	}

	[Fact]
	public void FreshStartClearsTheLevelStats()
	{
		Play.Level(2, ("Checkpoint ID", -1), ("level2kills", 5));
		Play.Do("frames 1");
		Assert.Equal(0, PlayerManager.Instance.KillsInLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("level2kills"));
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheFurthestUnlock()
	{
		Play.Level(2, ("Last Unlocked Level", 5));
		Play.Do("frames 1", "move Player 4 0 10", "frames 1", "move Player 0 0 25", "frames 1", "move Player 0 0 40", "frames 1");
		Assert.Equal(5, PlayerPrefs.GetInt("Last Unlocked Level"));
	}

	[Fact]
	public void PointerTurnsToTheNearestObjectivePointFlattened()
	{
		Play.Level(2);
		Play.Do("move Player 6 0 0", "move Objective 1.2 4 5 10", "frames 45");
		Transform arrow = Play.Find("ObjectiveArrow").transform;
		Vector3 expected = (new Vector3(4, 0, 10) - arrow.position).normalized;
		Assert.True(Vector3.Distance(expected, arrow.forward) < 0.001f);
	}

	[Fact]
	public void ObjectivesRunInOrderAndTheLastEndsTheLevel()
	{
		Play.Level(2, ("objective ID", 7));
		Play.Do("frames 1");
		Assert.Equal(0, LevelManager.Instance.CurrentObjectiveID);
		Play.Do("move Player 4 0 10", "frames 1");
		Assert.Same(LevelManager.Instance.Objectives[1], PlayerManager.Instance.activeObjective);
		Assert.Equal("Find the guard room", Play.Text("InfoLabel"));
		Play.Do("move Player 0 0 40", "frames 1");
		Assert.Equal(1, LevelManager.Instance.CurrentObjectiveID);
		Play.Do("move Player 0 0 25", "frames 1", "move Player 0 0 40", "frames 1");
		Assert.Equal(PlayerManager.PlayerState.Cutscene, PlayerManager.state);
		Assert.True(LevelStats.Instance.LevelStatsCamera.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("objective ID"));
	}

	[Fact]
	public void TargetingLocksTheNearestVisibleEnemy()
	{
		Play.Level(2);
		Play.Find("Wall").collider.radius = 1;
		Play.Do("move Wall 1 0 6", "frames 5");
		Assert.Equal("Enemy2", Targeting.Instance.TargetEnemy.name);
		Assert.Equal("enemy targeted", Audio_PlayerVoiceController.instance.audio.clip.name);
		Assert.False(Targeting.Instance.Crosshair.enabled);
		Play.Do("click ShopButton", "frames 1");
		Assert.Empty(Targeting.Instance.TargetEnemyList);
	}

	[Fact]
	public void WithNoEnemyInRangeTheWeaponAimsAlongTheCameraRay()
	{
		Play.Level(2);
		Play.Do("move Enemy1 0 0 45", "move Enemy2 0 0 -45", "frames 5");
		Assert.Null(Targeting.Instance.TargetEnemy);
		Assert.True(Targeting.Instance.Crosshair.enabled);
		Vector3 toWall = Play.Find("Wall").transform.position - Play.Find("Weapon").transform.position;
		Assert.True(Vector3.Angle(toWall, Play.Find("Weapon").transform.forward) < 10);
	}

	[Fact]
	public void LaserRunsFromTheWeaponToItsEndPointEveryFrame()
	{
		Play.Level(2);
		Play.Do("frames 1", "move Player 3 0 7", "frames 1");
		LineRenderer line = Play.Get<LineRenderer>("Weapon");
		Assert.Equal(Play.Find("Weapon").transform.position, line.GetPosition(0));
		Assert.Equal(Play.Find("LaserEnd").transform.position, line.GetPosition(1));
	}

	[Fact]
	public void ExplosionsShakeTheCameraUnlessFarAndTheLookTargetIsRestored()
	{
		Play.Level(2);
		Play.Do("frames 1");
		Transform look = TP_Camera.Instance.TargetLookAt;
		Vector3 start = look.localPosition;
		Play.Do("explode 0 0 40");
		Assert.Equal(start, look.localPosition);
		Play.Do("explode 0 0 5");
		Assert.NotEqual(start, look.localPosition);
		Play.Do("frames 60");
		Assert.Equal(start, look.localPosition);
		CameraShake.Instance.SimpleShake(1f);
		Assert.NotEqual(start, look.localPosition);
		Play.Do("frames 60");
		Assert.Equal(start, look.localPosition);
	}

	[Fact]
	public void OutlinesScaleWithTheScreenAndAreRestoredOnUnload()
	{
		Play.Level(2);
		float width = Scenes.Outlines[1].GetFloat("_Outline");
		Play.Do("frames 1");
		Assert.Equal(width * 2, Scenes.Outlines[1].GetFloat("_Outline"));
		Application.LoadLevel(0);
		Play.Do("frames 1");
		Assert.Equal(width, Scenes.Outlines[1].GetFloat("_Outline"));
	}

	[Fact]
	public void ResultsScreenCountsRewardsReportsAndGoesOn()
	{
		Play.Level(4, ("PistolKills", 7), ("level4kills", 12), ("Player Score", 100));
		Play.Do("frames 1");
		PlayerManager.Instance.TotalDeaths = 2;
		Play.Do("move Player 4 0 10", "frames 1", "move Player 0 0 25", "frames 1", "move Player 0 0 40", "frames 1");
		Assert.False(Play.Get<UILabel>("TapContinue").enabled);
		Play.Do("touch 10 10");
		Assert.Equal(4, Application.loadedLevel);
		Play.Do("frames 130");
		Assert.Equal(("12", "1500 $"), (Play.Text("KillsText"), Play.Text("BonusText")));
		Assert.True(Play.Get<UILabel>("TapContinue").enabled);
		Assert.Equal(1600, PlayerManager.Instance.CurrentScore);
		Assert.Equal(5, PlayerPrefs.GetInt("Last Unlocked Level"));
		Assert.Equal(1600, PlayerPrefs.GetInt("Player Score"));
		Assert.Equal(3, Social.Scores["KDLeaderboard"]);
		Assert.Equal(7, Social.Scores["KillLeaderboard"]);
		Assert.True(Social.Scores.ContainsKey("TimeLeaderboard4"));
		Play.Do("touch 10 10");
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void LeaderboardsOfTheLevelAreLeftOutUpToLevelThree()
	{
		Play.Level(3);
		Play.Do("frames 1", "move Player 4 0 10", "frames 1", "move Player 0 0 25", "frames 1", "move Player 0 0 40", "frames 1");
		Assert.False(Social.Scores.ContainsKey("TimeLeaderboard3"));
	}

	[Fact]
	public void DebugKeysSaveAndWipeProgress()
	{
		Play.Level(2, ("Player Score", 500), ("Last Unlocked Level", 4), ("SMG class unlocked", 1));
		Play.Do("frames 1");
		PlayerManager.Instance.AddScore(20);
		Play.Do("key X");
		Assert.Equal(520, PlayerPrefs.GetInt("Player Score"));
		Play.Do("key Z");
		Assert.Equal(1, PlayerPrefs.GetInt("Last Unlocked Level"));
		Assert.False(PlayerPrefs.HasKey("SMG class unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("Pistol 1"));
		Assert.Equal(0, PlayerPrefs.GetInt("PistolKills"));
	}

	[Fact]
	public void BarrelsSurviveTheFirstSaveAndARestart()
	{
		Play.Level(2);
		Play.Do("frames 1");
		PlayerManager.Instance.BarrelsDestroyed = 3;
		Play.Do("key X");
		Host.Launch(2);
		Play.Do("frames 1");
		Assert.Equal(3, PlayerManager.Instance.BarrelsDestroyed);
	}

	[Fact]
	public void UnlockEverythingOpensEveryLevel()
	{
		Play.Level(0);
		Play.Do("frames 1", "unlockall");
		Assert.Equal(Scenes.Count, PlayerPrefs.GetInt("Last Unlocked Level"));
		Assert.Equal(1, PlayerPrefs.GetInt("Swat unlocked"));
	}
}
