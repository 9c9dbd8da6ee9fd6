using UnityEngine;

public class TP_Controller : MonoBehaviour
{
	/// <summary>
	/// The last instance to wake becomes Instance.
	/// </summary>
	public static TP_Controller Instance;

	void Awake()
	{
		Instance = this;
	}
}
