/*
 * Fades the object's AudioSource volume to 0 or 1 in a coroutine, through a static instance set in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour
{
	public static MusicPlayer Insatance;

	// Volume change per second while fading.
	public float FadeSpeed = 1f;

	void Awake()
	{
		Insatance = this;
	}

	public void FadeOutMusic()
	{
		// Stopping the running fade first keeps a fade in and a fade out from pulling the volume
		// both ways.
		StopAllCoroutines();
		StartCoroutine(Fade(0f));
	}

	public void FadeInMusic()
	{
		StopAllCoroutines();
		StartCoroutine(Fade(1f));
	}

	private IEnumerator Fade(float volume)
	{
		// MoveTowards lands exactly on the target, so the loop ends; at FadeSpeed 1, fading from 1
		// to 0 takes one second of frames.
		while (audio.volume != volume)
		{
			audio.volume = Mathf.MoveTowards(audio.volume, volume, FadeSpeed * Time.deltaTime);
			yield return null;
		}
	}
}
