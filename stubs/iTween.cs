// Stand-in for the iTween tweening plug-in: MoveTo only, moving at an even pace and ending exactly on the target.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float duration, elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = target.GetComponent<iTween>();
		if (!tween) tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.duration = time;
		tween.elapsed = 0f;
		tween.enabled = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		transform.position = elapsed >= duration ? to : Vector3.Lerp(from, to, elapsed / duration);
		if (elapsed >= duration) enabled = false;
	}
}
