/*
 * Shows the jackpot win panel, counts the label up to the amount, then hides it.
 */
using System.Collections;
using UnityEngine;

public class JackpotWinEffect : MonoBehaviour
{
    long WinAmount;
    public UILabel WinAmountLb;
    public void Show(long amount)
    {
        gameObject.SetActive(true);
        WinAmount = amount;
        GameController.RunCoroutine(raiseAmount());
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
    IEnumerator raiseAmount()
    {
        yield return new WaitForSeconds(2f);
        int maxStep = 60;
        int step = 0;
        // Integer division drops the remainder, so the last step snaps to WinAmount: for 1000,
        // delta is 16, step 59 shows 944 and step 60 shows 1000.
        long delta = WinAmount / maxStep;
        long startAmount = 0;
        yield return 0;
        while (step < maxStep)
        {
            startAmount += delta;
            step++;
            if (step == maxStep)
                startAmount = WinAmount;
            WinAmountLb.text = AppUtils.FormatMoney(startAmount, true);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(2f);
        this.Hide();
    }
}
