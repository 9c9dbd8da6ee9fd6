/*
 * Shows a help screen the first time the player's controller collider enters this trigger, and can
 * pause the game while it does. It remembers this in a PlayerPrefs key built from the object's
 * index in PlayerManager's saveable list. With no active checkpoint (-1), Awake deletes that key,
 * so a fresh run shows the screen again. Start reads a stored 0 as already triggered.
 */
using UnityEngine;

public class Tutorial_HelpScreenTrigger : MonoBehaviour {

	public GameObject HelpScreen;

	public bool Triggered {
		get {
			return _triggered;
		}
		set {
			_triggered = value;
		}
	}

	public bool PauseOnEnter = true;

	Tutorial_CloseScreen _closeScreen;
	bool _triggered;

	void Awake() {
		_closeScreen = HelpScreen.GetComponent<Tutorial_CloseScreen>();

		// Add gameobject to saveable list
		PlayerManager.Instance.SaveableEntityList.Add(gameObject);

		if(PlayerManager.Instance.activeCheckpointID == -1) {
			// The key depends on registration order in Awake, so the flag only matches if the
			// object gets the same index on each load.
			if(PlayerPrefs.HasKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(gameObject).ToString())) {
				PlayerPrefs.DeleteKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(gameObject).ToString());
				PlayerPrefs.Save();
			}
		}
	}

	// Use this for initialization
	void Start () {

		if(PlayerPrefs.HasKey("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(gameObject).ToString())) {
			if(PlayerPrefs.GetInt("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(gameObject).ToString()) == 0) {
				_triggered = true;
			}
		}

		HelpScreen.SetActive(false);
		_closeScreen.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// While paused, the screen is hidden every frame.
		if(PlayerManager.state == PlayerManager.PlayerState.Pause)
			HelpScreen.SetActive(false);
	}

	void OnTriggerEnter(Collider other) {
		if(!_triggered && other == TP_Controller.Instance.collider) {
			HelpScreen.SetActive(true);
			_closeScreen.enabled = true;
			_triggered = true;
			PlayerPrefs.SetInt("object" + PlayerManager.Instance.SaveableEntityList.IndexOf(gameObject).ToString(), 0);
			PlayerPrefs.Save();
			if(PauseOnEnter) {
				PlayerManager.state = PlayerManager.PlayerState.Cutscene;
				// A time scale of 0 freezes scaled time while the screen is up.
				Time.timeScale = 0;
				GUI_Ingame.Instance.HideGUI();
			}
		}
	}
}
