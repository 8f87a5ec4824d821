/*
 * Runs the poker tutorial overlays. StartTutorial runs only when no sequence is active and
 * Tutorial allows one for POKER; it increments the count and starts a coroutine that fades each
 * entry of Tutorials in and out in turn, then sets every status flag true. RunTutorial plays one
 * hint object once and clears the flag that matches its status_run value. Cancel writes a per-user
 * count of 1 for POKER to PlayerPrefs, stops the sequence and hides every tutorial object. The
 * running flag and the routine handle, both also cleared by OnDisable, stop a second sequence from
 * starting while one is active.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class PokerTutorial : MonoBehaviour {
    public GameObject[] Tutorials;
    public GameObject TutorialBtAutoPlayCard;
    public GameObject TutorialBtPlayCard;
    public GameObject TutorialPlayerCard;
    public GameObject TutorialBoardCard;
    public GameObject TutorialInvitePlayer;
    public GameObject CancelTut;
    public GameObject OpenMiniGameBtn;

    /// <summary>
    /// True from StartTutorial until the sequence ends, is cancelled or is stopped by OnDisable;
    /// while true, StartTutorial returns at once.
    /// </summary>
    bool running;
    

    /// <summary>
    /// These flags are set true when the full sequence completes and set false by Cancel or once
    /// the matching single hint has played.
    /// </summary>
    public bool statusBtAutoPlayCard;
    public bool statusBtPlayCard;
    public bool statusPlayerCard;
    public bool statusBoardCard;
    public bool statusInvitePlayer;

    private Coroutine routine;

    /// <summary>
    /// Clearing running here lets StartTutorial run again after the object is re-enabled.
    /// </summary>
    private void OnDisable()
    {
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
    }

    /// <summary>
    /// Hides all steps and waits one frame. Each step is then shown, faded in over 0.25 s, held 3
    /// s, faded out and hidden after 0.5 s, so each step takes about 3.5 s and five steps take
    /// about 17.5 s.
    /// </summary>
    IEnumerator RunningTutorialNomal()
    {
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }
        yield return 0;
        for (int i = 0; i < Tutorials.Length; i++)
        {
            if (i == 1)
            {
                // OpenMiniGameBtn is moved to a fixed local position just before the second step
                // appears.
                OpenMiniGameBtn.transform.localPosition = new Vector3(590, 253, 0);
            }
            Tutorials[i].SetActive(true);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 1);
            yield return new WaitForSeconds(3f);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].SetActive(false);
        }

        statusBtAutoPlayCard = true;
        statusBtPlayCard = true;
        statusPlayerCard = true;
        statusBoardCard = true;
        statusInvitePlayer = true;
        running = false;

        CancelTut.SetActive(false);
    }


    public void Cancel()
    {

        // The "@TutCount" preference holds a JSON object keyed by user id, each holding counts
        // keyed by game code, e.g. {"123":{"POKER":1}}. A missing preference parses as "{}".
        JSONNode data = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        string game = GameCode.POKER.ToString();
        string user = Mine.Id.ToString();
        JSONClass counts = data[user].AsObject;
        // Overwrites this user's POKER entry with 1 and writes the whole object back.
        counts[game] = new JSONData(1);
        data[user] = counts;
        PlayerPrefs.SetString("@TutCount", data.ToString());

        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
        statusBtAutoPlayCard = false;
        statusBtPlayCard = false;
        statusPlayerCard = false;
        statusBoardCard = false;
        statusInvitePlayer = false;
        TutorialBtAutoPlayCard.SetActive(false);
        TutorialBtPlayCard.SetActive(false);
        TutorialPlayerCard.SetActive(false);
        TutorialBoardCard.SetActive(false);
        TutorialInvitePlayer.SetActive(false);
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }
        CancelTut.SetActive(false);
    }

    public void StartTutorial()
    {
        if (running || !Tutorial.CanPlayTutorial(GameCode.POKER))
            return;

        Tutorial.IncTutorialCount(GameCode.POKER);
        running = true;
        CancelTut.SetActive(true);

        routine = StartCoroutine(RunningTutorialNomal());
    }


    /// <summary>
    /// Calls for TutorialBtAutoPlayCard are ignored. Every other call starts its own coroutine, so
    /// hints are not queued and several can overlap.
    /// </summary>
    public void RunTutorial(GameObject gobj, bool status, status_run _status_run)
    {
        if (gobj == TutorialBtAutoPlayCard)
        {
            return;
        }
        StartCoroutine(RunningTutorial(gobj, status, _status_run));
    }

    /// <summary>
    /// Does nothing when status is false. Otherwise it shows gobj with the same timing as one
    /// sequence step and then clears the flag chosen by _status_run.
    /// </summary>
    public IEnumerator RunningTutorial(GameObject gobj, bool status, status_run _status_run)
    {
        if (status)
        {
            
                gobj.SetActive(true);
                TweenAlpha.Begin(gobj, 0.25f, 1);
                yield return new WaitForSeconds(3f);
                TweenAlpha.Begin(gobj, 0.25f, 0);
                yield return new WaitForSeconds(0.5f);
                gobj.SetActive(false);
            switch (_status_run)
            {
                case status_run.BoardCard:
                    statusBoardCard = false;
                    break;
                case status_run.BtAutoPlayCard:
                    statusBtAutoPlayCard = false;
                    break;
                case status_run.BtPlayCard:
                    statusBtPlayCard = false;
                    break;
                case status_run.InvitePlayer:
                    statusInvitePlayer = false;
                    break;
                case status_run.PlayerCard:
                    statusPlayerCard = false;
                    break;
            }
            
        }
    }
    //BoardCard BtAutoPlayCard BtPlayCard InvitePlayer PlayerCard
    public enum status_run
    {
        BoardCard,
        BtAutoPlayCard,
        BtPlayCard,
        InvitePlayer,
        PlayerCard
    }
}
