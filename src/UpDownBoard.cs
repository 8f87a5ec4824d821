/*
 * Runs the higher-or-lower card mini-game board. Player actions (NewRound, BetUp, BetDown,
 * ChangeMoney) send requests through UpDownNetwork after a 0.1 s delay. Server replies arrive in
 * OnOperationResponse, which dispatches on "codeRun". Coroutines started on the parent behaviour
 * wait for CardController to stop the falling cards, then update labels, clock, history and
 * buttons. The shared flags playing, allowAction, moneyType and startBet tie these steps together:
 * allowAction is cleared when a request goes out and set again when its reply is handled.
 */
using UnityEngine;
using System.Collections;
using System;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using ExitGames.Client.Photon;
using SimpleJSON;
using Photon.LoadBalancing.ObneLio.Games;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;

public class UpDownBoard : MonoBehaviour,IGame
{

	
	/// <summary>
	/// Compared with other games' codes on join to close them, and cast to GameCode to show this
	/// board.
	/// </summary>
	public int Code{ get; set; }

	public string Name {
		get;
		set;
	}

	public bool Enable {
		get;
		set;
	}

	/// <summary>
	/// Returns a fixed sprite name; the setter discards its value.
	/// </summary>
	public string Icon {
		get {
			return "icon_game_tren_duoi";
		}
		set {
		}
	}

	public int Sort {
		get;
		set;
	}

	public UISprite MoneyIcon;

	public UISprite PrizeMoneyIcon;

	public UISprite[] BetMoneyIcons;

	/// <summary>
	/// Bet1–Bet4 are stake toggles for 1000, 10000, 50000 and 100000 through BetSlotSelect1–4; they
	/// are disabled while a round is running.
	/// </summary>
	public UIButton Bet1;

	public UIButton Bet2;

	public UIButton Bet3;

	public UIButton Bet4;

	public UIButton NewRoundBtn;

	public UIButton BetUpBtn;

	public UIButton BetDownBtn;

	public UILabel BetUpInfo;

	public UILabel BetDownInfo;

	public UILabel CurrentBetInfo;

	public UILabel PrizeSum;

	public UILabel MoneyLb;

	public UILabel SessionLb;

	public UILabel NewRoundLb;

	public UILabel WinLb;

	public AManager Aces;

	public HistoryManager UDHistory;

	public UpDownClock Clock;

	public CardManager CardController;

	/// <summary>
	/// Sent as a string in both "start" and "endRound" requests; it starts at 1000, which matches
	/// Bet1.
	/// </summary>
	private long startBet = 1000;

	/// <summary>
	/// Set from the server's "playing" field in SetStart and cleared by restart; BetUp, BetDown and
	/// OnTimeOut act only while it is true.
	/// </summary>
	private bool playing = false;

	private bool allowAction = true;

	/// <summary>
	/// Chooses which balance (Gold or Zen) and which prize field are shown; it changes only when a
	/// "changeMoney" reply succeeds.
	/// </summary>
	private TypeMoney moneyType = TypeMoney.Gold;

	private PanelMiniGame panelMiniGame;
	
	// Use this for initialization
	void Awake ()
	{
		// These events are reached through Mine rather than this object, so OnDestroy must remove
		// the same handler or it would keep running after the board is gone.
		Mine.OnZenChange += OnBalanceChange;
		
		Mine.OnGoldChange += OnBalanceChange;
	}
	
	public GameObject objTutorial;
	
	public void btShowTutorial ()
	{
		objTutorial.SetActive (true);
	}
	
	public void btCloseTutorial ()
	{
		objTutorial.SetActive (false);
	}
	
	void OnDestroy ()
	{
		Mine.OnZenChange -= OnBalanceChange;
		
		Mine.OnGoldChange -= OnBalanceChange;
	}
	
	void OnBalanceChange ()
	{
		if (MoneyLb != null)
			MoneyLb.text = moneyType == TypeMoney.Gold ? AppUtils.FormatMoney (Mine.Gold, true) : AppUtils.FormatMoney (Mine.Zen, true);
	}

