/*
 * Shows a three-step tutorial overlay only as often as Tutorial.CanPlayTutorial allows for
 * GameCode.NONE, and counts each run. StartTutorial launches a per-frame coroutine that keeps one
 * of Tut0, Tut1 and Tut2 active to match phase, and SetPhase moves it forward. Any phase other
 * than 0 or 1, Skip, or disabling the object stops the routine and hides all three.
 */
using System.Collections;
using UnityEngine;

public class HandTutorial : MonoBehaviour
{
    public static HandTutorial Instance;
    public GameObject Hand1, Hand2, Hand3;
    public GameObject Tut0, Tut1, Tut2;
    private bool running;
    private Coroutine routine;
    private int phase = -1;

    private void Awake()
    {
        Instance = this;
    }

    public void StartTutorial()
    {
        if (running || !Tutorial.CanPlayTutorial(GameCode.NONE)) return;
        Tutorial.IncTutorialCount(GameCode.NONE);
        running = true;
        phase = -1;
        routine = StartCoroutine(RunningTutorial());
    }

    private void OnDisable()
    {
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }

        Tut0.SetActive(false);
        Tut1.SetActive(false);
        Tut2.SetActive(false);
        phase = -1;
    }

    private IEnumerator RunningTutorial()
    {
        // Each loop re-applies its panel every frame and exits only when phase leaves its value,
        // so the routine follows phases -1, 0 and 1 in that order and ends after the last.
        while (phase == -1)
        {
            Tut0.SetActive(true);
            Tut1.SetActive(false);
            Tut2.SetActive(false);
            yield return 0;
        }
        while (phase == 0)
        {
            Tut0.SetActive(false);
            Tut1.SetActive(true);
            Tut2.SetActive(false);
            yield return 0;
        }
        while (phase == 1)
        {
            Tut0.SetActive(false);
            Tut1.SetActive(false);
            Tut2.SetActive(true);
            yield return 0;
        }
    }

    public void SetPhase(int phase)
    {
        this.phase = phase;
        if (phase != 0 && phase != 1)
        {
            this.OnDisable();
        }
    }

    public void Skip()
    {
        this.OnDisable();
    }

    public void ToPhase0()
    {
        this.SetPhase(0);
    }
}
