/*
 * Each test seeds saved integer values through Play.Level, drives the scene with typed host
 * commands, then checks manager singletons, scene objects, PlayerPrefs and the Social score
 * tables. Because PlayTest's Dispose fails any test whose run logged a script exception, every
 * test also demands a clean log. The tests share static engine state, so each test relies on
 * Play.Level clearing it first.
 */
using UnityEngine;
using Xunit;

public class LevelTests : PlayTest
{
	[Fact]
	public void LevelStartLoadsSavedProgress()
	{
		// Some keys join a weapon name with a suffix such as AmmoTotal or IsAvailable, and loading
		// must map each one back onto the SMG 1 WeaponData.
		Play.Level(2, ("Player Score", 1234), ("PistolKills", 15), ("Checkpoint ID", 2), ("SMG 1", 1), ("SMG 1AmmoTotal", 40),
			("SMG 1AmmoCurrent", 12), ("SMG 1IsAvailable", 1), ("BarrelsDestroyed", 7), ("Last Unlocked Level", 4),
			("objective ID", 1), ("level2kills", 5), ("Selected weapon", 1), ("AR 1_perma_equipable", 1));
		// Scripts start only on the next frame, so no loaded value can be read before it.
		Play.Do("frames 1");
		PlayerManager pm = PlayerManager.Instance;
		WeaponData smg = Play.Weapon("SMG 1");
		Assert.Equal((1234, 15, 2, 7, 4, 5), (pm.CurrentScore, pm.pistolKills, pm.activeCheckpointID, pm.BarrelsDestroyed, pm.lastUnlockedLevel, pm.KillsInLevel));
		Assert.Equal((40, 12, true), (smg.RoundsTotal, smg.CurrentRound, smg.IsAvailable));
		// The expected order is SMG 1, Pistol 1, AR 1; SMG 1 and AR 1 have saved flags above,
		// while Pistol 1 has none.
		Assert.Equal(new[] { smg, Play.Weapon("Pistol 1"), Play.Weapon("AR 1") }, pm.EquipedWeaponList);
		Assert.Same(smg, pm.ActiveWeaponData);
		Assert.Equal(1, pm.activeObjective.ID);
	}

	[Fact]
	public void FreshStartClearsTheLevelStats()
	{
		// A checkpoint of -1 marks a fresh start. GetInt returns 0 both for a stored zero and for
		// a deleted key, so the final check covers either way of clearing the saved 5.
		Play.Level(2, ("Checkpoint ID", -1), ("level2kills", 5));
		Play.Do("frames 1");
		Assert.Equal(0, PlayerManager.Instance.KillsInLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("level2kills"));
	}

	[Fact]
	public void PointerTurnsToTheNearestObjectivePointFlattened()
	{
		Play.Level(2);
		// The objective point sits at (4, 5, 10), but the expected direction uses height 0, so the
		// arrow may turn only in the horizontal plane.
		Play.Do("move Player 6 0 0", "move Objective 1.2 4 5 10", "frames 45");
		Transform arrow = Play.Find("ObjectiveArrow").transform;
		Vector3 expected = (new Vector3(4, 0, 10) - arrow.position).normalized;
		Assert.True(Vector3.Distance(expected, arrow.forward) < 0.001f);
	}

	[Fact]
	public void ObjectivesRunInOrderAndTheLastEndsTheLevel()
	{
		Play.Level(2);
		Play.Do("frames 1", "move Player 4 0 10", "frames 1");
		Assert.Same(LevelManager.Instance.Objectives[1], PlayerManager.Instance.activeObjective);
		Assert.Equal("Find the guard room", Play.Text("InfoLabel"));
		// Standing on the last point out of order must not skip ahead, so the ID stays 1.
		Play.Do("move Player 0 0 40", "frames 1");
		Assert.Equal(1, LevelManager.Instance.CurrentObjectiveID);
		// Visiting (0, 0, 25) and then (0, 0, 40) in order ends the level in the cutscene state,
		// with the stats camera on and the saved objective reading 0.
		Play.Do("move Player 0 0 25", "frames 1", "move Player 0 0 40", "frames 1");
		Assert.Equal(PlayerManager.PlayerState.Cutscene, PlayerManager.state);
		Assert.True(LevelStats.Instance.LevelStatsCamera.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("objective ID"));
	}

