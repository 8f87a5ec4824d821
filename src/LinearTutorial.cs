/*
 * Plays a game's tutorial when it is allowed. StartTutorial checks Tutorial.CanPlayTutorial,
 * counts the play and runs a coroutine that fades each step of Tutorials in, holds it five seconds
 * and fades it out. Cancel instead writes 1 for this game under the player's id in the saved
 * "@TutCount" JSON and hides the steps. The running flag and routine are the shared state that
 * stop clears.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

// A mini game's first-open tutorial: once per user and game, its steps shown one after another.
public class LinearTutorial : MonoBehaviour
{
	public GameCode Game;

	public GameObject[] Tutorials;

	public GameObject CancelTut;

	bool running;
	Coroutine routine;

	void OnDisable ()
	{
		stop ();
	}

	public void Cancel ()
	{
		JSONNode tutCount = JSON.Parse (PlayerPrefs.GetString ("@TutCount", "{}"));
		JSONClass count = tutCount [Mine.Id.ToString ()].AsObject;
		count [Game.ToString ()] = new JSONData (1);
		tutCount [Mine.Id.ToString ()] = count;
		PlayerPrefs.SetString ("@TutCount", tutCount.ToString ());
		stop ();
		hideSteps ();
		CancelTut.SetActive (false);
	}

	public void StartTutorial ()
	{
		// A second call while a run is on only hides the steps and keeps the cancel button shown.
		if (running || !Tutorial.CanPlayTutorial (Game)) {
			hideSteps ();
			CancelTut.SetActive (running);
			return;
		}
		CancelTut.SetActive (true);
		Tutorial.IncTutorialCount (Game);
		running = true;
		routine = StartCoroutine (RunningTutorial ());
	}

	IEnumerator RunningTutorial ()
	{
		yield return new WaitForSeconds (2f);
		hideSteps ();
		yield return 0;
		for (int i = 0; i < Tutorials.Length; i++) {
			Tutorials [i].SetActive (true);
			TweenAlpha.Begin (Tutorials [i], 0.25f, 1f);
			yield return new WaitForSeconds (5f);
			TweenAlpha.Begin (Tutorials [i], 0.25f, 0f);
			yield return new WaitForSeconds (0.5f);
			Tutorials [i].SetActive (false);
		}
		CancelTut.SetActive (false);
		running = false;
	}

	void stop ()
	{
		if (routine != null) {
			running = false;
			StopCoroutine (routine);
			routine = null;
		}
	}

	void hideSteps ()
	{
		for (int i = 0; i < Tutorials.Length; i++) {
			Tutorials [i].SetActive (false);
		}
	}
}
