using UnityEngine;

// On the results screen, a touch goes on to the next level.
public class ChangeLevelTouch : MonoBehaviour
{
	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
				Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
