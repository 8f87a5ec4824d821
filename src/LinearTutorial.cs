using UnityEngine;

// A tutorial shown one step after another; a click moves to the next step, the last one closes it.
public class LinearTutorial : MonoBehaviour
{
	public GameObject[] Steps;

	private int current;

	public void StartTutorial ()
	{
		gameObject.SetActive (true);
		showStep (0);
	}

	void OnClick ()
	{
		if (current + 1 < Steps.Length) {
			showStep (current + 1);
		} else {
			gameObject.SetActive (false);
		}
	}

	private void showStep (int index)
	{
		current = index;
		for (int i = 0; i < Steps.Length; i++) {
			Steps [i].SetActive (i == index);
		}
	}
}
