/*
 * Animates a pile of money objects for bets, pooling and payouts: a drop into fixed local slots
 * and a world-space flight to MONEY_END_POSTION. Each object carries two TweenPosition components,
 * the first used by startTweenFall and the second by startTweenMove, and both are disabled before
 * either starts. onMove, onPooled, onPay and onPay2 set MONEY_END_POSTION before any flight reads
 * it. onPay and onPay2 run the drop-then-fly sequence and hide the object themselves; after
 * onMove, onMoveFinished does the hiding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class MoneyEffect : MonoBehaviour
{
    public List<GameObject> ListMoneys;
    public GameObject PanelValue;
    public UILabel lblValue;
    private float MONEY_START_Y = 200f;
    private Vector3 MONEY_END_POSTION;
    /// <summary>
    /// Drop targets by index; ListMoneys can hold at most thirteen objects, one per entry.
    /// </summary>
    private List<Vector3> ListMoneyPosition = new List<Vector3>
    {
        new Vector3(-27.29f,0,0), new Vector3(16f, -16f,0), new Vector3 (-20.4f, -29.4f,0),
        new Vector3 (-24.9f,-9f,0), new Vector3(14.2f, -26.97f,0), new Vector3(10.9f, -7.94f,0),
        new Vector3(-6.7f, -24.23f,0), new Vector3(-12.68f,-3.6f,0), new Vector3(-0.94f, -31.43f,0),
        new Vector3(-0.24f,-26.5f,0), new Vector3(2f,-8.9f,0), new Vector3(-14.2f,-16.8f,0),
        new Vector3(-8.6f,-15.5f,0)
    };

    public void onBet(long value, bool effect, bool create)
    {
        gameObject.SetActive(true);
        PanelValue.SetActive(true);
        lblValue.text = AppUtils.FormatMoney(value, true);

        if (effect)
        {
            // With create, every object drops in; otherwise only objects from index 5 on drop, and
            // the first five stay where they are.
            if (create)
            {
                for (int i = 0; i < ListMoneys.Count; i++)
                {
                    startTweenFall(i);
                }
            }
            else
            {
                for (int i = 5; i < ListMoneys.Count; i++)
                {
                    startTweenFall(i);
                }
            }
        }
        else
        {
            // Without the effect, every object is placed straight onto its slot.
            foreach (GameObject obj in ListMoneys)
            {
                int index = ListMoneys.IndexOf(obj);
                obj.transform.localPosition = ListMoneyPosition[index];
            }
        }
        StartCoroutine(playSound(5));
    }

    public void onMove(Vector3 end_pos)
    {
        MONEY_END_POSTION = end_pos;
        PanelValue.SetActive(false);
        for (int i = ListMoneys.Count - 1; i >= 0; i--)
        {
            startTweenMove(i);
        }
    }

    public void onMoveFinished()
    {
        gameObject.SetActive(false);
    }

    public void onPooled(Vector3 start_pos, Vector3 end_pos, Action callback = null)
    {
        MONEY_END_POSTION = end_pos;
        gameObject.SetActive(true);
        PanelValue.SetActive(false);
        for (int i = ListMoneys.Count - 1; i >= 0; i--)
        {
            // All objects are stacked at start_pos in world space before flying, so the pile
            // gathers from one point.
            ListMoneys[i].gameObject.transform.position = start_pos;
            startTweenMove(i);
        }
        StartCoroutine(playSound(5));
        // The callback runs right away, while the flights are still playing, not when they end.
        if (callback != null)
            callback();
    }

    public void onPay(Vector3 to, Vector3 from = new Vector3())
    {
        MONEY_END_POSTION = to;
        gameObject.SetActive(true);
        // A zero vector means no origin was given, so the object keeps its current position; an
        // origin of exactly (0,0,0) can only be requested through onPay2.
        if (from != new Vector3())
            gameObject.transform.position = from;

        StartCoroutine(tweenMoneyEffect());
        StartCoroutine(playSound(5));
    }

    public void onPay2(Vector3 from, Vector3 to)
    {
        MONEY_END_POSTION = to;
        gameObject.SetActive(true);
        gameObject.transform.position = from;

        StartCoroutine(tweenMoneyEffect());
        StartCoroutine(playSound(5));
    }

    IEnumerator tweenMoneyEffect()
    {
        for (int i = 0; i < ListMoneys.Count; i++)
        {
            startTweenFall(i);
        }
        // Waits 1.0 second for the drops, flies all objects, then hides the object after another
        // 1.0 second.
        yield return new WaitForSeconds(0.5f * 2);
        for (int i = 0; i < ListMoneys.Count; i++)
        {
            startTweenMove(i);
        }
        yield return new WaitForSeconds(0.5f * 2);
        gameObject.SetActive(false);
    }

    void startTweenFall(int index)
    {
        ListMoneys[index].GetComponents<TweenPosition>()[0].enabled = false;
        ListMoneys[index].GetComponents<TweenPosition>()[1].enabled = false;

        Vector3 pos = ListMoneyPosition[index];
        TweenPosition tween = ListMoneys[index].GetComponents<TweenPosition>()[0];
        if (tween == null)
            return;
        tween.ResetToBeginning();
        tween.from.Set(pos.x, pos.y + MONEY_START_Y, 0);
        tween.to.Set(pos.x, pos.y, 0);
        tween.PlayForward();
    }

    void startTweenMove(int index)
    {
        ListMoneys[index].GetComponents<TweenPosition>()[0].enabled = false;
        ListMoneys[index].GetComponents<TweenPosition>()[1].enabled = false;

        Vector3 pos = ListMoneys[index].transform.position;
        TweenPosition tween = ListMoneys[index].GetComponents<TweenPosition>()[1];
        if (tween == null)
            return;
        tween.ResetToBeginning();
        tween.worldSpace = true;
        // With thirteen objects, object 0 flies for 0.5 + 0.03 × 12 = 0.86 seconds and the last
        // one for 0.5.
        tween.duration = 0.5f + 0.03f * (ListMoneys.Count - index - 1);
        tween.from.Set(pos.x, pos.y, 0);
        tween.to.Set(MONEY_END_POSTION.x, MONEY_END_POSTION.y, 0);
        tween.PlayForward();
    }

    IEnumerator playSound(int time = 5)
    {
        for (int i = 0; i < time; i++)
        {
            SoundController.play(SoundController.Instance.CoinFalling);
            yield return new WaitForSeconds(0.08f);
        }
    }
}
