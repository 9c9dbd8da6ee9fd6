using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the level's objectives in order; reaching a point of the last one ends the level.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;

	public int levelID;
	public List<Objective> Objectives;
	public int CurrentObjectiveID;
	public List<AI_Controller> ActiveEnemyList = new List<AI_Controller>();

	// How near the player must come to an objective point to reach it.
	public float ReachDistance = 2f;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		CurrentObjectiveID = PlayerPrefs.GetInt("objective ID");
		if (CurrentObjectiveID < 0 || CurrentObjectiveID >= Objectives.Count)
			CurrentObjectiveID = 0;
		PlayerManager.Instance.activeObjective = Objectives[CurrentObjectiveID];
	}

	void Update()
	{
		if (PlayerManager.state != PlayerManager.PlayerState.Playing)
			return;

		foreach (Transform point in PlayerManager.Instance.activeObjective.ObjectiveTransform)
		{
			if (Vector3.Distance(TP_Controller.Instance.transform.position, point.position) < ReachDistance)
			{
				NextObjective();
				return;
			}
		}
	}

	void NextObjective()
	{
		if (CurrentObjectiveID < Objectives.Count - 1)
		{
			CurrentObjectiveID++;
			PlayerManager.Instance.activeObjective = Objectives[CurrentObjectiveID];
			InfoText.Instance.ShowNotification(PlayerManager.Instance.activeObjective.ObjectiveText);
			return;
		}

		// Level done: after the results save, the next start is a fresh one from the first objective.
		PlayerManager.state = PlayerManager.PlayerState.Cutscene;
		LevelStats.Instance.ShowStats();
		SaveGame_Helper.ResetLevelState();
	}
}
