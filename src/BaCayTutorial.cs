/*
 * Plays the board's step-by-step tutorial: an optional invite hint, then each object in Tutorials
 * fades in for 5 s and out again. Some steps wait for the board: step 0 waits while IsStart is
 * true, step 1 until it becomes true on a pooling turn, and step 5 until the bet slider is shown.
 * running keeps a second run from starting; OnDisable and Cancel stop the tracked coroutine and
 * reset it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class BaCayTutorial : MonoBehaviour
{
    public GameObject[] Tutorials;
    public GameObject InviteTutorial;

    public UISprite Bet_Btn;
    public UISprite Slider;
    public GameObject Ready_Btn;
    public GameObject CancelTut;
    public GameObject OpenMiniGameBtn;
    public bool IsStart;

    /// <summary>
    /// Set by StartTutorial and cleared when the steps finish or are stopped.
    /// </summary>
    private bool running;

    private Coroutine routine;

    void OnDisable()
    {
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
    }
    public void Cancel()
    {
        JSONNode node = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        string game = GameCode.BA_CAY.ToString();
        string user = Mine.Id.ToString();
        var counts = node[user].AsObject;
        counts[game] = new JSONData(1);
        node[user] = counts;
        PlayerPrefs.SetString("@TutCount", node.ToString());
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

    public void StartTutorial()
    {
        if (running)
            return;
        CancelTut.SetActive(true);
        Tutorial.IncTutorialCount(GameCode.BA_CAY);
        running = true;
        routine = StartCoroutine(RunningTutorial());
    }

    /// <summary>
    /// Hides every step first and waits one frame before showing any.
    /// </summary>
    IEnumerator RunningTutorial()
    {
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }

        yield return 0;

        OpenMiniGameBtn.transform.localPosition = new Vector3(590, 253, 0);

        for (int i = 0; i < Tutorials.Length; i++)
        {
            if(i == 0) {
                while (IsStart)
                    yield return 0;
            }
            if (i == 1)
            {
                while (!IsStart)
                    yield return 0;
            }
            if (i == 5)
            {
                while (!Slider.gameObject.activeSelf)
                    yield return 0;
            }
            Tutorials[i].SetActive(true);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 1);
            yield return new WaitForSeconds(5f);

            TweenAlpha.Begin(Tutorials[i], 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].SetActive(false);
        }
        CancelTut.SetActive(false);
        running = false;

    }

    public void StartInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        if (Tutorial.CanPlayTutorial(GameCode.BA_CAY))
            StartCoroutine(RunningInviteTutorial(ListPlayers));
    }

    /// <summary>
    /// An item whose Id is −1 is taken as an empty seat. Only if one exists is the invite shown,
    /// for 2 s after a 2 s delay, before the steps start.
    /// </summary>
    IEnumerator RunningInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        BasePlayerController emptyPlayer = null;
        foreach (BasePlayerController item in ListPlayers)
        {
            if (item.Id == -1)
            {
                emptyPlayer = item;
                break;
            }
        }
        if (emptyPlayer == null)
        {
            this.StartTutorial();
            yield break;
        }
        InviteTutorial.SetActive(false);
        yield return new WaitForSeconds(2f);


        InviteTutorial.SetActive(true);
        yield return new WaitForSeconds(2f);

        InviteTutorial.SetActive(false);
        this.StartTutorial();
    }

}