	void Start ()
	{
		PrizeSum.text = "0";

		// set default bet is 1000
		BetSlotSelect1 ();

		Aces.TurnA (0);
		
		// When the countdown runs out, OnTimeOut places a bet on the player's behalf.
		Clock.OnTimeOut = OnTimeOut;
	}

	/// <summary>
	/// Coroutines are started on the PanelMiniGame ancestor when one exists, so they keep running
	/// when this board's object is deactivated by OnCloseGame. The lookup is cached, but it is
	/// repeated on each call while nothing is found, and in that case the board itself is used.
	/// </summary>
	public MonoBehaviour getParentBehavior ()
	{
		if (panelMiniGame == null) {
			panelMiniGame = gameObject.GetComponentInParent<PanelMiniGame> ();
		}
		if (panelMiniGame == null)
			return this;
		return panelMiniGame;
	}
	
	private void OnTimeOut ()
	{
		if (playing) {
			// Matches SetStart: card number 2 disables the down bet and number 1 disables the up
			// bet, so the timeout takes the only allowed direction. Any other card gets a coin
			// flip.
			if (CardController.GetNumber () == 2) {
				// bet up
				BetUp ();
			} else if (CardController.GetNumber () == 1) {
				BetDown ();
			} else if (UnityEngine.Random.value < 0.5f) {
				// random
				BetUp ();
			} else {
				BetDown ();
			}
		}
	}

	public void OnEvent (EventData photonEvent)
	{
	}

	public void ShowJpHistory ()
	{
		GeneralBoardController.GetInstance ().OnJackPotMiniGameClick (GameCode.UP_DOWN);
	}

