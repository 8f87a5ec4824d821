using UnityEngine;

// A row of my Tai Xiu bets (451): [0] long round, [1] time, [2] int BetType, [3] long bet, [4] long win.
public class itemHistoryPlayer : MonoBehaviour
{
	public UISprite bg;
	public UILabel txPhien, txTime, txBetType, txBet, txWin;

	public void ShowItemHistory (object[] row)
	{
		gameObject.SetActive (true);
		txPhien.text = row [0].ToString ();
		txTime.text = row [1].ToString ();
		txBetType.text = (BetType)(int)row [2] == BetType.TAI ? "Tài" : "Xỉu";
		txBet.text = AppUtils.FormatMoney ((long)row [3], true);
		txWin.text = AppUtils.FormatMoney ((long)row [4], true);
	}
}
