/*
 * Shows or hides the ammo label through a static instance set in Awake.
 */
using UnityEngine;

public class AmmoDisplay : MonoBehaviour
{
	public static AmmoDisplay Instance;

	public UILabel AmmoText;

	void Awake()
	{
		Instance = this;
	}

	public void DisableDisplay()
	{
		AmmoText.enabled = false;
	}

	public void EnableDisplay()
	{
		AmmoText.enabled = true;
	}
}