	[Fact]
	public void TargetingLocksTheNearestVisibleEnemy()
	{
		Play.Level(2);
		// The wall is widened and placed at (1, 0, 6) to block one line of sight; the lock must
		// then fall on Enemy2 and hide the crosshair.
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
		Transform weapon = Play.Find("Weapon").transform;
		// Aiming at the origin first shows that the final aim toward the wall, within 10 degrees,
		// comes from the targeting code.
		weapon.LookAt(Vector3.zero);
		Play.Do("move Enemy1 0 0 45", "move Enemy2 0 0 -45", "frames 5");
		Assert.Null(Targeting.Instance.TargetEnemy);
		Assert.True(Targeting.Instance.Crosshair.enabled);
		Assert.True(Vector3.Angle(Play.Find("Wall").transform.position - weapon.position, weapon.forward) < 10);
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
	public void ExplosionsShakeTheCameraLessTheFartherAndTheLookTargetIsRestored()
	{
		Play.Level(2);
		Play.Do("frames 1");
		Transform look = TP_Camera.Instance.TargetLookAt;
		Vector3 start = look.localPosition;
		// There is no shake at 40 units, and still none at 25 once MinShake is 1.5; at 5 units the
		// look target moves, and it is exactly back after 60 frames.
		Play.Do("explode 0 0 40");
		Assert.Equal(start, look.localPosition);
		CameraShake.Instance.MinShake = 1.5f;
		Play.Do("explode 0 0 25");
		Assert.Equal(start, look.localPosition);
		Play.Do("explode 0 0 5");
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
		Play.Level(4, ("PistolKills", 7), ("level4kills", 12), ("level4deaths", 1), ("Player Score", 100), ("Last Unlocked Level", 4));
		Play.Do("frames 1");
		PlayerManager.Instance.TotalDeaths = 2;
		Play.Do("move Player 4 0 10", "frames 1", "move Player 0 0 25", "frames 100", "move Player 0 0 40", "frames 1");
		Assert.False(Play.Get<UILabel>("TapContinue").enabled);
		Play.Do("touch 10 10");
		Assert.Equal((4, "0", "00:00:05", "0 $"), (Application.loadedLevel, Play.Text("DeathsText"), Play.Text("LevelTimeText"), Play.Text("BonusText")));
		Play.Do("frames 130");
		Assert.Equal(("12", "1", "900 $"), (Play.Text("KillsText"), Play.Text("DeathsText"), Play.Text("BonusText")));
		Assert.True(Play.Get<UILabel>("TapContinue").enabled);
		// The score rises from 100 to 1000, which matches the 900 bonus, and is saved; the unlock
		// goes from 4 to 5, and the kill board receives the saved 7.
		Assert.Equal((1000, 1000, 5), (PlayerManager.Instance.CurrentScore, PlayerPrefs.GetInt("Player Score"), PlayerPrefs.GetInt("Last Unlocked Level")));
		Assert.Equal((3L, 7L, 5L, 5), (Social.Scores["KDLeaderboard"], Social.Scores["KillLeaderboard"], Social.Scores["TimeLeaderboard4"], (int)LevelStats.Instance.LevelTime));
		Play.Do("touch 10 10");
		Assert.Equal(5, Application.loadedLevel);
	}

	[Fact]
	public void ReplayedLevelThreeKeepsTheFurthestUnlockAndLeavesOutItsTimeBoard()
	{
		Play.Level(3, ("Last Unlocked Level", 5), ("level3kills", 10));
		Play.Do("frames 1", "move Player 4 0 10", "frames 1", "move Player 0 0 25", "frames 1", "move Player 0 0 40", "frames 1");
		Assert.True(LevelStats.Instance.LevelStatsCamera.enabled);
		// With level 5 already unlocked, replaying level 3 must keep 5 rather than lower it to 4.
		Assert.Equal((5, 1500), (PlayerPrefs.GetInt("Last Unlocked Level"), PlayerManager.Instance.CurrentScore));
		Assert.False(Social.Scores.ContainsKey("TimeLeaderboard3"));
	}

	[Fact]
	public void DebugKeysSaveAndWipeProgress()
	{
		Play.Level(2, ("Player Score", 500), ("Last Unlocked Level", 4), ("PistolKills", 15), ("SMG 1", 1), ("SMG 1IsAvailable", 1));
		Play.Do("frames 1");
		PlayerManager.Instance.AddScore(20);
		PlayerManager.Instance.BarrelsDestroyed = 3;
		// Key X must write the in-memory score, 500 plus 20, and the barrel count.
		Play.Do("key X");
		Assert.Equal((520, 3), (PlayerPrefs.GetInt("Player Score"), PlayerPrefs.GetInt("BarrelsDestroyed")));
		// Z saves the cleared state over a wiped file; the shop's recheck a second later must not unlock SMG 1 again.
		Play.Do("key Z", "frames 25");
		Assert.Equal((1, 1, 0, 0), (PlayerPrefs.GetInt("Last Unlocked Level"), PlayerPrefs.GetInt("Pistol 1"), PlayerPrefs.GetInt("PistolKills"), PlayerPrefs.GetInt("SMG 1")));
		Assert.False(Play.Weapon("SMG 1").IsAvailable);
	}

	[Fact]
	public void UnlockEverythingOpensEveryLevel()
	{
		Play.Level(0);
		Play.Do("frames 1", "unlockall");
		// unlockall sets the furthest level to the scene count.
		Assert.Equal(Scenes.Count, PlayerPrefs.GetInt("Last Unlocked Level"));
		Assert.Equal(1, PlayerPrefs.GetInt("Swat unlocked"));
	}
}
