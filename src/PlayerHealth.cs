/*
 * Keeps the spawn plane hidden until FadeOutSpawnPlane, which callers run as a coroutine, shows it
 * opaque and lowers its alpha each frame, reporting through SpawnPlaneRunning meanwhile.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
	public static PlayerHealth Instance;

	// Unused enemies are parked here.
	public Transform objectPool;
	public Renderer SpawnPlane;

	private bool spawnPlaneRunning;
	public bool SpawnPlaneRunning {
		get { return spawnPlaneRunning; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SpawnPlane.enabled = false;
	}

	public IEnumerator FadeOutSpawnPlane()
	{
		spawnPlaneRunning = true;
		SpawnPlane.enabled = true;
		SpawnPlane.material.color = new Color(SpawnPlane.material.color.r, SpawnPlane.material.color.g, SpawnPlane.material.color.b, 1f);

		while (SpawnPlane.material.color.a > 0)
		{
			// Alpha drops by 0.1 per frame, so a fade from 1 takes about ten frames.
			SpawnPlane.material.color -= new Color(0, 0, 0, .1f);
			yield return null;
		}

		SpawnPlane.enabled = false;
		spawnPlaneRunning = false;
	}
}
