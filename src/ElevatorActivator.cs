using UnityEngine;

// Slides the elevator doors open when the player comes near.
public class ElevatorActivator : MonoBehaviour
{
	public GameObject Door1;
	public GameObject Door2;

	// Door1 slides by this much, Door2 the opposite way.
	public Vector3 OpenOffset = new Vector3(1.5f, 0, 0);
	public float OpenTime = 1f;

	private Vector3 door1Closed;
	private Vector3 door2Closed;

	void Start()
	{
		door1Closed = Door1.transform.position;
		door2Closed = Door2.transform.position;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other == TP_Controller.Instance.collider)
		{
			iTween.MoveTo(Door1, door1Closed - OpenOffset, OpenTime);
			iTween.MoveTo(Door2, door2Closed + OpenOffset, OpenTime);
		}
	}
}
