using UnityEngine;

public class TP_Animator : MonoBehaviour
{
	/// <summary>
	/// The last instance to wake becomes Instance.
	/// </summary>
	public static TP_Animator Instance;

	public Transform MeshTransform;

	void Awake()
	{
		Instance = this;
	}
}
