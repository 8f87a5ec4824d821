/*
 * Plays the bowl shake-and-reveal sequence on timers. doShake starts the scale tween and opens the
 * bowl 2.5 s later. doOpenBowl switches to the rotation and transform tweens and closes 6 s later.
 * doCloseBowl restores the bowl, deactivates this object and calls callback. showDices sets the
 * dice faces.
 */
using UnityEngine;
using System.Collections.Generic;

public class TccShake : MonoBehaviour
{
    public bool IsShake;
    public GameObject Disk;
    public GameObject Bowl;
    public List<GameObject> Dices;

    private Vector3 CurrentBowlScale;
    private Vector3 CurrentBowlPosition;
    public EndCallback callback;
    void Start()
    {
        // Captured here and written back in doCloseBowl, so the next shake starts from the same
        // pose.
        CurrentBowlScale = Bowl.GetComponent<Transform>().localScale;
        CurrentBowlPosition = Bowl.GetComponent<Transform>().position;
    }

    public void doShake()
    {
        this.IsShake = true;
        Bowl.GetComponent<TweenScale>().enabled = true;
        StartCoroutine("waitForOpen");
    }

    public void doOpenBowl()
    {
        
        this.IsShake = false;

        Bowl.GetComponent<TweenScale>().enabled = false;
        Bowl.GetComponent<TweenRotation>().enabled = true;
        Bowl.GetComponent<TweenTransform>().enabled = true;
        
        StartCoroutine("waitForClose");
    }

    public void doCloseBowl()
    {
        Bowl.GetComponent<TweenTransform>().enabled = false;
        Bowl.GetComponent<TweenRotation>().enabled = false;
        Bowl.transform.position = CurrentBowlPosition;
        Bowl.transform.localScale = CurrentBowlScale;

        // Deactivating also stops any coroutine still running on this object; callback still runs
        // afterwards.
        gameObject.SetActive(false);

        if (callback != null) callback();
    }

    public void showDices(int[] values)
    {
        for (int i = 0; i < values.Length;i++)
        {
            // Each value is a symbol id 0–5 indexing TccConst.NameSprites, and Dices needs at
            // least as many entries as values.
            Dices[i].GetComponent<UISprite>().spriteName = TccConst.NameSprites[values[i]];
        }
    }

    System.Collections.IEnumerator waitForOpen()
    {
        yield return new WaitForSeconds(2.5f);
        doOpenBowl();
    }

    System.Collections.IEnumerator waitForClose()
    {
        yield return new WaitForSeconds(6f);
        doCloseBowl();
    }
}
