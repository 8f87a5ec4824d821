/*
 * Runs a timed Xoc Dia tutorial. It first shows an optional invite hint over the first empty seat,
 * then fades each Tutorials panel in for 5 seconds and out again. StartInviteTutorial is the entry
 * point: it checks that no run is active and that Tutorial allows one, counts the run and starts
 * the coroutine. Cancel stops the run and records the dismissal in PlayerPrefs under "@TutCount".
 * Disabling the component stops the run and hides the panels without recording anything.
 */
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;
using UnityEngine;

public class XocdiaTutorial : MonoBehaviour {
    public GameObject[] Tutorials;
    public GameObject InviteTutorial;
    public UISprite X2_Btn;
    public GameObject OpenMiniGameBtn;
    public GameObject CancelTut;
    private bool running;
    private Coroutine routine;

    void OnDisable()
    {
        if (routine != null)
        {
            // Clearing running lets a later StartInviteTutorial start again.
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }
        CancelTut.SetActive(false);
    }

    private void StartTutorial()
    {
        routine = StartCoroutine(RunningTutorial());
    }

    private IEnumerator RunningTutorial()
    {
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }

        // Waits one frame after hiding the panels before moving the mini-game button and showing
        // the first step.
        yield return 0;
        OpenMiniGameBtn.transform.localPosition = new Vector3(590, 253, 0);
        for (int i = 0; i < Tutorials.Length; i++)
        {
            if (i == 3)
            {
                // Step 3 waits frame by frame until X2_Btn has non-zero alpha; while it stays at
                // zero, the tutorial stays on this step.
                while (X2_Btn.alpha == 0)
                {
                    yield return 0;
                }
            }
            Tutorials[i].SetActive(true);

            TweenAlpha.Begin(Tutorials[i], 0.25f, 1);
            // Each step lasts about 5.5 s: the 0.25 s fade-in runs within the 5 s wait and the
            // 0.25 s fade-out within the 0.5 s wait.
            yield return new WaitForSeconds(5f);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].SetActive(false);
        }
        CancelTut.SetActive(false);
        running = false;
    }

    public void Cancel()
    {

        // The stored JSON maps a user id to an object of game codes, e.g. {"123":{"XOC_DIA":1}}; a
        // missing key starts from "{}".
        JSONNode tutCount = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        var codeGame = GameCode.XOC_DIA.ToString();
        var UserId = Mine.Id.ToString();
        var todayTut = tutCount[UserId].AsObject;
        todayTut[codeGame] = new JSONData(1);
        tutCount[UserId] = todayTut;

        PlayerPrefs.SetString("@TutCount", tutCount.ToString());

        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }
        InviteTutorial.SetActive(false);
        CancelTut.SetActive(false);

    }

    public void StartInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        // Returns without counting a run when one is already active or when
        // Tutorial.CanPlayTutorial refuses Xoc Dia.
        if (running || !Tutorial.CanPlayTutorial(GameCode.XOC_DIA))
        {
            return;
        }

        Tutorial.IncTutorialCount(GameCode.XOC_DIA);
        running = true;
        CancelTut.SetActive(true);
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }
        InviteTutorial.SetActive(false);

        routine = StartCoroutine(RunningInviteTutorial(ListPlayers));
    }

    private IEnumerator RunningInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        // The first seat with status NE counts as empty; with none, the invite hint is skipped and
        // the step tutorial starts at once.
        BasePlayerController emptyPlayer = null;
        foreach (var item in ListPlayers)
        {
            if (item.Status == PlayerStatus.NE)
            {
                emptyPlayer = item;
                break;
            }
        }
        if (emptyPlayer == null)
        {
            StartTutorial();
            yield break;
        }
        InviteTutorial.SetActive(false);
        yield return new WaitForSeconds(2f);
        // Placed at the seat's world position, then shifted by (75, 92) in local units.
        InviteTutorial.transform.position = emptyPlayer.transform.position;
        InviteTutorial.transform.localPosition += new Vector3(75f, 92f, 0f);
        InviteTutorial.SetActive(true);
        TweenAlpha.Begin(InviteTutorial, 0.25f, 1);
        yield return new WaitForSeconds(5f);
        TweenAlpha.Begin(InviteTutorial, 0.25f, 0);
        yield return new WaitForSeconds(0.5f);
        InviteTutorial.SetActive(false);
        // StartTutorial replaces routine with the new coroutine, so Cancel and OnDisable stop the
        // step tutorial instead of this finished one.
        StartTutorial();
    }
}
