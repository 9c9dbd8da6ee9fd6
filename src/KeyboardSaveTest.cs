using UnityEngine;

public class KeyboardSaveTest : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Z wipes all progress and writes a fresh default state; X only saves.
		if(Input.GetKeyDown(KeyCode.Z))
		{
			SaveGame_Helper.ClearPlayerState();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			// Saved after the wipe so the cleared state is stored rather than the old one.
			SaveGame_Helper.SavePlayerState();
		}
		
		if(Input.GetKeyDown(KeyCode.X))
		{
			SaveGame_Helper.SavePlayerState();
		}
	}
}
