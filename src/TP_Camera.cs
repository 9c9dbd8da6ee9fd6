using UnityEngine;

public class TP_Camera : MonoBehaviour
{
	public static TP_Camera Instance;

	public Transform TargetLookAt;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		// Turns every frame to face TargetLookAt, which must be assigned.
		transform.LookAt(TargetLookAt);
	}
}
