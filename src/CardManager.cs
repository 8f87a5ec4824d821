/*
 * Coordinates three CardUpDown cards (next, current, previous) into a falling reel that settles on
 * a chosen face. DoFall starts all three falling and accelerating. Stop either settles at once
 * when nothing is falling, or, while falling, decelerates and chains OnRestart callbacks: the
 * current card takes the result face, and the previous card's next restart snaps all three back
 * into place. The last stored number and type persist between calls, and GetNumber returns the
 * number.
 */
using System.Collections;
using UnityEngine;

public class CardManager : MonoBehaviour {
    public CardUpDown CardNext;
    public CardUpDown CardCurrent;
    public CardUpDown CardPrev;

    private int numberResult;
    private int typeResult;

    /// <summary>
    /// Counts OnRestart calls on the current card after Stop; with endSkip at 1, the first call
    /// already sets the result face.
    /// </summary>
    private int skipCount = 0;
    private int endSkip = 1;

    public int GetNumber() {
        return this.numberResult;
    }

    public void HideCard() {
        CardNext.gameObject.SetActive(false);
        CardCurrent.gameObject.SetActive(false);
        CardPrev.gameObject.SetActive(false);
    }

    public void ShowCard() {
        CardNext.gameObject.SetActive(true);
        CardCurrent.gameObject.SetActive(true);
        CardPrev.gameObject.SetActive(true);
        CardNext.ForceStart();
        CardCurrent.ForceCenter();
        CardPrev.ForceEnd();
    }

    /// <summary>
    /// Final step of a falling Stop: snaps every card to its resting slot, clears falling, and
    /// unhooks all callbacks so later restarts do nothing.
    /// </summary>
    private void OnRestartPrev() {
        CardNext.ForceStart();
        CardCurrent.ForceCenter();
        CardPrev.ForceEnd();
        CardNext.DoFall = false;
        CardCurrent.DoFall = false;
        CardPrev.DoFall = false;
        CardNext.OnRestart = null;
        CardCurrent.OnRestart = null;
        CardPrev.OnRestart = null;
    }

    private void OnRestartCurrent() {
        skipCount += 1;
        if (skipCount >= endSkip) {
            CardCurrent.OnRestart = null;
            CardCurrent.SetCard(numberResult, typeResult);
            // Hands off to the previous card, so the reel stops only after that card's next
            // restart.
            CardPrev.OnRestart = OnRestartPrev;
            skipCount = 0;
        }
    }

    public void Stop(int number, int type) {
        if (IsFalling()) {
            this.numberResult = number;
            this.typeResult = type;
            this.skipCount = 0;
            CardNext.SetAccelerate(false);
            CardCurrent.SetAccelerate(false);
            CardPrev.SetAccelerate(false);
            CardCurrent.OnRestart = OnRestartCurrent;
        } else {
            // A number of 0 keeps the previously stored result, so Stop(0, x) while idle redraws
            // the last face.
            if (number != 0) {
                this.numberResult = number;
                this.typeResult = type;
            }
            CardCurrent.SetCard(numberResult, typeResult);
            OnRestartPrev();
        }
    }

    public void DoFall() {
        CardNext.DoFall = true;
        CardCurrent.DoFall = true;
        CardPrev.DoFall = true;
        CardNext.SetAccelerate(true);
        CardCurrent.SetAccelerate(true);
        CardPrev.SetAccelerate(true);
    }

    /// <summary>
    /// Only the current card's flag is read; DoFall and OnRestartPrev set all three flags together.
    /// </summary>
    public bool IsFalling() {
        return CardCurrent.DoFall;
    }

	void Start () {
	}

    /*
     * FOR TESTING
     */ 
    IEnumerator TestStop() {
        yield return new WaitForSeconds(5f);
        Stop(13, 2);
        yield return new WaitForSeconds(5f);
        DoFall();
        yield return new WaitForSeconds(5f);
        Stop(1, 0);
    }
}
