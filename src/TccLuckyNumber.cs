/*
 * Animates a highlight that steps around the cell positions, gradually slowing, and stops on a
 * given cell, showing an x2 or x3 mark for those values.
 */
using System;
using System.Collections;
using UnityEngine;

public class TccLuckyNumber : MonoBehaviour
{
    [HideInInspector]
    public int LuckyNumber;

    private int Rounds;
    private int RandomRound;
    private int Index;

    public UISprite Mark;

    public Transform[] TranformCells;

    public void startDialing(int number, int value)
    {
        transform.position = TranformCells[0].transform.position;

        LuckyNumber = number;
        RandomRound = Utils.getRandom(1, 3);

        // The step count makes the highlight land on the target. doStart runs Rounds + 1 times,
        // and each run places the highlight at the current Index before advancing it modulo 6, so
        // the last stop is cell (number + 6k) mod 6 = number. E.g. number 2 with RandomRound 1
        // gives Rounds 8: nine steps, ending on cell 2 after a full lap.
        Rounds = number + 6 * RandomRound;
        Index = 0;

        
        onInvisibleMark();
        onVisibleMark(value);

        // The first delay is 0.001 s; each later step waits 0.03 s longer while the delay is at
        // most 3 s, so the highlight slows as it goes.
        StartCoroutine("doStart" , 0.001f);
    }

    IEnumerator doStart(float time)
    {
        transform.position = TranformCells[Index].transform.position;

        // Wraps after index 5, so TranformCells needs at least six entries.
        if (Index < 5)
        {
            Index++;
        }
        else
        {
            Index = 0;
        }

        yield return new WaitForSeconds(time);
        if (time <= 3)
            time += 0.03f;
        if (Rounds > 0)
        {
            Rounds--;
            StartCoroutine("doStart" , time);
        }
    }

    public void resetDailing()
    {
        Index = 0;
        LuckyNumber = 0;
        RandomRound = 0;
        Rounds = 0;
        Index = 0;
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Disabling hides the mark and clears this sprite's colour; resetDailing triggers this by
    /// deactivating the object.
    /// </summary>
    void OnDisable()
    {
        onInvisibleMark();
        GetComponent<UISprite>().color = Color.clear;
    }

    public void onVisibleMark(int number)
    {
        Mark.gameObject.SetActive(true);
        switch (number)
        {
            case TccConst.DUPLICATED:
                Mark.spriteName = "x2";
                break;
            case TccConst.TRIPLE:
                Mark.spriteName = "x3";
                break;
        }
    }

    public void onInvisibleMark()
    {
        Mark.gameObject.SetActive(false);
    }
}
