/*
 * Plays a sequence of tutorial overlays for a game. StartTutorial skips when a run is already in
 * progress or Tutorial.CanPlayTutorial refuses; otherwise it bumps the count and starts
 * RunningTutorial. Cancel and OnDisable stop the coroutine and clear running, so a later start is
 * possible. Cancel also records a count of 1 for this game under the player's id in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

public class TccTutorial : MonoBehaviour
{

    public GameCode Game;

    public GameObject[] Tutorials;

    public GameObject btnXacNhan;
    public GameObject btnDatLai;
    public GameObject btnGapDoi;
    public GameObject btnHuyCuoc;
    public GameObject CancelTut;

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
        // The stored JSON maps player id to an object of game name to count, e.g. {"42":
        // {"TOM_CUA_CA": 1}}.
        var m_TutCount = JSON.Parse(PlayerPrefs.GetString("@TutCount", "{}"));
        var k_Game = Game.ToString();
        var k_Id = Mine.Id.ToString();
        var v_Count = m_TutCount[k_Id].AsObject;
        v_Count[k_Game] = new JSONData(1);
        m_TutCount[k_Id] = v_Count;
        PlayerPrefs.SetString("@TutCount", m_TutCount.ToString());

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
        CancelTut.SetActive(false);
    }

    public void StartTutorial()
    {
        // When skipping, all overlays are still hidden, so none stays visible from an earlier
        // state.
        if (running || !Tutorial.CanPlayTutorial(Game))
        {
            for (int i = 0; i < Tutorials.Length; i++)
            {
                Tutorials[i].SetActive(false);
            }
            return;
        }
        CancelTut.SetActive(true);
        Tutorial.IncTutorialCount(Game);

        running = true;
        routine = StartCoroutine(RunningTutorial());
    }

    bool running;
    Coroutine routine;

    IEnumerator RunningTutorial()
    {
        // After 2 s every overlay is hidden, and one frame passes before the first is shown.
        yield return new WaitForSeconds(2f);
        for (int i = 0; i < Tutorials.Length;i++)
        {
            Tutorials[i].SetActive(false);
        }
        yield return 0;

        for (int i = 0; i < Tutorials.Length; i++)
        {
            // Overlays 1–4 each wait until their button is active and keep waiting while it stays
            // inactive; overlay 0 and any after 4 show without waiting.
            if (i == 1)// xac nhan
            {
                while (!btnXacNhan.activeSelf)
                {
                    yield return 0;
                }
            }
            if (i == 2)// dat lai
            {
                while (!btnDatLai.activeSelf)
                {
                    yield return 0;
                }
            }
            if (i == 3)// huy cuoc
            {
                while (!btnHuyCuoc.activeSelf)
                {
                    yield return 0;
                }
            }
            if (i == 4)// gap doi
            {
                while (!btnGapDoi.activeSelf)
                {
                    yield return 0;
                }
            }
            Tutorials[i].SetActive(true);
            // Each overlay fades in over 0.25 s, stays for 5 s, fades out over 0.25 s and is
            // hidden after 0.5 s, about 5.5 s each.
            TweenAlpha.Begin(Tutorials[i], 0.25f, 1f);
            yield return new WaitForSeconds(5f);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 0f);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].SetActive(false);
        }
        // Reaching the end clears running and hides the cancel button, as Cancel does.
        CancelTut.SetActive(false);
        running = false;
    }
}
