/*
 * Keeps the Tai Xiu view in step with outside calls. QuayXucXac and countTime are coroutines whose
 * handles can be held in quayXucXac and countDownTime. showTextPlusMoney reuses pooled labels, and
 * resetTaiXiu stops coroutines on both this and the board controller before clearing the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The Tai Xiu view: the round, totals, bet inputs, countdown, dice and the floating "+money" texts.
// TaiXiuBoardController writes it; the bet button sends the chosen side's amount.
public class TaiXiuManager : MonoBehaviour
{
	public static TaiXiuManager Instance;
	public UILabel txMoneyInGame, txValueBetTai, txValueBetXiu, txPhien, txTotalMoneyTai, txTotalMoneyXiu;
	public UILabel txNumUserTai, txNumUserXiu, txCountDownTime, txTongDiemXX;
	public UIInput inputBetTai, inputBetXiu;
	public UISprite sprXucXacQuay, sprXucXac1, sprXucXac2, sprXucXac3, sprBtTypeMoney;
	public GameObject objTai, objXiu, objChiTietPhien, objCenter;
	public UIButton btDatCuoc;
	public LinearTutorial tutorial;
	public List<GameObject> listItemTextPlus = new List<GameObject> ();
	public GameObject listTextPlusMoney, itemPlusMoney;
	public Coroutine quayXucXac { get; set; }
	public Coroutine countDownTime { get; set; }

	/// <summary>
	/// Sprite names for faces one to six, so a die value v maps to index v - 1 and must lie in 1 to
	/// 6.
	/// </summary>
	private string[] listSprMatXucXac = new string[6] { "m1-1", "m2-1", "m3-1", "m4-1", "m5-1", "m6-1" };

	void Awake ()
	{
		Instance = this;
		EventDelegate.Set (btDatCuoc.onClick, onDatCuocClick);
	}

	// The dice roll for `seconds`, a random face every `step`, then land on d1..d3; the winning side pulses.
	public IEnumerator QuayXucXac (int d1, int d2, int d3, int seconds, float step)
	{
		UISprite[] dice = { sprXucXac1, sprXucXac2, sprXucXac3 };
		foreach (UISprite die in dice)
			die.gameObject.SetActive (false);
		sprXucXacQuay.gameObject.SetActive (true);
		// With seconds 3 and step 0.5, the face changes six times before the dice land.
		for (float t = 0; t < seconds; t += step) {
			sprXucXacQuay.spriteName = listSprMatXucXac [Utils.getRandom (0, 6)];
			yield return new WaitForSeconds (step);
		}
		sprXucXacQuay.gameObject.SetActive (false);
		int[] values = { d1, d2, d3 };
		for (int i = 0; i < 3; i++) {
			dice [i].spriteName = listSprMatXucXac [values [i] - 1];
			dice [i].gameObject.SetActive (true);
		}
		// A total above 10 pulses the Tai side and 10 or less the Xiu side; for example, 4 + 3 + 4
		// = 11 is Tai.
		txTongDiemXX.text = (d1 + d2 + d3).ToString ();
		(d1 + d2 + d3 > 10 ? objTai : objXiu).GetComponent<TweenScale> ().enabled = true;
	}

	public IEnumerator countTime (UILabel label, int seconds)
	{
		// Counts down inclusively: seconds 5 shows 5 down to 0, six labels one second apart.
		for (int left = seconds; left >= 0; left--) {
			label.text = left.ToString ();
			yield return new WaitForSeconds (1f);
		}
	}

	public void showTextPlusMoney (string conten)
	{
		// An inactive label is reused; only when every label is active is a new child added and
		// listed.
		GameObject text = listItemTextPlus.Find (item => !item.activeSelf);
		if (text == null) {
			text = NGUITools.AddChild (listTextPlusMoney, itemPlusMoney);
			text.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
			listItemTextPlus.Add (text);
		}
		text.SetActive (true);
		text.GetComponent<UILabel> ().text = conten;
	}

	// A side was chosen: the bet can be placed.
	public void onChangeInputBet ()
	{
		btDatCuoc.isEnabled = true;
	}

	public void onDatCuocClick ()
	{
		TaiXiuBoardController board = TaiXiuBoardController.Instance;
		// Any side other than TAI, NONE included, reads the Xiu input.
		UIInput input = board.curentBetType == BetType.TAI ? inputBetTai : inputBetXiu;
		long value;
		// Input that does not parse leaves value at 0, which is still sent.
		long.TryParse (input.value, out value);
		board.betTaiXiuRequest (board.curentTypeMoney, value, board.curentBetType);
	}

	public void resetTaiXiu ()
	{
		// Both controllers' coroutines stop, so a running roll or countdown does not write into
		// the cleared labels.
		StopAllCoroutines ();
		TaiXiuBoardController.Instance.StopAllCoroutines ();
		foreach (UILabel label in new[] { txValueBetTai, txValueBetXiu, txTotalMoneyTai, txTotalMoneyXiu, txTongDiemXX })
			label.text = "0";
		txNumUserTai.text = txNumUserXiu.text = "( 0 )";
		txPhien.text = txCountDownTime.text = "";
		inputBetTai.value = inputBetXiu.value = "0";
		foreach (UISprite die in new[] { sprXucXacQuay, sprXucXac1, sprXucXac2, sprXucXac3 })
			die.gameObject.SetActive (false);
		objChiTietPhien.SetActive (false);
		TaiXiuBoardController.Instance.historyPlayerTx.gameObject.SetActive (false);
		TaiXiuBoardController.Instance.taiXiuRanking.gameObject.SetActive (false);
		TaiXiuBoardController.Instance.curentBetType = BetType.NONE;
		// With the side cleared and the button off, onChangeInputBet must run again before a bet
		// can be placed.
		btDatCuoc.isEnabled = false;
	}
}
