/*
 * Animates a stack of chip sprites for a bet or a payout. onBet places the chips on fixed slots
 * around a given point and can drop them in, while onSetResult and onMove fly them to a target.
 * Each chip carries two TweenPosition components, the first for the drop and the second for the
 * flight, and every animation disables both before starting one. CHIP_END_POSTION is shared, so it
 * must be set before startTweenMove runs. The onSetResult sequence hides the object itself, while
 * after onMove the object stays visible until onMoveFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class ChipEffect : MonoBehaviour
{
    public List<UISprite> ListChips;
    public GameObject PanelValue;
    public UILabel lblValue;
    private float CHIP_START_Y = 200f;
    private Vector3 CHIP_END_POSTION;
    private List<Vector3> ListBoardChipPositions = new List<Vector3>
    {
        new Vector3(-27.29f,0,0), new Vector3(16f, -16f,0), new Vector3 (-20.4f, -29.4f,0),
        new Vector3 (-24.9f,-9f,0), new Vector3(14.2f, -26.97f,0), new Vector3(10.9f, -7.94f,0),
        new Vector3(-6.7f, -24.23f,0), new Vector3(-12.68f,-3.6f,0), new Vector3(-0.94f, -31.43f,0),
        new Vector3(-0.24f,-26.5f,0), new Vector3(2f,-8.9f,0), new Vector3(-14.2f,-16.8f,0),
        new Vector3(-8.6f,-15.5f,0)
    };
    /// <summary>
    /// Local slots for the chips; chip i uses entry i, so ListChips can hold at most four chips.
    /// </summary>
    private List<Vector3> ListPlayerChipPositions = new List<Vector3>
    {
        new Vector3(-78,-4f,0), new Vector3(-78f, 14f,0),
        new Vector3 (-78f, 8f, 0), new Vector3 (-78f, 4f,0)
    };
    private int BetType { get; set; }
    public void onBet(int type, long value, bool effect, Vector3 from)
    {
        gameObject.SetActive(true);
        this.gameObject.transform.position = from;
        PanelValue.SetActive(true);
        lblValue.text = AppUtils.FormatMoney(value, true);
        this.BetType = type;
        for (int i = 0; i < ListChips.Count; i++)
        {
            // Chip i is snapped onto slot i and both of its tweens are stopped, so nothing moves
            // it until an animation is started below.
            ListChips[i].transform.localPosition = ListPlayerChipPositions[ListChips.IndexOf(ListChips[i])];
            ListChips[i].gameObject.SetActive(true);
            ListChips[i].gameObject.GetComponents<TweenPosition>()[0].enabled = false;
            ListChips[i].gameObject.GetComponents<TweenPosition>()[1].enabled = false;
        }
        // Type 0 with effect replays the drop into these slots; type 1 shows only the first two
        // chips, which needs at least four chips in the list.
        if (type == 0)
        {
            if (effect)
            {
                for (int i = 0; i < ListChips.Count; i++)
                {
                    startTweenFall(i);
                }
            }
        }
        else if (type == 1)
        {
            ListChips[2].gameObject.SetActive(false);
            ListChips[3].gameObject.SetActive(false);
        }
        StartCoroutine(playSound(5));
    }

    public void onSetResult(Vector3 from, Vector3 to)
    {
        CHIP_END_POSTION = to;
        gameObject.SetActive(true);
        PanelValue.SetActive(false);
        this.gameObject.transform.position = from;

        // tweenChipEffect reads CHIP_END_POSTION, so it is stored before the coroutine starts.
        StartCoroutine(tweenChipEffect());
        StartCoroutine(playSound(5));
    }

    IEnumerator tweenChipEffect()
    {
        for(int i = 0; i < ListChips.Count; i++)
        {
            startTweenFall(i);
        }
        // Waits 1.2 seconds for the drops, then flies every chip; after another 1.0 seconds,
        // longer than the 0.59-second slowest flight with four chips, the object is hidden.
        yield return new WaitForSeconds(0.6f * 2);
        for (int i = 0; i < ListChips.Count; i++)
        {
            startTweenMove(i);
        }
        yield return new WaitForSeconds(0.5f * 2);
        gameObject.SetActive(false);
    }

    public void onMove(Vector3 end_pos)
    {
        CHIP_END_POSTION = end_pos;
        PanelValue.SetActive(false);
        // Runs from the last chip to the first; each chip's duration depends only on its index, so
        // the order does not change the timing.
        for (int i = ListChips.Count - 1; i >= 0; i--)
        {
            startTweenMove(i);
        }
    }

    public void onMoveFinished()
    {
        gameObject.SetActive(false);
    }

    void startTweenFall(int index)
    {
        ListChips[index].GetComponents<TweenPosition>()[0].enabled = false;
        ListChips[index].GetComponents<TweenPosition>()[1].enabled = false;

        // The chip drops from CHIP_START_Y (200) units above its slot down to the slot, using the
        // first TweenPosition.
        Vector3 pos = ListPlayerChipPositions[index];
        TweenPosition tween = ListChips[index].GetComponents<TweenPosition>()[0];
        if (tween == null)
            return;
        tween.ResetToBeginning();
        tween.from.Set(pos.x, pos.y + CHIP_START_Y, 0);
        tween.to.Set(pos.x, pos.y, 0);
        tween.PlayForward();
    }

    void startTweenMove(int index)
    {
        ListChips[index].GetComponents<TweenPosition>()[0].enabled = false;
        ListChips[index].GetComponents<TweenPosition>()[1].enabled = false;
        // Starts from the chip's current world position, so a chip still dropping begins its
        // flight from wherever it is.
        Vector3 pos = ListChips[index].transform.position;
        TweenPosition tween = ListChips[index].GetComponents<TweenPosition>()[1];
        if (tween == null)
            return;
        tween.ResetToBeginning();
        tween.worldSpace = true;
        // Earlier chips fly longer: with four chips, chip 0 takes 0.5 + 0.03 × 3 = 0.59 seconds
        // and chip 3 takes 0.5, so they arrive staggered.
        tween.duration = 0.5f + 0.03f * (ListChips.Count - index - 1);
        // Z is forced to 0 at both ends of the flight.
        tween.from.Set(pos.x, pos.y, 0);
        tween.to.Set(CHIP_END_POSTION.x, CHIP_END_POSTION.y, 0);
        tween.PlayForward();
    }

    IEnumerator playSound(int time = 5)
    {
        // Plays the coin sound time times, 0.08 seconds apart; the default of 5 spans about 0.4
        // seconds.
        for (int i = 0; i < time; i++)
        {
            SoundController.play(SoundController.Instance.CoinFalling);
            yield return new WaitForSeconds(0.08f);
        }
    }
}