	public void OnOperationResponse (int subOperationCode, OperationResponse operationResponse)
	{
		if (subOperationCode == ((int)Photon.LoadBalancing.CommonData.SubOperationCode.MiniGame)) {
			ResponseBase rp = UpDownNetwork.GetResponse (operationResponse);
			JSONNode cmd = rp.Data ["codeRun"];
			switch ((string)cmd) {
			// After closing other games, showing the board and starting SetStart without its 1.5 s
			// wait, the goto runs the "changeMoney" branch, so the join reply also sets the money
			// type, icons and prize.
			case "joinGame":

				foreach (var g in MiniGameManager.Instance.Games.Values) {
					if (g.Code != Code) {
						g.OnCloseGame ();
					}
				}
				gameObject.SetActive (true);
				gameObject.transform.localScale = Vector3.one;
				MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame> ().showBoard ((GameCode)this.Code);
				GameController.onLoadComplete ();

				getParentBehavior ().StartCoroutine (SetStart (rp, false));

				Tutorial.StartTutorial ();
				goto case "changeMoney";
			case "start":
				// On refusal, restart re-enables the stake toggles that NewRound disabled and
				// returns the board to idle.
				if (rp.Data ["ok"].AsBool) {
					getParentBehavior ().StartCoroutine (SetStart (rp));
				} else {
					GameController.showToast (Localization.Get ("not_enough_money"));
					restart ();
				}
				break;
			case "bet":
				if (rp.Data ["ok"].AsBool) {
					getParentBehavior ().StartCoroutine (SetResult (rp));
				} else {
					GameController.showToast (Localization.Get ("match_end"));
					restart ();
				}
				break;
			case "updatePrize":
				// A coroutine can't start on this inactive object, so an inactive board writes the
				// prize at once; an active one waits in SetPrize for the cards to stop.
				if (gameObject.activeInHierarchy) {
					StartCoroutine (SetPrize (rp));
				} else {
					PrizeSum.text = moneyType == TypeMoney.Gold ? AppUtils.FormatMoney (long.Parse (rp.Data ["amountGold"]), true) : AppUtils.FormatMoney (long.Parse (rp.Data ["amountZen"]), true);
				}
				break;
			case "gotPrize":
				getParentBehavior ().StartCoroutine (WinEffect (rp));
				break;
			case "endRound":
				if (rp.Data ["ok"].AsBool) {
					long win = long.Parse (rp.Data ["amount"]);
					if (gameObject.activeInHierarchy) {
						string strWin = "+" + AppUtils.FormatMoney (win, true);
						WinLb.text = strWin;
						WinLb.gameObject.SetActive (true);
						// Moves the label 122 units up relative to its position over 1.5 s, then
						// puts it back at zero and hides it for the next win.
						HOTween.To (WinLb.transform, 
                            1.5f, 
                            new TweenParms ().Prop ("localPosition", new Vector3 (0, 122), true)
							.OnComplete (() => {
							WinLb.transform.localPosition = Vector3.zero;
							WinLb.gameObject.SetActive (false);
						}));
					} else {
						// With the board hidden, the win is reported through the general board
						// controller instead of the floating label.
						GeneralBoardController.GetInstance ().ShowChangeBalance (win);
					}
					MoneyLb.text = AppUtils.FormatMoney (long.Parse (rp.Data ["balance"]), true);
					restart ();
				} else {
					GameController.showToast (Localization.Get ("match_end"));
					restart ();
				}
				break;
			case "changeMoney":
				
				if (rp.Data ["ok"].AsBool) {
					moneyType = (TypeMoney)rp.Data ["moneyType"].AsInt;
					if (moneyType == TypeMoney.Zen) {
						MoneyLb.text = AppUtils.FormatMoney (Mine.Zen, true);
						MoneyIcon.spriteName = "zen1";
						PrizeMoneyIcon.spriteName = "zen1";
						foreach (UISprite item in BetMoneyIcons) {
							item.spriteName = "zen1";
						}
					} else {
						MoneyLb.text = AppUtils.FormatMoney (Mine.Gold, true);
						MoneyIcon.spriteName = "gold";
						PrizeMoneyIcon.spriteName = "gold";
						foreach (UISprite item in BetMoneyIcons) {
							item.spriteName = "gold";
						}
					}
					
					// Runs on a join reply too, through the goto above, so that reply must also
					// carry "ok", "moneyType" and "prize".
					PrizeSum.text = AppUtils.FormatMoney (long.Parse (rp.Data ["prize"]), true);
				} else {
					GameController.showToast (Localization.Get ("cannot_change_money_while_playing"));
				}
				
				break;
			case "getRanking":
				
				PopUpRanking.GotResponse (rp);
				
				break;
			case "getHistory":
				
				PopUpHistory.GotResponse (rp);
				
				break;
			// A server-side timeout closes the board just as the Close button does.
			case "onTimeOut":
				Close ();
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows the jackpot effect at once and the balance change one frame later, then waits until
	/// the cards stop before the win label, ace highlight, balance and toast. Toast example: win
	/// 5000 with Zen gives "5000 Zen".
	/// </summary>
	IEnumerator WinEffect (ResponseBase response)
	{
		long win = long.Parse (response.Data ["amount"]);
		GameController.Instance.JackpotWinEffect.Show (win);
		yield return 0;
		GeneralBoardController.GetInstance ().ShowChangeBalance (win);
		
		yield return 0;
		while (CardController.IsFalling()) {
			yield return 0;
		}
		if (gameObject.activeInHierarchy) {
			string strWin = "+" + AppUtils.FormatMoney (win, true);
			WinLb.text = strWin;
			WinLb.gameObject.SetActive (true);
			HOTween.To (WinLb.transform, 
                    1.5f, 
                    new TweenParms ().Prop ("localPosition", new Vector3 (0, 122), true)
				.OnComplete (() => {
				WinLb.transform.localPosition = Vector3.zero;
				WinLb.gameObject.SetActive (false);
			}));
		}
		Aces.TurnWin (true);
		MoneyLb.text = AppUtils.FormatMoney (long.Parse (response.Data ["balance"]), true);
		GameController.showToast (string.Format (Localization.Get ("get_jack_pot"), win > -1 ? string.Format ("{0} {1}", win, moneyType) : string.Empty));
	}
	
	/// <summary>
	/// Handles both "start" (wait true, pausing 1.5 s so the falling cards show first) and
	/// "joinGame" (wait false). Labels are filled before the wait; bet info, clock and history only
	/// after the card stops.
	/// </summary>
	IEnumerator SetStart (ResponseBase response, bool wait = true)
	{
		yield return 0;
		JSONClass card = response.Data ["card"].AsObject;
		int number = card ["cardNumber"].AsInt;
		int type = card ["cardType"].AsInt;

		UDHistory.ClearHistory ();
		
		Bet1.isEnabled = false;
		Bet2.isEnabled = false;
		Bet3.isEnabled = false;
		Bet4.isEnabled = false;
		
		// set Playing status
		playing = response.Data ["playing"].AsBool;
		
		SessionLb.text = "Phiên: " + (string)response.Data ["session"];
		
		// set Money balance
		MoneyLb.text = AppUtils.FormatMoney (long.Parse (response.Data ["balance"]), true);
		PrizeSum.text = AppUtils.FormatMoney (long.Parse (response.Data ["prize"]), true);
		
		if (wait)
			yield return new WaitForSeconds (1.5f);
		
		CardController.Stop (number, type);
		while (CardController.IsFalling()) {
			yield return 0;
		}
		// If the server reports no round in play, the board returns to idle and the rest of the
		// reply is not read.
		if (!playing) {
			restart ();
			yield break;
		}
		
		int ACount = response.Data ["ACount"].AsInt;
		
		// show info
		BetUpInfo.text = AppUtils.FormatMoney (long.Parse (response.Data ["winUp"]), true);
		BetDownInfo.text = AppUtils.FormatMoney (long.Parse (response.Data ["winDown"]), true);
		
		Clock.StartCountDown (response.Data ["time"].AsInt);
		
		CurrentBetInfo.text = AppUtils.FormatMoney (long.Parse (response.Data ["currentBet"]), true);
		
		UDHistory.SetHistory (response.Data ["history"].AsArray);
		
		// Number 1 rules out the up bet and number 2 the down bet; the disabled button is shown in
		// its hover state and its payout label is cleared.
		if (number == 1) {
			BetUpBtn.isEnabled = false;
			BetUpBtn.state = UIButtonColor.State.Hover;
			BetUpInfo.text = string.Empty;
		} else {
			BetUpBtn.isEnabled = true;
		}	
		if (number == 2) {
			BetDownBtn.isEnabled = false;			
			BetDownBtn.state = UIButtonColor.State.Hover;
			BetDownInfo.text = string.Empty;
		} else {			
			BetDownBtn.isEnabled = true;
		}
		
		// Three or more aces light the win marker.
		Aces.TurnWin (ACount >= 3);
		Aces.TurnA (ACount);
		
		allowAction = true;
		
		// Cashing out is offered only when the server history holds more than one card; otherwise
		// the NewRound button stays off.
		if (UDHistory.Size > 1) {
			NewRoundBtn.isEnabled = true;
			NewRoundLb.text = Localization.Get ("stop_playing");
		} else {
			NewRoundBtn.isEnabled = false;
		}
	}
	
	IEnumerator SetResult (ResponseBase response)
	{
		// Everything is read before the 1 s wait, so the response is only consulted up front.
		int result = response.Data ["result"].AsInt;
		JSONNode cBet = response.Data ["currentBet"];
		int ACount = response.Data ["ACount"].AsInt;
		
		JSONClass card = response.Data ["card"].AsObject;
		int number = card ["cardNumber"].AsInt;
		int type = card ["cardType"].AsInt;
		
		yield return new WaitForSeconds (1);
		
		CardController.Stop (number, type);
		while (CardController.IsFalling()) {
			yield return 0;
		}
		
		// show info
		BetUpInfo.text = AppUtils.FormatMoney (long.Parse (response.Data ["winUp"]), true);
		BetDownInfo.text = AppUtils.FormatMoney (long.Parse (response.Data ["winDown"]), true);
		PrizeSum.text = AppUtils.FormatMoney (long.Parse (response.Data ["prize"]), true);
		Aces.TurnA (response.Data ["ACount"].AsInt);
		Clock.StartCountDown (response.Data ["time"].AsInt);
		
		UDHistory.SetHistory (response.Data ["history"].AsArray);
		
		if (number == 1) {
			BetUpBtn.isEnabled = false;
			BetUpBtn.state = UIButtonColor.State.Hover;
			BetUpInfo.text = string.Empty;
		} else {
			BetUpBtn.isEnabled = true;
		}	
		if (number == 2) {
			BetDownBtn.isEnabled = false;			
			BetDownBtn.state = UIButtonColor.State.Hover;
			BetDownInfo.text = string.Empty;
		} else {			
			BetDownBtn.isEnabled = true;
		}
		
		NewRoundBtn.isEnabled = true;
		NewRoundLb.text = Localization.Get ("stop_playing");
		// A result of -1 or below ends the round through restart, which overrides the
		// "stop_playing" label set just above. Otherwise the current bet is updated from the
		// reply.
		if (result > -1) {
			CurrentBetInfo.text = AppUtils.FormatMoney (long.Parse ((string)cBet), true);
		} else {
			restart ();
		}
		
		allowAction = true;
	}
	
	IEnumerator SetPrize (ResponseBase response)
	{
		while (CardController.IsFalling()) {
			yield return 0;
		}
		PrizeSum.text = moneyType == TypeMoney.Gold ? AppUtils.FormatMoney (long.Parse (response.Data ["amountGold"]), true) : AppUtils.FormatMoney (long.Parse (response.Data ["amountZen"]), true);
	}
	
	/// <summary>
	/// Returns the board to idle: zeroes the bet labels, hides aces, stops the clock, and
	/// re-enables the stake toggles and both bet buttons. NewRound then offers "play".
	/// </summary>
	private void restart ()
	{
		CurrentBetInfo.text = "0";
		
		BetUpInfo.text = "0";
		
		BetDownInfo.text = "0";
		
		Aces.TurnA (0);
		Aces.TurnWin (false);
		Clock.Stop ();
		
		NewRoundBtn.isEnabled = true;
		NewRoundLb.text = Localization.Get ("play");
		
		allowAction = true;
		
		playing = false;
		
		Bet1.isEnabled = true;
		Bet2.isEnabled = true;
		Bet3.isEnabled = true;
		Bet4.isEnabled = true;
		
		CardController.Stop (0, 0);
		
		BetUpBtn.isEnabled = true;
		BetDownBtn.isEnabled = true;
	}
	
	/// <summary>
	/// Every outgoing request goes through this 0.1 s delay on the parent behaviour.
	/// </summary>
	private IEnumerator delayRequest (float second, RequestBase request)
	{
		yield return new WaitForSeconds (second);
		UpDownNetwork.SendResquest (request);
	}
	
	public void Close ()
	{
		OnCloseGame ();
	}
	
	public void OnCloseGame ()
	{
		// The activeSelf check means a repeated close does not call hideMark again.
		if (!gameObject.activeSelf)
			return;
		
		gameObject.SetActive (false);
		
		MiniGameManager.Instance.MiniGameObject.hideMark ();
	}
	
	public void BetUp ()
	{
		if (allowAction && playing) {
			RequestBase request = new RequestBase ();
			request.Data ["codeRun"] = "bet";
			request.Data ["up"] = new JSONData (true);
			
			// The cards start falling at once, before the request is sent, and the clock is
			// stopped so a timeout can't place a second bet; allowAction stays false until
			// SetResult or restart.
			CardController.DoFall ();
			
			Clock.Stop ();
			
			getParentBehavior ().StartCoroutine (delayRequest (0.1f, request));
			
			allowAction = false;
			
			BetUpBtn.isEnabled = false;
		}
	}
	
	public void BetDown ()
	{
		if (allowAction && playing) {
			RequestBase request = new RequestBase ();
			request.Data ["codeRun"] = "bet";
			request.Data ["up"] = new JSONData (false);
			
			CardController.DoFall ();
			
			Clock.Stop ();
			
			getParentBehavior ().StartCoroutine (delayRequest (0.1f, request));
			
			allowAction = false;
			
			BetDownBtn.isEnabled = false;
		}
	}
	
	/// <summary>
	/// Acts as a toggle. While playing it asks the server to end the round; otherwise it checks the
	/// balance, asks to start, and starts the card animation. Example: a startBet of 50000 with
	/// 30000 Gold shows "not_enough_money" and sets allowAction back so the player can retry.
	/// </summary>
	public void NewRound ()
	{
		if (allowAction) {
			
			allowAction = false;
			
			if (playing) {
				
				RequestBase request = new RequestBase ();
				request.Data ["codeRun"] = "endRound";
				request.Data ["startBet"] = startBet.ToString ();
				getParentBehavior ().StartCoroutine (delayRequest (0.1f, request));
				
			} else {
				
				if (moneyType == TypeMoney.Gold) {
					if (startBet > Mine.Gold) {
						allowAction = true;
						GameController.showToast (Localization.Get ("not_enough_money"));
						return;
					}
				} else {
					if (startBet > Mine.Zen) {
						allowAction = true;
						GameController.showToast (Localization.Get ("not_enough_money"));
						return;
					}
				}
				
				RequestBase request = new RequestBase ();
				request.Data ["codeRun"] = "start";
				
				request.Data ["startBet"] = startBet.ToString ();
				
				CurrentBetInfo.text = AppUtils.FormatMoney (startBet, true);
				getParentBehavior ().StartCoroutine (delayRequest (0.1f, request));
				
				CardController.ShowCard ();
				
				CardController.DoFall ();
				
				Bet1.isEnabled = false;
				Bet2.isEnabled = false;
				Bet3.isEnabled = false;
				Bet4.isEnabled = false;
			}
			
			// The button stays off until SetStart, SetResult or restart decides its state.
			NewRoundBtn.isEnabled = false;
		}
	}
	
	public void BetSlotSelect1 ()
	{
		// The check means only a toggle that is on sets the stake, whichever toggle's callback
		// fires.
		if (Bet1.GetComponent<UIToggle> ().value)
			startBet = 1000;
	}
	
	public void BetSlotSelect2 ()
	{
		if (Bet2.GetComponent<UIToggle> ().value)
			startBet = 10000;
	}
	
	public void BetSlotSelect3 ()
	{
		if (Bet3.GetComponent<UIToggle> ().value)
			startBet = 50000;
	}
	
	public void BetSlotSelect4 ()
	{
		if (Bet4.GetComponent<UIToggle> ().value)
			startBet = 100000;
	}

	/// <summary>
	/// True for 0.5 s after a change request; while playing, it turns away a second request inside
	/// that window.
	/// </summary>
	bool notAllowChangeMoney;
	
	public void ChangeMoney ()
	{
		if (playing && notAllowChangeMoney) {
			GameController.showToast (Localization.Get ("cannot_change_money_while_playing"));
			return;
		}
		// Asks for the other currency; moneyType itself changes only when the server's
		// "changeMoney" reply arrives.
		TypeMoney t = TypeMoney.Gold;
		if (moneyType == TypeMoney.Gold)
			t = TypeMoney.Zen;
		
		RequestBase request = new RequestBase ();
		request.Data ["codeRun"] = "changeMoney";
		
		request.Data ["moneyType"] = new JSONData ((int)t);
		
		getParentBehavior ().StartCoroutine (delayRequest (0.1f, request));
		
		notAllowChangeMoney = true;
		
		getParentBehavior ().StartCoroutine (enableChangeMoney ());
	}
	
	private IEnumerator enableChangeMoney ()
	{
		yield return new WaitForSeconds (0.5f);
		notAllowChangeMoney = false;
	}
	
	public void OpenRanking ()
	{
		PopUpRanking.show (0);
	}
	
	public void OpenInfo ()
	{
		PopUpHistory.show (0);
	}
	
	public void OpenHelp ()
	{
	}
	
	public UpDownRanking PopUpRanking;
	
	public UpDownHistory PopUpHistory;
	
	public LinearTutorial Tutorial;
}
