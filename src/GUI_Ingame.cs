/*
 * Deactivates or activates every listed HUD object together, through the static instance set in
 * Awake.
 */
using UnityEngine;

public class GUI_Ingame : MonoBehaviour
{
	public static GUI_Ingame Instance;

	public GameObject[] HUDObjects;

	void Awake()
	{
		Instance = this;
	}

	public void HideGUI()
	{
		foreach (GameObject go in HUDObjects)
			go.SetActive(false);
	}

	public void ShowGUI()
	{
		foreach (GameObject go in HUDObjects)
			go.SetActive(true);
	}
}
