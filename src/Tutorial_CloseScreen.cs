using UnityEngine;

// A click or touch closes the help screen and resumes play.
public class Tutorial_CloseScreen : MonoBehaviour
{
	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
				OnClick();
		}
	}

	void OnClick()
	{
		gameObject.SetActive(false);
		enabled = false;
		Time.timeScale = 1;
		PlayerManager.state = PlayerManager.PlayerState.Playing;
		GUI_Ingame.Instance.ShowGUI();
	}
}
