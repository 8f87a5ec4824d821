/*
 * Drives a UI group through tween sequences: each sequence scales it to 2 and moves it down 132
 * units. The shake path then shakes the group and moves it back. The open path slides and fades
 * the Bat sprite, waits four seconds, and moves the group back. SetChip skins the chip sprites
 * from a JSON bool array and scatters them randomly around the center. A countdown coroutine ticks
 * a label once per second, and currentCountDown keeps only one countdown running.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BatDiaController : MonoBehaviour
{
    public UISprite Bat;
    public UISprite[] Chips;
    public UILabel CountDownLb;

    private Coroutine currentCountDown;
    private int CountDown = -1;

    public void ShakeBatProcedure()
    {
        DoZooming();
    }
    private void DoZooming()
    {
        // The position tween is relative, so this moves the group down 132, and Restore later
        // moves it back up 132.
        HOTween.To(gameObject.transform, 0.5f, new TweenParms()
            .Prop("localScale", new Vector3(2f, 2f, 2f))
            .Prop("localPosition", new Vector3(0, -132f, 0), true)
            .OnComplete(DoShaking));
    }

    private void DoShaking()
    {
        // Shakes for 5 seconds, then calls Restore.
        HOTween.Shake(gameObject.transform, 5, new TweenParms()
            .Prop("localPosition", new Vector3(0, 50, 0))
            .OnComplete(Restore), 0.1f, .1f);
    }

    private void Restore()
    {
        HOTween.To(gameObject.transform, 0.5f, new TweenParms()
            .Prop("localScale", new Vector3(1f, 1f, 1f))
            .Prop("localPosition", new Vector3(0, 132, 0), true));
    }

    public void SetChip(SimpleJSON.JSONArray chipResults)
    {
        // On a count mismatch, all chips are left unchanged.
        if (chipResults.Count != Chips.Length)
            return;
        for (int i = 0; i < Chips.Length; i++)
        {
            if (chipResults[i].AsBool)
            {
                Chips[i].spriteName = "chan";
            }
            else
            {
                Chips[i].spriteName = "le";
            }
            
            // Each chip gets its own quadrant: 45 + 90i degrees, jittered by ±25. Chip 0 lands
            // between 20° and 70°, chip 1 between 110° and 160°, at a radius of 12 to 30.
            var v = Quaternion.Euler(0, 0, 45 + 90*i + UnityEngine.Random.value*50 - 25) * Vector3.right;
            v = v.normalized;
            v *= UnityEngine.Random.Range(12f, 30f);
            Chips[i].transform.localPosition = v;

        }
    }

    public void ForceOpenBat()
    {
        Bat.alpha = 0;
    }

    public void OpenBatProcedure()
    {
        DoZoomingToOpen();
    }

    public void RestoreBat()
    {
        Bat.alpha = 1;
        // Sets absolute values immediately, with no tween, undoing both the Bat fade and the group
        // zoom.
        Bat.transform.localPosition = new Vector3(-1.41f, -2.42f, 0);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = new Vector3(0, 132f, 0);
    }
    public void Reset()
    {
        RestoreBat();
    }

    private void DoZoomingToOpen()
    {
        HOTween.To(gameObject.transform, 0.5f, new TweenParms()
            .Prop("localScale", new Vector3(2f, 2f, 2f))
            .Prop("localPosition", new Vector3(0, -132f, 0), true)
            .OnComplete(OpenBat));
    }

    private void OpenBat()
    {
        // StartCoroutine needs an active object; when inactive, the group stays zoomed.
        if(gameObject.activeInHierarchy)
        {
            HOTween.To(Bat.transform, 1.5f, new TweenParms()
                .Prop("localPosition", new Vector3(-80, -50, 0), true));
            HOTween.To(Bat, 1.5f, new TweenParms()
                .Prop("alpha", 0f));
            // The 4-second wait outlasts the 1.5-second slide and fade.
            StartCoroutine(NextStep(4f));
        }
        
    }
    IEnumerator NextStep(float delay)
    {
        yield return new WaitForSeconds(delay);
        RestoreAfterOpen();
    }

    private void RestoreAfterOpen()
    {
        HOTween.To(gameObject.transform, 0.5f, new TweenParms()
            .Prop("localScale", new Vector3(1f, 1f, 1f))
            .Prop("localPosition", new Vector3(0, 132, 0), true));
    }
    public void StartCountDown(int time)
    {
        if (gameObject.activeInHierarchy)
        {
            CountDown = time;
            // Stopping the earlier coroutine keeps two counters from writing the label.
            if (currentCountDown != null)
            {
                StopCoroutine(currentCountDown);
            }

            currentCountDown = StartCoroutine(CountingDown());
        }
    }

    private IEnumerator CountingDown()
    {
        CountDownLb.gameObject.SetActive(true);
        CountDownLb.text = CountDown.ToString();
        // For time 3 the label shows 3, 2, 1, 0 a second apart, holds 0 for one more second, then
        // hides. A value of 0 or below is shown for one second.
        while (CountDown > 0)
        {
            yield return new WaitForSeconds(1);
            CountDown--;
            CountDownLb.text = CountDown.ToString();
        }
        yield return new WaitForSeconds(1);
        currentCountDown = null;
        CountDownLb.gameObject.SetActive(false);
    }
}
