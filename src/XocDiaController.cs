/*
 * Drives the XOC_DIA board UI from server messages. onTurn routes each response, either by its
 * codeRun field or as a raw "bet" payload, to handlers that update gameState, the dealer id, the
 * BetSlots, BatDia and player balances. The local player's actions (CancelBet, CancelDealer,
 * ReBet, BetX2, RegisterDealer) send RequestBase messages through NetworkSender or change local
 * slot state. They are gated by IsBetState and CurrentPlayerIsDealer, which read the gameState and
 * dealerId fields those handlers keep current. A "tableInfo" message rebuilds the whole table over
 * several frames, and match results play out as timed coroutine steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using System.Linq;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;

public class XocDiaController: BaseBoardController {
	/// <summary>
	/// Static handle set in Awake and cleared in OnDestroy; IsBetState reads gameState through it
	/// rather than through this.
	/// </summary>
	public static XocDiaController Instance;
	public BatDiaController BatDia;
	public BetSlot[] BetSlots;
	public Photon.LoadBalancing.ObneLio.Games.XocDiaState gameState;
	public CoinController[] CoinBtn;
	private CoinController currentCoinSelected;
	/// <summary>
	/// Default chip values; updateTable replaces the array with the server's "coinValue" list,
	/// whose length may differ from CoinBtn.
	/// </summary>
	public long[] CoinValue = {1000, 5000, 10000, 50000, 100000};
	/// <summary>
	/// Lets the invite tutorial start once per enable: onBoardInfosResponse clears it when it
	/// starts the tutorial, and OnDisable sets it again.
	/// </summary>
	private bool checkTutorial = true;

	public UIButton HuyCuocBtn;
	public UIButton HuyCaiBtn;
	public UIButton DatLaiBtn;
	public UIButton DatX2Btn;
	public UIButton DealerBtn;

	/// <summary>
	/// Id of the current dealer, or -1 when there is none; written only by setDealer and compared
	/// with Mine.Id by CurrentPlayerIsDealer.
	/// </summary>
	private int dealerId = -1;
	public HistoryController HistoryController;
	public XocdiaTutorial Tutorial;

	void Awake() {
		Instance = this;
		GameId = GameCode.XOC_DIA;
	}

	protected override void init () {
		base.init ();
		Inited = true;
	}

	void OnDestroy() {
		Instance = null;
	}

	void OnEnable() {
		StartCoroutine(DisableBtnReady());
		GeneralBoardController.HideJackPot ();
		for (int i = 0, count = BetSlots.Length; i < count; i++) {
			BetSlots [i].SetWin (false);
		}
	}

	void OnDisable() {
		// Undoes what DisableBtnReady did, putting the shared ready button back at its origin and
		// showing it again.
		GeneralBoardController.btnReady.transform.localPosition = Vector3.zero;
		GeneralBoardController.btnReady.SetActive(true);
		GeneralBoardController.ShowJackPot ();
		checkTutorial = true;
		foreach (var b in BetSlots) {
			b.Reset ();
		}
	}

	/// <summary>
	/// Keeps one coin active by deactivating the previous one first; then every slot takes the new
	/// coin's Amount and Index, so later bets on any slot use this coin.
	/// </summary>
	public void SelectCoin(CoinController cc) {
		if (currentCoinSelected != null) {
			currentCoinSelected.Deactive ();
		}
		currentCoinSelected = cc;
		currentCoinSelected.Active ();
		foreach (var b in BetSlots) {
			b.Amount = currentCoinSelected.Amount;
			b.CurrentChipType = cc.Index;
		}
	}

	IEnumerator DisableBtnReady() {
		// Waits one frame before hiding the ready button, so the change lands after the frame in
		// which the board was enabled; the button is also moved far off screen (y = 10000).
		yield return 0;
		GeneralBoardController.btnReady.SetActive (false);
		GeneralBoardController.btnReady.transform.localPosition = new Vector3 (0, 10000f);
		// Requires CoinBtn to have at least one entry.
		SelectCoin (CoinBtn [0]);
	}

	public override void onBoardInfosResponse (OperationResponse operation_response) {
		base.onBoardInfosResponse (operation_response);

		for (int i = 0; i < BetSlots.Length; i++) {
			BetSlots [i].SetSlotEnable (true);
		}

		// Stays true unless the local player's id is found in ListPlayers; the tutorial starts
		// only for a player already in the list.
		var isNewGuy = true;
		for (int i = 0, count = ListPlayers.Count; i < count; i++) {
			if (ListPlayers [i] != null) {
				var p = ListPlayers [i];
				p.setOwner (false);
				((XocDiaPlayerController)p).SetDealer (false);
				if (Mine.Id == p.Id) {
					isNewGuy = false;
				}
			}
		}

		HistoryController.ClearHistory ();
		gameState = XocDiaState.Empty;
		BatDia.Reset ();
		HuyCuocBtn.isEnabled = false;
		DatX2Btn.isEnabled = false;
		DatLaiBtn.isEnabled = false;

		if (!isNewGuy && checkTutorial) {
			checkTutorial = false;
			this.Tutorial.StartInviteTutorial (this.ListPlayers);
		}
	}

	/// <summary>
	/// Betting is open in Bet and also in PostDealerSellSlot, which onTurn routes into the Bet
	/// handling by goto.
	/// </summary>
	public bool IsBetState() {
		return XocDiaController.Instance.gameState == XocDiaState.Bet || XocDiaController.Instance.gameState == XocDiaState.PostDealerSellSlot;
	}

	public void CancelBet() { 
		// Disabled before the check, so a click always greys HuyCuocBtn even when no request is
		// sent.
		HuyCuocBtn.isEnabled = false;
		if (IsBetState() && !CurrentPlayerIsDealer()) {
			var request = new RequestBase();
			request.Data ["codeRun"] = "cancelBet";
			NetworkSender.SendResquest(request);
		}
	}

	public void CancelDealer() {
		HuyCaiBtn.isEnabled = false;
		if (CurrentPlayerIsDealer()) {
			var request = new RequestBase();
			request.Data ["codeRun"] = "cancelDealer";
			NetworkSender.SendResquest(request);
		}
	}

	/// <summary>
	/// Replays last round's bets in BetSlots order, debiting the shown balance before each Rebet.
	/// It stops at the first slot whose last bet exceeds what is left: with balance 6000 and last
	/// bets 5000, 2000, 1000, the first slot is rebet (1000 left) and the loop ends at the second.
	/// </summary>
	public void ReBet() {
		var bp = getPlayerById (Mine.Id);
		DatLaiBtn.isEnabled = false;
		if (bp != null && IsBetState() && !CurrentPlayerIsDealer()) {
			foreach (var b in BetSlots) {
				if (bp.Balance >= b.GetLastPlayerBetAmount()) {
					bp.Balance -= b.GetLastPlayerBetAmount();
					bp.setBalance (bp.Balance);
					b.Rebet ();
				} 
				else {
					break;
				}
			}
		} 
	}

	/// <summary>
	/// Bets each slot's current user amount again, debiting the balance locally. Slots already at
	/// their per-user maximum are skipped and the loop goes on; a slot whose amount exceeds the
	/// remaining balance ends the loop.
	/// </summary>
	public void BetX2() {
		var bp = getPlayerById (Mine.Id);
		DatX2Btn.isEnabled = false;
		if (bp != null && IsBetState() && !CurrentPlayerIsDealer()) {
			foreach (var b in BetSlots) {
				if (bp.Balance >= b.GetUserBetAmount()) {
					if (b.IsLessThanMaxPerUser()) {
						bp.Balance -= b.GetUserBetAmount();
						bp.setBalance (bp.Balance);
						b.BetX2 ();
					}
				} else {
					break;
				}
			}
		}
		// DatX2Btn comes back after 0.5 s, and only if betting is still open and the player is not
		// the dealer.
		StartCoroutine (ReenableBetX2 ());
	}

	IEnumerator ReenableBetX2() {
		yield return new WaitForSeconds (0.5f);
		if (IsBetState() && !CurrentPlayerIsDealer ()) {
			DatX2Btn.isEnabled = true;
		}
	}

	public bool CurrentPlayerIsDealer() {
		return dealerId == Mine.Id;
	}

	/// <summary>
	/// Rebuilds the table from a full snapshot: state, countdown, cleared slots and dealer first;
	/// then, a frame later, coin values and slot totals and maxima; then per-user bets and the dice
	/// chips; and last a history request.
	/// </summary>
	IEnumerator updateTable(ResponseBase response) {
		var slots = response.Data ["slots"].AsArray;
		var coinValue = response.Data ["coinValue"].AsArray;
		var betDetails = response.Data ["betDetails"].AsArray;
		var dId = response.Data ["dealer"].AsInt;
		var chips = response.Data ["chips"].AsArray;
		var _gameState = (XocDiaState)response.Data ["gameState"].AsInt;
		// The time is truncated to whole seconds, and a countdown starts only when it is positive,
		// e.g. 4.7 gives 4 and 0.6 gives none.
		var time = (int)response.Data ["time"].AsFloat;
		if (time > 0) {
			BatDia.StartCountDown (time);
		}
		gameState = _gameState;

		for (var i = 0; i < BetSlots.Length; i++) {
			BetSlots [i].ClearSlot ();
		}

		setDealer (dId);
		yield return 0;

		// The array takes the server's length; with 6 values and 5 buttons the sixth value is
		// stored but shown on no button, and with fewer values the extra buttons keep their old
		// ones.
		CoinValue = new long[coinValue.Count];
		for (var i = 0; i < CoinValue.Length; i++) {
			CoinValue [i] = long.Parse (coinValue [i]);
			if (CoinBtn.Length > i) {
				CoinBtn [i].SetValue (CoinValue [i]);
			}
		}

		// Re-selecting the first coin pushes its updated Amount to every slot.
		SelectCoin (CoinBtn [0]);

		for (var i = 0; i < slots.Count; i++) {
			var data = slots [i].AsObject;
			// The server's slotId is used directly as an index into BetSlots.
			var slot = BetSlots [data ["slotId"].AsInt];
			slot.SetTotalBet (long.Parse(data ["totalBet"]));
			slot.MaxBetPerUser = long.Parse (data ["max"]);
		}

		yield return 0;

		for (int i = 0; i < betDetails.Count; i++) {
			var data = betDetails [i].AsObject;
			var slot = BetSlots [data ["slotId"].AsInt];
			slot.SetBet (data ["uid"].AsInt, long.Parse (data ["bet"]));
		}

		// Chips already present mean the dish result is known, so the dish is shown open at once
		// instead of animated.
		if (chips.Count > 0) {
			BatDia.SetChip (chips);
			BatDia.ForceOpenBat ();
		}

		yield return 0;

		// Sent after the rebuild; the "getHistory" reply is handled in onTurn.
		var history = new RequestBase ();
		history.Data ["codeRun"] = "getHistory";
		NetworkSender.SendResquest (history);
	}

	/// <summary>
	/// Clears every dealer marker, then stores the new id and refreshes the controls. With no
	/// dealer (-1), DealerBtn is shown outside PostBet and the local player loses board ownership.
	/// Otherwise DealerBtn is hidden, the dealer's avatar is marked, and HuyCaiBtn is enabled
	/// outside PostBet only when the local player is the dealer.
	/// </summary>
	void setDealer(int dId) {
		foreach (var p in ListPlayers) {
			((XocDiaPlayerController)p).SetDealer (false);
		}

		dealerId = dId;
		if (dealerId == -1) {
			if (gameState != XocDiaState.PostBet) {
				DealerBtn.gameObject.SetActive (true);
				DealerBtn.isEnabled = true;
			}
			HuyCaiBtn.isEnabled = false; 
			Mine.IsBoardOwner = false;
		} else {
			DealerBtn.gameObject.SetActive (false);
			var p = getPlayerById (dealerId);
			if (p != null) {
				((XocDiaPlayerController)p).SetDealer (true);
			}
			if (gameState != XocDiaState.PostBet) {
				HuyCaiBtn.isEnabled = CurrentPlayerIsDealer (); 
			}
			if (CurrentPlayerIsDealer ()) {
				Mine.IsBoardOwner = true;
			}
		}
	}

	/*
	 *  OP codes: 
	 *  + 1: type of response
	 *  + 2: success
	 *  + 3: user id
	 *  + 4: slot id
	 *  + 5: amount
	 *  + 6: user total bet
	 *  + 7: total bet in slot
	 *  + 8: user_gold
	 *  + 9: user_zen
	 *  + 10: user_balance
	 */
	bool handleRawBetResponse (OperationResponse operation_response) {
		// Handles the non-JSON bet payload, where key 1 is the string "bet" and keys 2 to 10 hold
		// the fields listed above. Every path returns false, so onTurn always goes on to its JSON
		// check.
		if (operation_response [1] is string) {
			var type = operation_response [1] as string;
			if (type.Equals ("bet")) {
				var success = (bool)operation_response [2];
				var uid = (int)operation_response [3];
				var slotId = (int)operation_response [4];
				var amount = (long)operation_response [5];
				var userBet = (long)operation_response [6];
				var totalBet = (long)operation_response [7];
				var userGold = (long)operation_response [8];
				var userZen = (long)operation_response [9];
				var userBalance = (long)operation_response [10];

				if (success) {
					// A successful bet by anyone enables HuyCuocBtn and DatX2Btn for non-dealers
					// and closes DatLaiBtn.
					HuyCuocBtn.isEnabled = !CurrentPlayerIsDealer();
					DatX2Btn.isEnabled = !CurrentPlayerIsDealer();
					DatLaiBtn.isEnabled = false;
					try {
						var player = getPlayerById (uid);
						// The local player's own chips are already on the slot, so only the
						// server's per-user total is applied; other players' chips are animated
						// from their avatar.
						if (uid == Mine.Id) {
							BetSlots [slotId].SetUserBet (userBet);
							if (player != null) {
								player.setBalance (userBalance);
							}
						} else if (player != null) {
							BetSlots [slotId].PlayerBet (player.Avatar.transform.position, uid, amount);
							player.setBalance (userBalance);
						}
						BetSlots [slotId].SetTotalBet (totalBet);
					} catch (Exception e) {
						Debug.LogError (e);
					}
				} else {
					try {
						// On a refused bet the local chip is taken back and the user bet reset to
						// the server's figure.
						if (uid == Mine.Id) {
							BetSlots [slotId].SetUserBet (userBet);
							BetSlots [slotId].ReturnRefusedChip ();
						}
						BetSlots [slotId].SetTotalBet (totalBet);
						var player = getPlayerById (uid);
						if (player != null) {
							player.setBalance (userBalance);
						}
					} catch (Exception e) {
						Debug.LogError (e);
					}
				}
			}
		}
		return false;
	}

	public override void onTurn (OperationResponse operation_response) {
		if (handleRawBetResponse (operation_response)) {
			return;
		}

		if (!NetworkSender.IsJsonMessage(operation_response)) {
			return;
		}

		ResponseBase res = NetworkSender.GetResponse (operation_response);
		int reqId = res.Data ["reqId"].AsInt;

		// Messages without the raw bet form must be JSON, and are dispatched on their codeRun
		// string.
		switch ((string)res.Data["codeRun"]) {

		case "tableInfo":
			StartCoroutine (updateTable (res));
			// Also re-hides the ready button and reselects the first coin.
			StartCoroutine (DisableBtnReady ());
			break;
		
		case "gameState":
			// Set before the inner switch, so IsBetState and setDealer see the new state.
			gameState = (XocDiaState)res.Data ["gameState"].AsInt;
			int stateCountDown = (int)res.Data ["time"].AsFloat;
			if (stateCountDown > 0) {
				BatDia.StartCountDown (stateCountDown);
			}

			switch (gameState) {
			case XocDiaState.Empty:
				break;

			case XocDiaState.PreShakeDish:
				// A new round starts: dish restored, betting buttons off, every slot reopened and
				// the dealer taken from the message.
				BatDia.RestoreBat ();
				HuyCuocBtn.isEnabled = false;
				DatX2Btn.isEnabled = false;
				DatLaiBtn.isEnabled = false;
				for (int i = 0; i < BetSlots.Length; i++) {
					BetSlots [i].SetSlotEnable (true);
				}

				try {
					int dId = res.Data ["dealer"].AsInt;
					setDealer (dId);
				} catch {
					Debug.LogError ("Error while setting dealer");
				}
				break;

			case XocDiaState.ShakeDish:
				BatDia.ShakeBatProcedure ();
				break;

			case XocDiaState.PostShakeDish:
				break;

			case XocDiaState.PreBet:
				// With no dealer, slots from index 2 onward are disabled and only the first two
				// stay open.
				if (dealerId < 0) {
					for (int i = 2; i < BetSlots.Length; i++) {
						BetSlots [i].SetSlotEnable (false);
					}
				}
				break;

			case XocDiaState.PostDealerSellSlot:
				// Sold slots are closed, buy and sell buttons removed, refunded slots return their
				// chips, and balances are updated before falling into the Bet handling.
				for (int i = 0; i < BetSlots.Length; i++) {
					if (BetSlots [i].isSold) {
						BetSlots [i].SetSlotEnable (false);
					}
					BetSlots [i].DisableBuySellBtn ();
				}
				var returnSlots = res.Data ["refundSlot"].AsArray;

				for (int i = 0, count = returnSlots.Count; i < count; i++) {
					var slot = returnSlots [i].AsObject;
					int slotId = slot ["slotId"].AsInt;
					BetSlots [slotId].ReturnChipToPlayer ();
				}

				var moneyUpdate = res.Data ["moneyUpdate"].AsArray;
				updateUserMoney (moneyUpdate);

				goto case XocDiaState.Bet;

			case XocDiaState.Bet:
				// HuyCuocBtn and DatX2Btn start off and are turned on by a successful bet reply; a
				// non-dealer gets DatLaiBtn if any slot can rebet.
				if (CurrentPlayerIsDealer ()) {
					HuyCuocBtn.isEnabled = false;
					DatX2Btn.isEnabled = false;
					DatLaiBtn.isEnabled = false;
				} else {
					HuyCuocBtn.isEnabled = false;
					DatX2Btn.isEnabled = false;
					foreach (var slot in BetSlots) {
						if (slot.CanRebet ()) {
							DatLaiBtn.isEnabled = true;
							break;
						}
					}
				}
				break;

			case XocDiaState.PostBet:
				HuyCuocBtn.isEnabled = false;
				DatX2Btn.isEnabled = false;
				DatLaiBtn.isEnabled = false;
				var new_dId = res.Data ["dealer"].AsInt;
				setDealer (new_dId);
				// Each slot saves its player bet amounts at the close of betting.
				foreach (var b in BetSlots) {
					b.SavePlayerBetAmount ();
				}

				break;

			case XocDiaState.PreDealerSellSlot:
				break;

			case XocDiaState.DealerSellSlot:
				for (var i = 0; i < BetSlots.Length; i++) {
					// Sale flags are reset for every slot each round; only the local dealer gets a
					// sell button, and only on slots with bets.
					if (CurrentPlayerIsDealer() && BetSlots [i].TotalBet > 0) {
						BetSlots [i].EnableSellBtn ();
					}
					BetSlots [i].noOneBuyThisSlot = false;
					BetSlots [i].isSold = false;
				}
				break;

			case XocDiaState.PreOpenDish:
				var hasBalance = res.Data ["hasBalance"].AsBool;
				// When balancing happened, one slot is rewritten: each listed player's amount via
				// FakeBalance, the local user bet, then the slot total and balances.
				if (hasBalance) {
					var balance = res.Data ["balanceResult"].AsObject;
					var slotId = balance ["slotId"].AsInt;
					var keys = balance ["keys"].AsArray;
					var amounts = balance ["amounts"].AsObject;
					var playerFinalAmount = long.Parse (balance ["totalBet"]);
					var slot = BetSlots [slotId];
					for (int i = 0; i < keys.Count; i++) {
						var key = keys [i].AsInt;
						// The amounts object is keyed by the same strings as the keys array.
						var amo = amounts [keys [i]].AsObject;
						var amount = long.Parse (amo ["amount"]);
						if (key == Mine.Id) {
							var userBet = long.Parse (amo ["userBet"]);
							slot.SetUserBet (userBet);
						}
						slot.FakeBalance (key, amount);
					}
					slot.SetTotalBet (playerFinalAmount);
					var moneyUp = res.Data ["moneyUpdate"].AsArray;
					updateUserMoney (moneyUp);
				}
				break;


			case XocDiaState.OpenDish:
				BatDia.SetChip (res.Data ["chips"].AsArray);
				BatDia.OpenBatProcedure ();
				break;

			case XocDiaState.PostOpenDish:
				break;

			case XocDiaState.PreMatchResult:
				var result = res.Data ["slots"].AsArray;
				// Win highlights apply only when the server sends exactly one flag per slot;
				// otherwise none are set.
				if (BetSlots.Length == result.Count) {
					for (int i = 0, count = result.Count; i < count; i++) {
						BetSlots [i].SetWin (result [i].AsBool);
					}
				}
				break;

			case XocDiaState.MatchResult:
				// clear all slot highlight
				for (int i = 0, count = BetSlots.Length; i < count; i++) {
					BetSlots [i].SetWin (false);
				}
				var dealerWin = res.Data ["dealerWin"].AsArray;
				var playerWin = res.Data ["playerWin"].AsArray;
				var totalBets = res.Data ["slotBets"].AsArray;
				var moneyChange = res.Data ["moneyChange"].AsArray;
				var moneyUpd = res.Data ["moneyUpdate"].AsArray;

				// The arrays are read now and handed to the coroutine, which plays the payout over
				// about 4.5 s.
				StartCoroutine (MatchResult (dealerWin, playerWin, totalBets, moneyChange, moneyUpd));
				break;

			case XocDiaState.PostMatchResult:
				if (BetSlots != null) {
					for (int i = 0; i < BetSlots.Length; i++) {
						BetSlots [i].ClearSlot ();
					}
				}
				break;

			case XocDiaState.EndMatch:
				// History is refreshed at the end of every match.
				var h = new RequestBase ();
				h.Data ["codeRun"] = "getHistory";
				NetworkSender.SendResquest (h);
				break;
			default:
				break;
			}
			break;

		case "bet":
			// JSON form of the bet reply, handled like handleRawBetResponse but with fields read
			// by name.
			var success = res.Data ["ok"].AsBool;
			if (success) {
				HuyCuocBtn.isEnabled = !CurrentPlayerIsDealer();
				DatX2Btn.isEnabled = !CurrentPlayerIsDealer();
				DatLaiBtn.isEnabled = false;
				try {
					var uid = res.Data ["uid"].AsInt;
					var slotId = res.Data ["slotId"].AsInt;
					var userBet = long.Parse (res.Data ["userBet"]);
					var totalBet = long.Parse (res.Data ["totalBet"]);
					var userGold = long.Parse (res.Data ["userGold"]);
					var userZen = long.Parse (res.Data ["userZen"]);
					var userBalance = long.Parse (res.Data ["userBalance"]);
					var amount = long.Parse (res.Data ["amount"]);
					var player = getPlayerById (uid);
					if (uid == Mine.Id) {
						BetSlots [slotId].SetUserBet (userBet);
						if (player != null) {
							player.setBalance (userBalance);
						}
					} else if (player != null) {
						BetSlots [slotId].PlayerBet (player.Avatar.transform.position, uid, amount);
						player.setBalance (userBalance);
					}
					BetSlots [slotId].SetTotalBet (totalBet);
				} catch (Exception e) {
					Debug.LogError (e);
				}
			} else {
				try {
					var uid = res.Data ["uid"].AsInt;
					var slotId = res.Data ["slotId"].AsInt;
					var userBet = long.Parse (res.Data ["userBet"]);
					var totalBet = long.Parse (res.Data ["totalBet"]);
					var userGold = long.Parse (res.Data ["userGold"]);
					var userZen = long.Parse (res.Data ["userZen"]);
					var userBalance = long.Parse (res.Data ["userBalance"]);
					if (uid == Mine.Id) {
						BetSlots [slotId].SetUserBet (userBet);
						BetSlots [slotId].ReturnRefusedChip ();
					}
					BetSlots [slotId].SetTotalBet (totalBet);
					var player = getPlayerById (uid);
					if (player != null) {
						player.setBalance (userBalance);
					}
				} catch (Exception e) {
					Debug.LogError (e);
				}
			}
			break;

		case "cancelBet":
			var id = res.Data ["uid"].AsInt;
			// On ok each listed slot returns this uid's chips and takes its new total; the balance
			// is updated whether or not the cancel succeeded.
			if (res.Data ["ok"].AsBool) {
				try {
					var array = res.Data ["totalBets"].AsArray;
					for (int i = 0, count = array.Count; i < count; i++) {
						var node = array [i];
						int slotId = node ["slotId"].AsInt;
						long totalBet = long.Parse (node ["totalBet"]);
						BetSlots [slotId].ReturnChip (id);
						BetSlots [slotId].SetTotalBet (totalBet);
					}
				} catch {
					Debug.LogError("Error while canceling bet");
				}
			}
				
			var userGold1 = long.Parse (res.Data ["userGold"]);
			var userZen1 = long.Parse (res.Data ["userZen"]);
			var userBalance1 = long.Parse (res.Data ["userBalance"]);
			var player1 = getPlayerById (id);
			if (player1 != null) {
				player1.setBalance (userBalance1);
			}
			break;

		case "getHistory":
			var data = res.Data ["history"].AsArray;
			this.HistoryController.SetHistory (data);
			break;

		case "registerDealer":
			// Success hides DealerBtn; failure shows the server's err text.
			if (res.Data ["ok"].AsBool) {
				GameController.showToast (Localization.Get ("register_dealer_success"));
				DealerBtn.gameObject.SetActive (false);
			} else {
				GameController.showToast((string)res.Data["err"]);
			}
			break;

		case "setDealer":
			try {
				var newDealer = res.Data ["dealer"].AsInt;
				setDealer (newDealer);
			} catch {
				Debug.LogError ("Error while setting dealer");
			}
			break;

		case "cancelDealer":
			if (res.Data ["ok"].AsBool) {
				GameController.showMessage (Localization.Get("cancel_dealer_next_round"), null);
			} else {
				GameController.showToast((string)res.Data["err"]);
			}
			break;

		case "sellSlot":
			// Marks the slot as sold and waiting for a buyer; only non-dealers get a buy button.
			if (res.Data ["ok"].AsBool) {
				var slot = res.Data ["slotId"].AsInt;
				if (Mine.Id != dealerId) {
					BetSlots [slot].EnableBuyBtn ();
				}
				BetSlots [slot].noOneBuyThisSlot = true;
				BetSlots [slot].isSold = true;
			}
			break;

		case "buySlot":
			if (res.Data ["ok"].AsBool) {
				StartCoroutine (BuySlotEffect (res));
			}
			break;
		}
	}

	/// <summary>
	/// After one frame, closes the slot's buy and sell controls and marks it sold. If the buyer is
	/// on the board, their earlier chips go back, the new total and balance apply, and after 0.51 s
	/// the purchase is animated from their avatar.
	/// </summary>
	IEnumerator BuySlotEffect(ResponseBase response) {
		yield return 0;
		var slotId = response.Data ["slotId"].AsInt;
		var uid = response.Data ["uid"].AsInt;
		var gold = long.Parse (response.Data ["userGold"]);
		var zen = long.Parse (response.Data ["userZen"]);
		var userBalance = long.Parse (response.Data ["userBalance"]);
		var totalBet = long.Parse (response.Data ["totalBet"]);

		var slot = BetSlots [slotId];
		slot.DisableBuySellBtn ();
		slot.noOneBuyThisSlot = false;
		slot.isSold = true;

		var player = getPlayerById (uid);
		if (player != null) {
			slot.SlotOwnerName = player.Name;
			slot.SetTotalBet (totalBet);
			if (Mine.Id == uid) {
				slot.SetUserBet (0);
			}
			slot.ReturnChip (uid);
			player.setBalance (userBalance);
			yield return new WaitForSeconds (0.51f);
			slot.PlayerBuySlot (player.Avatar.transform.position);
		}
	}

	/// <summary>
	/// Timeline: slots the dealer won send chips to the dealer, 2 s; paid-out chips fly from the
	/// dealer into winning slots, 0.25 s; slot totals update, 1.75 s; all chips return to players,
	/// 0.5 s; results show and balances update.
	/// </summary>
	IEnumerator MatchResult(JSONArray dealerWin, JSONArray playerWin, JSONArray totalBets, JSONArray moneyChange, JSONArray moneyUpdate) {
		yield return 0;
		// dealer win slot
		for (int i = 0, n = dealerWin.Count; i < n; i++) {
			var item = dealerWin [i].AsObject;

			int slotId = item ["slotId"].AsInt;

			var did = item ["dealer"].AsInt;
			var dealerPlayer = did > -1 ? getPlayerById (did) : null;
			// With no dealer, or a dealer not on the board, DealerBtn's position stands in as the
			// chip target.
			var dealerPos = dealerPlayer != null ? dealerPlayer.Avatar.transform.position : DealerBtn.transform.position;
			BetSlots [slotId].SendAllChipToPlayer (dealerPos);
		}
		yield return new WaitForSeconds (2);

		// player win slot
		for (int i = 0, n = playerWin.Count; i < n; i++) {
			var item = playerWin [i].AsObject;

			var slotId = item ["slotId"].AsInt;
			var uid = item ["uid"].AsInt;
			var amount = long.Parse (item ["amount"]);
			var did = item ["dealer"].AsInt;
			var ppos = Vector3.zero;

			// Payouts come from the dealer's avatar when one is found, else from DealerBtn.
			if (did > -1) {
				var p = getPlayerById (did);
				if (p != null) {
					ppos = p.Avatar.transform.position;
				} else {
					ppos = DealerBtn.transform.position;
				}
				BetSlots [slotId].PlayerBet (ppos, uid, amount);
			} else {
				ppos = DealerBtn.transform.position;
				BetSlots [slotId].PlayerBet (ppos, uid, amount);
			}
		}

		yield return new WaitForSeconds (0.25f);

		// update total bets after match result
		for (int i = 0, n = totalBets.Count; i < n; i++) {
			var item = totalBets [i].AsObject;

			int slotId = item ["slotId"].AsInt;

			long totalBet = long.Parse (item ["totalBet"]);
			BetSlots [slotId].SetTotalBet (totalBet);
		}

		yield return new WaitForSeconds (1.75f);

		for (int i = 0, n = BetSlots.Length; i < n; i++) {
			BetSlots [i].ReturnChipToPlayer ();
		}

		yield return new WaitForSeconds (0.5f);

		for (int i = 0, n = moneyChange.Count; i < n; i++) {
			var item = moneyChange [i];

			int uid = item ["uid"].AsInt;
			var earn = long.Parse (item ["earn"]);
			// Players with zero earnings show no result; positive earnings give rank 0 and
			// negative rank 1, e.g. earn -3000 calls setResult(1, -3000).
			if (uid > -1 &&  earn != 0) {
				var player = getPlayerById (uid);
				if (player != null) {
					player.setResult (earn > 0 ? 0 : 1, earn);
				}
			}
		}

		updateUserMoney (moneyUpdate);
	}

	/// <summary>
	/// Applies each entry's userBalance, parsed as a long, to the matching player; uids not on the
	/// board are skipped.
	/// </summary>
	void updateUserMoney(JSONArray moneyUpdate) {
		for (int i = 0; i < moneyUpdate.Count; i++) {
			var item = moneyUpdate [i].AsObject;
			var uid = item ["uid"].AsInt;
			var gold = item ["userGold"];
			var zen = item ["userZen"];
			var userBalance = item ["userBalance"];
			var val = long.Parse (userBalance);
			var p = getPlayerById (uid);
			if (p != null) {
				p.setBalance (val);
			}
		}
	}

	public void RegisterDealer() {
		var request = new RequestBase();
		request.Data ["codeRun"] = "registerDealer";
		NetworkSender.SendResquest(request);
		// DealerBtn stays off after the request; setDealer turns it back on while there is no
		// dealer outside PostBet.
		DealerBtn.isEnabled = false;
	}

	/// <summary>
	/// The response arrays line up with ListPlayerIds by index. For each player except Owner, the
	/// money effect plays at their own position for rank 0 and toward Owner otherwise; every player
	/// then gets a result, and balances are set.
	/// </summary>
	public IEnumerator onEndGame (OperationResponse operation_response) {
		// give money
		int[] rank_in_boards = (int[])operation_response [1];
		long[] balances = (long[])operation_response [2];
		long[] result_balances = (long[])operation_response [3];
		long[] chips = (long[])operation_response [4];
		for (int i = 0; i < rank_in_boards.Length; i++) {
			var player = getPlayerById (ListPlayerIds [i]);
			if (ListPlayerIds [i] != Owner.Id) {
				if (rank_in_boards [i] == 0) {
					player.MoneyEffect.onMove (player.gameObject.transform.position);
				} else {
					player.MoneyEffect.onMove (Owner.gameObject.transform.position);
				}
			}
			player.setResult (rank_in_boards [i], result_balances [i]);
		}
		setPlayerBalances (balances, chips);

		ListCardsArea.SetActive (false);

		// waiting
		var viewing = Mine.Status == PlayerStatus.VIEWING;

		yield return new WaitForSeconds (4.0f);

		if (!viewing) {
			onWait ();
		}
	}
}
