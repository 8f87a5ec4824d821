/*
 * Plays one-shot effects through the Source of the instance set in Awake; Enable, loaded from the
 * "@Sound" preference with 1 (on) as the default, silences every play call.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController Instance;
	public static bool Enable = true;

	public AudioSource Source;

	public AudioClip ClickCard;
	public AudioClip CoinFalling;
	public AudioClip DealCard;
	public AudioClip JoinBoard;
	public AudioClip Lose;
	public AudioClip Ready;
	public AudioClip SkipTurn;
	public AudioClip SortCard;
	public AudioClip StartGame;
	public AudioClip Win;

	void Awake ()
	{
		Instance = this;
		Enable = PlayerPrefs.GetInt ("@Sound", 1) != 0;
	}

	public static void play (AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		if (!Enable || clip == null) {
			return;
		}
		// The pitch stays on the shared source for the calls that follow.
		Instance.Source.pitch = pitch;
		Instance.Source.PlayOneShot (clip, volume);
	}
}
