using UnityEngine;

// One row of the slot machine's play history (reply 512): [0] long round, [1] string time,
// [2] long total bet, [3] long win.
public class itemHistory : MonoBehaviour
{
    public UILabel txPhien;
    public UILabel txTime;
    public UILabel txBet;
    public UILabel txWin;

    public void ShowItemHistory(object[] data)
    {
        gameObject.SetActive(true);
        txPhien.text = ((long)data[0]).ToString();
        txTime.text = (string)data[1];
        txBet.text = AppUtils.FormatMoney((long)data[2], true);
        txWin.text = AppUtils.FormatMoney((long)data[3], true);
    }
}
