/*
 * Runs the end-of-level results screen: Update counts level time while playing and animates six
 * stat labels in a chain, each starting only once the one before reports done. ShowStats reports
 * leaderboard scores, saves the unlocked level, starts the label counters through CalculateStats
 * and shows the stats camera; touch to continue is enabled two seconds later. Start either clears
 * or loads the saved stats, depending on the checkpoint.
 */
using UnityEngine;
using System.Collections;

public class LevelStats : MonoBehaviour
{
	public static LevelStats Instance;
	public Camera LevelStatsCamera;
	public ChangeLevelTouch TouchScript;
	
	public GameObject[] StatLabelObjects;

	public LevelStats_Kills KillsText;
	public LevelStats_Deaths DeathsText; 
	public LevelStats_MoneyEarned MoneyEarnedText;
	public LevelStats_MoneySpent MoneySpentText;
	public LevelStats_LevelTime LevelTimeText;
	public LevelStats_BonusScore BonusText;
	public UILabel TapContinueText;
	
	public GameObject BestTimeGUI;
	public GameObject BestKDGUI;

	public float BestTime = 180f;
	public int BestTimeModifier = 2;
	
	public float BestKD = 10f;
	public int BestKDModifier = 3;

	private float levelTime = 0f;
	public float LevelTime {
		get { return levelTime; }
		set { levelTime = value; }
	}
	
	void Awake(){
		Instance = this;
	}
	
	void Start()
	{
		HideStats();
		TouchScript.enabled = false;
		LevelStatsCamera.enabled = false;
		// A checkpoint ID of -1 starts the stats from zero; any other value reloads the saved
		// ones.
		if(PlayerManager.Instance.activeCheckpointID == -1){
			SaveGame_Helper.ClearLevelStats();
			levelTime = 0f;
		}else{
			SaveGame_Helper.LoadLevelStats();
		}
	}
	
	void Update()
	{
		if(PlayerManager.state == PlayerManager.PlayerState.Playing){
			levelTime += Time.deltaTime;
		}
		
		// Before Init, each label's timer is 0, so the first frame marks all six done without
		// touching their text; Init clears done again.
		if(!KillsText.done) KillsText.UpdateLabel();	
		if(KillsText.done) DeathsText.UpdateLabel();
		if(DeathsText.done) MoneyEarnedText.UpdateLabel();	
		if(MoneyEarnedText.done) MoneySpentText.UpdateLabel();
		if(MoneySpentText.done) LevelTimeText.UpdateLabel();
		if(LevelTimeText.done) BonusText.UpdateLabel();
	}
	
	public void ShowStats()
	{
		GUI_Ingame.Instance.HideGUI();
		if(LevelManager.Instance.levelID>3)
		{
			int totalDeaths = PlayerManager.Instance.TotalDeaths;
			// Clamping deaths to 1 avoids division by zero; the ratio uses integer division, so 7
			// kills and 2 deaths report 3.
			if(totalDeaths==0) totalDeaths=1;
			
			ReportScore(PlayerManager.Instance.TotalKills,"KillLeaderboard");
			ReportScore(PlayerManager.Instance.TotalKills/totalDeaths,"KDLeaderboard");
			ReportScore((long)LevelTime,"TimeLeaderboard"+LevelManager.Instance.levelID.ToString());
		}

		SaveUnlockedLevel();
	
		// The coroutine runs to its first yield right here, so the labels are set up and the bonus
		// added before the camera turns on.
		StartCoroutine(CalculateStats());
		LevelStatsCamera.enabled = true;

		foreach(GameObject go in StatLabelObjects)
		{
			go.SetActiveRecursively(true);
		}
		
		SaveGame_Helper.SavePlayerState();
		SaveGame_Helper.ReportToSocial();
	}
	
	public void HideStats()
	{
		foreach(GameObject go in StatLabelObjects)
		{
			go.SetActiveRecursively(false);
		}

		KillsText.textLabel.enabled = false;
		DeathsText.textLabel.enabled = false;
		MoneyEarnedText.textLabel.enabled = false;
		MoneySpentText.textLabel.enabled = false;
		LevelTimeText.textLabel.enabled = false;
		BonusText.textLabel.enabled = false;
		TapContinueText.enabled = false;
		
		BestKDGUI.SetActive(false);
		BestTimeGUI.SetActive(false);
		
		TouchScript.enabled = false;
	}
	
	private IEnumerator CalculateStats()
	{
		KillsText.Init(PlayerManager.Instance.KillsInLevel,0.2f);
		DeathsText.Init(PlayerManager.Instance.DeathsInLevel,0.2f);
		MoneyEarnedText.Init(PlayerManager.Instance.MoneyEarnedInLevel,0.3f);
		MoneySpentText.Init(PlayerManager.Instance.MoneySpentInLevel,0.3f);
		LevelTimeText.Init(levelTime,0.5f);
		int bonus = CalculateBonus();
		PlayerManager.Instance.AddScore(bonus);
		BonusText.Init(bonus,0.5f);

		yield return new WaitForSeconds(2f);
		TapContinueText.enabled = true;
		TouchScript.enabled = true;
	}
	
	private int CalculateBonus()
	{
		// Each part starts at 300: finishing within BestTime doubles time, and kills over deaths
		// plus one at or above BestKD triples kills; 20 kills and 1 death in 150 s gives 900 + 600
		// = 1500.
		float kills = 300;
		float time = 300;
		
		if(BestTime >= levelTime)
		{
			time *= BestTimeModifier;
			BestTimeGUI.SetActive(true);
		}
		
		if((float)PlayerManager.Instance.KillsInLevel/(PlayerManager.Instance.DeathsInLevel+1) >= BestKD)
		{
			kills *= BestKDModifier;
			BestKDGUI.SetActive(true);
		}
		
		return (int)(time+kills);
	}
	
	private void SaveUnlockedLevel(){
		int newLevel = Application.loadedLevel;
		// Unlocks the next scene index only when it raises the stored value: at scene 4 with 4
		// stored, 5 is saved; with 6 stored, nothing changes.
		if(PlayerManager.Instance.lastUnlockedLevel <= newLevel){
			PlayerManager.Instance.lastUnlockedLevel = ++newLevel;
			Debug.Log("P.Man last unlocked: "+PlayerManager.Instance.lastUnlockedLevel+", t: "+Time.time);
			PlayerPrefs.SetInt("Last Unlocked Level",PlayerManager.Instance.lastUnlockedLevel);
			PlayerPrefs.Save();
			Debug.Log("Last unlocked level: "+PlayerPrefs.GetInt("Last Unlocked Level")+"; t: "+Time.time);
		}
	}
	
	public void ReportScore(long score,string leaderboardID) 
	{
		Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
		// The result arrives through the callback and is only logged.
		Social.ReportScore(score, leaderboardID, success =>
            {
            	Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        	});
    }
	
	public void ReportAchievement(long percent,string achievementID) 
	{
		Social.ReportProgress(achievementID,percent,(bool result) => 
			{
				if (result)
				{
					Debug.Log("Successfully reported progress");
					// The completion banner shows only after a successful report of 100 percent or
					// more.
					if(percent >= 100)
					{
						ShowAchievmentBanner();
					}
				}
				else
				Debug.Log("Failed to report progress");
			}
		);
		
    }
    
    public void ShowAchievmentBanner() 
	{
		UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
    }

}
