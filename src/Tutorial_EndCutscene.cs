/*
 * When the player's collider enters this trigger, it plays the tutorial's ending. It clears and
 * saves level state, hides the HUD and parks active enemies at the pool position. It then switches
 * to the cutscene camera and tweens the elevator doors back to where they stood at Start. Finally
 * it fades a plane to opaque and loads a level. Start must run first, since it caches the player
 * collider and door positions. The first completion unlocks the level after the prison level and
 * sets "Tutorial done"; later completions load the main menu.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_EndCutscene : MonoBehaviour {

	public Camera CutsceneCamera;
	public Transform CutsceneFadePlane;
	public ElevatorActivator ElevatorScript;

	public int mainMenuLevelID;
	public int nextLevelLaoderID;
	public int prison1LevelID;

	/// <summary>
	/// Found by the Player tag; OnTriggerEnter compares against it by reference, so only this
	/// collider starts the cutscene.
	/// </summary>
	private Collider player;

	private Vector3 door1Pos;
	private Vector3 door2Pos;
	
	void Start() {
		CutsceneCamera.enabled = false;
		CutsceneFadePlane.renderer.enabled = false;

		player = GameObject.FindWithTag("Player").collider;

		door1Pos = ElevatorScript.Door1.transform.position;
		door2Pos = ElevatorScript.Door2.transform.position;

	}
	
	void OnTriggerEnter(Collider other) {
		// Each entry by the player starts a new run of Cutscene.
		if(other == player)
			StartCoroutine(Cutscene());

	}



	IEnumerator Cutscene() {
		PlayerManager.state = PlayerManager.PlayerState.Cutscene;

		// Reset states
		SaveGame_Helper.ClearLevelStats();
		SaveGame_Helper.ResetLevelState();
		SaveGame_Helper.SavePlayerState();
		PlayerManager.Instance.ClearLists();

		AmmoDisplay.Instance.DisableDisplay();
		GUI_Ingame.Instance.HideGUI();
		Targeting.Instance.TargetEnemy = null;
		Targeting.Instance.TargetEnemyList.Clear();
		foreach(AI_Controller enemy in LevelManager.Instance.ActiveEnemyList) {
			enemy.transform.position = PlayerHealth.Instance.objectPool.position;
			enemy.gameObject.SetActiveRecursively(false);
		}
				

		CutsceneFadePlane.renderer.enabled = false;
		// Subtracting alpha 1 takes an opaque material to alpha 0, so FadeCutscene starts from
		// transparent.
		CutsceneFadePlane.renderer.material.color -= new Color(0,0,0,1);
		CutsceneCamera.enabled = true;
		TP_Camera.Instance.camera.enabled = false;

		// MovePlayer loops with no exit, turning the player every frame until this object's
		// coroutines stop.
		StartCoroutine(MovePlayer());
		yield return null;
		// Timeline: the door tweens start about 1 s in and take 3 s, the fade starts 1.5 s later,
		// and the level loads 1.5 s after that.
		yield return new WaitForSeconds(1.0f);

		// Animate doors
		iTween.MoveTo(ElevatorScript.Door1, door1Pos, 3.0f);
		iTween.MoveTo(ElevatorScript.Door2, door2Pos, 3.0f);

		
		yield return new WaitForSeconds(1.5f);

		// FADE
		StartCoroutine(FadeCutscene());

		yield return new WaitForSeconds(1.5f);

		// Load next level
		if(PlayerPrefs.HasKey("Tutorial done"))
			Application.LoadLevel(mainMenuLevelID);
		else {
			if(PlayerManager.Instance.lastUnlockedLevel <= prison1LevelID) {
				// The prefix ++ also changes the field. Example: prison1LevelID 3 with
				// lastUnlockedLevel 2 stores 4; a value already above 3 is left alone.
				PlayerManager.Instance.lastUnlockedLevel = ++prison1LevelID;
				PlayerPrefs.SetInt("Last Unlocked Level", PlayerManager.Instance.lastUnlockedLevel);
			}
			PlayerPrefs.SetInt("Tutorial done", 1);
			PlayerPrefs.Save();
			Debug.Log("Tutorial done set");
			Application.LoadLevel(nextLevelLaoderID);
		}

		CutsceneCamera.enabled = false;

	}

	IEnumerator FadeCutscene() {
		CutsceneFadePlane.renderer.enabled = true;
		// Alpha rises by 0.03 per frame; from 0 it passes 1 after 34 frames (33 frames give 0.99).
		while(CutsceneFadePlane.renderer.material.color.a < 1) {
			CutsceneFadePlane.renderer.material.color += new Color(0,0,0,0.03f);
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator MovePlayer() {
		while(true) {
			// Play idle animation
			TP_Animator.Instance.MeshTransform.animation.CrossFade("idle");

			// Rotate actor towards camera
			player.transform.rotation = Quaternion.Slerp(player.transform.rotation, Quaternion.LookRotation(new Vector3(CutsceneCamera.transform.position.x, player.transform.position.y, CutsceneCamera.transform.position.z) - player.transform.position), 8.0f * Time.deltaTime);

			yield return null;
		}
	}

}
