/*
 * Plays a player voice phrase on the object's AudioSource, either at once or after a delay; the
 * delayed form waits in a coroutine, then calls the immediate one.
 */
using UnityEngine;
using System.Collections;

public class Audio_PlayerVoiceController : MonoBehaviour
{
	public static Audio_PlayerVoiceController instance;

	public enum PhraseState { EnemyTargeted, Shop }

	// One clip per phrase, in the order of PhraseState.
	public AudioClip[] Phrases;

	void Awake()
	{
		instance = this;
	}

	public void PlayPhrase(PhraseState phrase)
	{
		// The clip is indexed by enum value, so a missing clip throws IndexOutOfRangeException.
		audio.clip = Phrases[(int)phrase];
		audio.Play();
	}

	public void PlayPhrase(PhraseState phrase, float delay)
	{
		StartCoroutine(PlayDelayed(phrase, delay));
	}

	private IEnumerator PlayDelayed(PhraseState phrase, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayPhrase(phrase);
	}
}
