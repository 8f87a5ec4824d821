/*
 * Keeps the last awakened instance reachable and saves PlayerPrefs before quitting.
 */
using UnityEngine;

public class MainApplication : MonoBehaviour
{
	public static MainApplication Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void quitApp ()
	{
		PlayerPrefs.Save ();
		Application.Quit ();
	}
}
