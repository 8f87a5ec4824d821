/*
 * Drives the client side of a mini-game board. Server replies reach OnOperationResponse with a
 * sub-operation code and go to handlers that read parameters by position into counters, balances
 * and stakes. Those values are written into widgets held by TaiXiuManager.Instance. Outgoing
 * requests (bet, currency switch, close) are built as byte-keyed dictionaries and passed to
 * MiniGameManager.SendMessage. The selected currency, curentTypeMoney, is shared by all of them:
 * it picks which of the paired Zen and Gold figures are shown and which replies are applied, so
 * response 400 sets it before calling onJoinGame.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using ExitGames.Client.Photon;
using photonChat;

/// <summary>
/// Implements IGame so the mini-game manager can route responses and close requests here; other
/// scripts reach it through the static Instance set in Awake.
/// </summary>
public class TaiXiuBoardController : MonoBehaviour, IGame
{
		/// <summary>
		/// Holds the last board whose Awake ran; a second instance would replace the first.
		/// </summary>
		public static TaiXiuBoardController Instance;
		/// <summary>
		/// Replaced by parameter 2 of each response 448 that carries it, then passed to
		/// onChiTietPhien.
		/// </summary>
		public object[] list_history;
		public TaiXiuRanking taiXiuRanking;
		public HistoryPlayerTX historyPlayerTx;
		public History100Phien _History100Phien;
		public List<int> listHistory100Phien = new List<int> ();
		//Hien thi lich su phien trong bảng thông tin
		private List<ItemInfoPhien> listHistoryPhien = new List<ItemInfoPhien> ();
		public int Code { get; set; }
		public string Name { get; set; }
		public bool Enable { get; set; }
		public int Sort { get; set; }
		public string Icon {
				get {
						return "icon_game_ba_cay";
				}
				set {
				}
		}
		
		/// <summary>
		/// Round state copied by onJoinGame; the Tai/Xiu counters come in Zen and Gold pairs, and
		/// only the pair matching curentTypeMoney is written to the UI.
		/// </summary>
		private int TimeCount{ get; set; }
		private long PhienId{ get; set; }
		private long NumberPlayerTaiZen{ get; set; }
		private long NumberPlayerXiuZen{ get; set; }
		private long TotalBetTaiZen{ get; set; }
		private long TotalBetXiuZen{ get; set; }
		private long NumberPlayerTaiGold{ get; set; }
		private long NumberPlayerXiuGold{ get; set; }
		private long TotalBetTaiGold{ get; set; }
		private long TotalBetXiuGold{ get; set; }
		/// <summary>
		/// Set to Zen on response 400, overridden by parameter 23 when present, and replaced by
		/// onChangeTypeMoney; KetQuaBet and responses 404 and 452 drop data sent for any other
		/// currency.
		/// </summary>
		public TypeMoney curentTypeMoney{ get; set; }
		public BetType curentBetType{ get; set; }
		public long valueBetTai { get; set; }
		public long valueBetXiu{ get; set; }
		public long  MoneyZen{ get; set; }
		public long MoneyGold{ get; set; }
		/// <summary>
		/// Dice faces are read from parameters 20 to 22 only in the WaitToOpen phase; in other
		/// phases they keep their previous values.
		/// </summary>
		private int xucxac1{ get; set; }
		private int xucxac2{ get; set; }
		private int xucxac3{ get; set; }
		/// <summary>
		/// Minimums come from parameters 15 and 16 of the join snapshot; before onJoinGame runs
		/// they are 0, so any non-negative stake within the balance passes the minimum check.
		/// </summary>
		private long BetZenMin{ get; set; }
		private long BetGoldMin{ get; set; }
		/// <summary>
		/// Not sent by the server: betTaiXiuRequest overwrites them with the current balance just
		/// before each check.
		/// </summary>
		private long BetZenMax{ get; set; }
		private long BetGoldMax{ get; set; }
		
		void	 Start ()
		{
				
		}

		/// <summary>
		/// Subscribed only while the board is active, and OnDisable removes the same handlers, so
		/// enable and disable cycles never add them twice.
		/// </summary>
		void OnEnable ()
		{
				Mine.OnZenChange += OnBalanceChangeTaiXiu;
				Mine.OnGoldChange += OnBalanceChangeTaiXiu;
		}

		void OnDisable ()
		{
				Mine.OnZenChange -= OnBalanceChangeTaiXiu;
				Mine.OnGoldChange -= OnBalanceChangeTaiXiu;
		}

		/// <summary>
		/// Runs before OnEnable and Start, so Instance and Code are set before any handler or
		/// request builder reads them.
		/// </summary>
		void Awake ()
		{
				Instance = this;
				this.Code = (int)GameCode.TAI_XIU;
		}

		void OnBalanceChangeTaiXiu ()
		{
				// Either event redraws with the balance of the selected currency, so a Gold change
				// while Zen is selected rewrites the label with the Zen value.
				TaiXiuManager.Instance.txMoneyInGame.text = Instance.curentTypeMoney == TypeMoney.Gold ? AppUtils.FormatMoney (Mine.Gold, true) : AppUtils.FormatMoney (Mine.Zen, true);
		}

		/// <summary>
		/// Parameter 1 is the amount shown for the side in parameter 2, and parameter 3 is the
		/// currency; a reply for a currency other than the one shown is dropped with no toast.
		/// </summary>
		public void KetQuaBet (OperationResponse operation_response)
		{
				long user_bet = (long)operation_response [1];
				BetType betType = (BetType)((int)operation_response [2]);
				TypeMoney typeerror = (TypeMoney)((int)operation_response [3]);
				if (typeerror == curentTypeMoney) {
						if (betType == BetType.TAI) {
								TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney (user_bet, true);
						} else {
								TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney (user_bet, true);
						}

						GameController.showToast (Localization.Get ("Thành Công"));
				}

		}

		/// <summary>
		/// Loads a full round snapshot, used on entering (400) and on refresh (401); parameters are
		/// unboxed directly, so a value boxed as a different numeric type throws an
		/// InvalidCastException.
		/// </summary>
		protected void onJoinGame (OperationResponse operation_response)
		{
				TimeCount = (int)operation_response [1];
				PhienId = (long)operation_response [2];
				NumberPlayerTaiZen = (long)operation_response [3];
				NumberPlayerXiuZen = (long)operation_response [4];
				TotalBetTaiZen = (long)operation_response [5];
				TotalBetXiuZen = (long)operation_response [6];
				NumberPlayerTaiGold = (long)operation_response [7];
				NumberPlayerXiuGold = (long)operation_response [8];
				TotalBetTaiGold = (long)operation_response [9];
				TotalBetXiuGold = (long)operation_response [10];
				MoneyZen = (long)operation_response [12];
				MoneyGold = (long)operation_response [13];
				BetZenMin = (long)operation_response [15];
				BetGoldMin = (long)operation_response [16];
				// The phase in parameter 14 chooses one of four display branches; a phase matching
				// none of them leaves the timer and dice widgets as they were.
				StatusWait status = (StatusWait)(int)operation_response [14];
				// The snapshot's balances replace the shared ones for both currencies, whichever
				// is selected.
				Mine.Zen = MoneyZen;
				Mine.Gold = MoneyGold;
				TaiXiuManager.Instance.txPhien.text = Localization.Get ("phien_") + PhienId.ToString ();
				// The other currency's pair stays only in the fields until the player switches.
				if (curentTypeMoney == TypeMoney.Zen) {
						TaiXiuManager.Instance.txTotalMoneyTai.text = AppUtils.FormatMoney (TotalBetTaiZen, true);
						TaiXiuManager.Instance.txTotalMoneyXiu.text = AppUtils.FormatMoney (TotalBetXiuZen, true);
						TaiXiuManager.Instance.txNumUserTai.text = "( " + AppUtils.FormatMoney (NumberPlayerTaiZen, true) + " )";
						TaiXiuManager.Instance.txNumUserXiu.text = "( " + AppUtils.FormatMoney (NumberPlayerXiuZen, true) + " )";
				} else if (curentTypeMoney == TypeMoney.Gold) {
						TaiXiuManager.Instance.txTotalMoneyTai.text = AppUtils.FormatMoney (TotalBetTaiGold, true);
						TaiXiuManager.Instance.txTotalMoneyXiu.text = AppUtils.FormatMoney (TotalBetXiuGold, true);
						TaiXiuManager.Instance.txNumUserTai.text = "( " + AppUtils.FormatMoney (NumberPlayerTaiGold, true) + " )";
						TaiXiuManager.Instance.txNumUserXiu.text = "( " + AppUtils.FormatMoney (NumberPlayerXiuGold, true) + " )";
				}
				// Dice are rolled visually with the faces from the snapshot while the countdown is
				// stopped and hidden.
				if (status == StatusWait.WaitToOpen) {
						//Toi gian phai open
						//Toi Thời gian quay xx

						xucxac1 = (int)operation_response [20];
						xucxac2 = (int)operation_response [21];
						xucxac3 = (int)operation_response [22];
						// The coroutine runs on this component while its handle is stored on the
						// manager; because it runs here, deactivating the board in OnCloseGame
						// also stops it.
						TaiXiuManager.Instance.quayXucXac = StartCoroutine (TaiXiuManager.Instance.QuayXucXac (xucxac1, xucxac2, xucxac3, 2, 0.1f));
						// The previous countdown is stopped before its label is hidden or
						// rewritten, so it no longer drives that label.
						if (TaiXiuManager.Instance.countDownTime != null) {
								StopCoroutine (TaiXiuManager.Instance.countDownTime);
						}
						TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive (false);
				} else if (status == StatusWait.WaitToCanKeo) {
						//Can keo
						TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive (true);
						TaiXiuManager.Instance.sprXucXacQuay.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac1.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac2.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac3.gameObject.SetActive (false);
						if (TaiXiuManager.Instance.countDownTime != null) {
								StopCoroutine (TaiXiuManager.Instance.countDownTime);
						}
						TaiXiuManager.Instance.txCountDownTime.text = "Cân kèo...";
				} else if (status == StatusWait.WaitToReturnResult) {
						//Tra thuong
						TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive (true);
						TaiXiuManager.Instance.sprXucXacQuay.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac1.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac2.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac3.gameObject.SetActive (false);
						if (TaiXiuManager.Instance.countDownTime != null) {
								StopCoroutine (TaiXiuManager.Instance.countDownTime);
						}
						TaiXiuManager.Instance.txCountDownTime.text = "Trả Thưởng...";
				} else if (status == StatusWait.WaitToBet) {
						// Stakes are cleared only when all four round totals are zero, meaning no
						// bet in either currency yet; a snapshot taken mid-round keeps the
						// displayed stakes.
						if (TotalBetTaiZen == 0 && TotalBetTaiGold == 0 && TotalBetXiuZen == 0 && TotalBetXiuGold == 0) {
								TaiXiuManager.Instance.txValueBetTai.text = "0";
								TaiXiuManager.Instance.txValueBetXiu.text = "0";
								TaiXiuManager.Instance.inputBetTai.value = "0";
								TaiXiuManager.Instance.inputBetXiu.value = "0";
								TaiXiuManager.Instance.inputBetTai.RemoveFocus ();
								TaiXiuManager.Instance.inputBetXiu.RemoveFocus ();
						}  
						TaiXiuManager.Instance.txTongDiemXX.text = "0";
						TaiXiuManager.Instance.sprXucXacQuay.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac1.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac2.gameObject.SetActive (false);
						TaiXiuManager.Instance.sprXucXac3.gameObject.SetActive (false);
						// Stops the scale tween and restores unit scale on both sides, so each
						// betting phase starts unscaled.
						TaiXiuManager.Instance.objTai.GetComponent<TweenScale> ().enabled = false;
						TaiXiuManager.Instance.objXiu.GetComponent<TweenScale> ().enabled = false;
						TaiXiuManager.Instance.objTai.transform.localScale = Vector3.one;
						TaiXiuManager.Instance.objXiu.transform.localScale = Vector3.one;
						TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive (true);
						if (TaiXiuManager.Instance.countDownTime != null) {
								StopCoroutine (TaiXiuManager.Instance.countDownTime);
						}
						// The countdown restarts from TimeCount (parameter 1) on every
						// betting-phase snapshot, so a refresh resynchronises the timer with the
						// server.
						TaiXiuManager.Instance.countDownTime = StartCoroutine (TaiXiuManager.Instance.countTime (TaiXiuManager.Instance.txCountDownTime, TimeCount));
				}
		
		}

		/// <summary>
		/// Checks a stake locally before sending. With BetZenMin 1000 and Mine.Zen 5000, 500 shows
		/// the minimum toast with 1000, 6000 shows zen_overflow, and 3000 is sent. Tai and Xiu run
		/// identical checks, and a side or currency outside those branches skips validation and is
		/// sent as is.
		/// </summary>
		public void betTaiXiuRequest (TypeMoney typeMoney, long valuebet, BetType betType)
		{
				if (betType == BetType.TAI) {
						if (typeMoney == TypeMoney.Zen) {
								BetZenMax = Mine.Zen;
								if (valuebet >= BetZenMin && valuebet <= BetZenMax) {	
										
								} else {
										if (valuebet < BetZenMin) {
												GameController.showToast (Localization.Get ("small_than_bet_min") + " " + BetZenMin.ToString ());
												return;
										}
										if (valuebet > BetZenMax) {
												GameController.showToast (Localization.Get ("zen_overflow"));
												return;
										}
								}
						} else if (typeMoney == TypeMoney.Gold) {
								BetGoldMax = Mine.Gold;
								if (valuebet >= BetGoldMin && valuebet <= BetGoldMax) {
												
								} else {
										if (valuebet < BetGoldMin) {
												GameController.showToast (Localization.Get ("small_than_bet_min") + " " + BetGoldMin.ToString ());
												return;
										}
										if (valuebet > BetGoldMax) {
												GameController.showToast (Localization.Get ("gold_overflow"));
												return;
										}
								}
						}
				} else if (betType == BetType.XIU) {
						if (typeMoney == TypeMoney.Zen) {
								BetZenMax = Mine.Zen;
								if (valuebet >= BetZenMin && valuebet <= BetZenMax) {	
												
								} else {
										if (valuebet < BetZenMin) {
												GameController.showToast (Localization.Get ("small_than_bet_min") + " " + BetZenMin.ToString ());
												return;
										}
										if (valuebet > BetZenMax) {
												GameController.showToast (Localization.Get ("zen_overflow"));
												return;
										}
								}
						} else if (typeMoney == TypeMoney.Gold) {
								BetGoldMax = Mine.Gold;
								if (valuebet >= BetGoldMin && valuebet <= BetGoldMax) {	
												
								} else {
										if (valuebet < BetGoldMin) {
												GameController.showToast (Localization.Get ("small_than_bet_min") + " " + BetGoldMin.ToString ());
												return;
										}
										if (valuebet > BetGoldMax) {
												GameController.showToast (Localization.Get ("gold_overflow"));
												return;
										}
								}
						}
				}

				MBetTaiXiu (typeMoney, valuebet, betType);
		}

		/// <summary>
		/// Does no validation itself, so any caller other than betTaiXiuRequest bypasses the
		/// minimum and balance checks; the stake goes under a literal key 2 rather than a PARAM
		/// constant.
		/// </summary>
		public void MBetTaiXiu (TypeMoney type, long valueBet, BetType betType)
		{
				Dictionary<byte,object> dataSend = new Dictionary<byte, object> ();
				dataSend [(byte)PARAM.TYPE_MONEY] = type;
				dataSend [(byte)2] = valueBet;
				dataSend [(byte)PARAM.BET_TYPE] = betType;
				dataSend [(byte)PARAM.GAME_ID] = Code;
				dataSend [(byte)PARAM.SUB_OP] = 445;
				MiniGameManager.SendMessage (dataSend);
		}

		/// <summary>
		/// Replaces both balances with the server's figures and writes both panel labels; unlike
		/// most handlers it is not filtered by the selected currency.
		/// </summary>
		public void KetThucPhienTaiXiu (OperationResponse operation_response)
		{
				long MyZen = (long)operation_response [1];
				long MyGold = (long)operation_response [2];
				Mine.Zen = MyZen;
				Mine.Gold = MyGold;
				PanelGeneral.Instance.lblBalanceZen.text = AppUtils.FormatMoney (MyZen, true);
				PanelGeneral.Instance.lblBalanceCoin.text = AppUtils.FormatMoney (MyGold, true);
		}

		/// <summary>
		/// All close logic, including its early returns, lives in OnCloseGame.
		/// </summary>
		public void btCloseTaiXiu ()
		{
				OnCloseGame ();
		}

		/// <summary>
		/// Sends the current selection with sub-operation 447; curentTypeMoney itself changes only
		/// when response 406 reaches onChangeTypeMoney.
		/// </summary>
		public void btChangeTypeMoney ()
		{
				Dictionary<byte,object> dataSend = new Dictionary<byte, object> ();
				dataSend [(byte)PARAM.GAME_ID] = Code;
				dataSend [(byte)PARAM.SUB_OP] = 447;
				dataSend [(byte)PARAM.TYPE_MONEY] = curentTypeMoney;
				MiniGameManager.SendMessage (dataSend);
		}

		public void OnEvent (EventData photonEvent)
		{
		}

		/// <summary>
		/// Opens the detail panel if hidden and stores index on ChiTietPhien before loadData, so
		/// response 448 can later reload the same entry through ctp.curentIndex.
		/// </summary>
		public void onChiTietPhien (object[] dataHistory, int index = 0)
		{
				if(!TaiXiuManager.Instance.objChiTietPhien.activeSelf){
						TaiXiuManager.Instance.objChiTietPhien.SetActive(true);
				}
				ChiTietPhien ctp=TaiXiuManager.Instance.objChiTietPhien.GetComponent<ChiTietPhien>();
				ctp.curentIndex=index;
				ctp.loadData(dataHistory,index);
		}

		/// <summary>
		/// Dispatches by sub-operation code and ignores unknown codes. Codes 407, 450, 451 and 452
		/// apply data without checking whether the board is active, and 452 is the one case that
		/// never calls GameController.onLoadComplete.
		/// </summary>
		public void OnOperationResponse (int subOperationCode, OperationResponse operationResponse)
		{
				switch (subOperationCode) {
				case 400:
						// Entering the game: every other registered game is closed first, then
						// this board is shown at zero position and unit scale.
						foreach (var g in MiniGameManager.Instance.Games.Values) {
								if (g.Code != Code) {
										g.OnCloseGame ();
								}
						}
						MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame> ().showBoard ((GameCode)Code);
						gameObject.transform.localPosition = Vector3.zero;
						gameObject.transform.localScale = new Vector3 (1, 1, 1);
						gameObject.SetActive (true);
						// Defaults to Zen and takes parameter 23 if sent; None is mapped back to
						// Zen, so a None selection never reaches the sprite branch or onJoinGame.
						curentTypeMoney = TypeMoney.Zen;
						if (operationResponse.Parameters.ContainsKey (23)) {
								curentTypeMoney = (TypeMoney)((int)operationResponse [23]);
						}
						if (curentTypeMoney == TypeMoney.None) {
								curentTypeMoney = TypeMoney.Zen;
						}
						if (curentTypeMoney == TypeMoney.Zen) {
								TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "zen1";
								TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton> ().normalSprite = "zen1";
						} else if (curentTypeMoney == TypeMoney.Gold) {
								TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "gold";
								TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton> ().normalSprite = "gold";
						}
						onJoinGame (operationResponse);
						TaiXiuManager.Instance.tutorial.StartTutorial ();
						GameController.onLoadComplete ();
						break;
				case 407:
						{
								// Carries the player's stakes for all four side and currency
								// combinations, of which only the selected currency's pair is
								// shown.
								long user_bettaizen = (long)operationResponse [(byte)1];
								long user_betxiuzen = (long)operationResponse [(byte)2];
								long user_bettaigold = (long)operationResponse [(byte)3];
								long user_betxiugold = (long)operationResponse [(byte)4];
								if (curentTypeMoney == TypeMoney.Zen) {
										TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney (user_bettaizen, true);
										TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney (user_betxiuzen, true);
								} else if (curentTypeMoney == TypeMoney.Gold) {
										TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney (user_bettaigold, true);
										TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney (user_betxiugold, true);
								}
								GameController.onLoadComplete ();

						}
						break;
				case 401:
						// A refresh arriving while the board is hidden is dropped, so stored round
						// state stays as it was until the next snapshot.
						if (gameObject.active) {
								onJoinGame (operationResponse);
						}
						GameController.onLoadComplete ();
						break;
				case 402:
						if (gameObject.active) {
								KetThucPhienTaiXiu (operationResponse);
						}
						GameController.onLoadComplete ();
						break;
				case 403:
						if (gameObject.active) {
								KetQuaBet (operationResponse);
						}
						GameController.onLoadComplete ();
						break;
				case 404:
						if (gameObject.active) {
								// Parameter 2 replaces the shown stake on the given side and
								// parameter 1 appears as a floating amount; the timer switches to
								// the same text as the WaitToCanKeo phase even when the currency
								// does not match.
								long user_bet_refund = (long)operationResponse [(byte)1];
								long curr_total_bet = (long)operationResponse [(byte)2];
								TypeMoney type_refund = (TypeMoney)((int)operationResponse [(byte)3]);
								BetType betType = (BetType)((int)operationResponse [(byte)4]);
								TaiXiuManager.Instance.txCountDownTime.gameObject.SetActive (true);
								if (TaiXiuManager.Instance.countDownTime != null) {
										StopCoroutine (TaiXiuManager.Instance.countDownTime);
								}
								TaiXiuManager.Instance.txCountDownTime.text = "Cân kèo...";
								if (type_refund == curentTypeMoney) {
										if (betType == BetType.TAI) {
												TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney (curr_total_bet, true);
												TaiXiuManager.Instance.showTextPlusMoney ("Hoàn tiền " + AppUtils.FormatMoney (user_bet_refund, true));
										} else if (betType == BetType.XIU) {
												TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney (curr_total_bet, true);
												TaiXiuManager.Instance.showTextPlusMoney ("Hoàn tiền " + AppUtils.FormatMoney (user_bet_refund, true));
										}
								}
						}
						GameController.onLoadComplete ();
						break;
				case 449:
						if (gameObject.activeSelf) {
								object[][] dataHistory = (object[][])operationResponse [(byte)1];
								PhiensManager.Instance.CreateList (PhiensManager.Instance.gameObject, PhiensManager.Instance.Item, dataHistory);
								// The long history is shown only when parameter 2 is present and
								// non-null and the _History100Phien field is assigned, yet the
								// call goes through History100Phien.Instance rather than that
								// field.
								if(operationResponse.Parameters.ContainsKey((byte)2) && operationResponse[(byte)2]!=null && _History100Phien!=null){
										int[] listHistory=(int[])operationResponse[(byte)2];
										History100Phien.Instance.showHistory100Phien(listHistory);
								}
						}

						GameController.onLoadComplete ();
						break;
				case 452:
						{
								// Shown only for the selected currency; no balance changes here.
								long user_refund = (long)operationResponse [(byte)1];
								TypeMoney type_refund = (TypeMoney)((int)operationResponse [(byte)2]);
								if (type_refund == curentTypeMoney) {
										TaiXiuManager.Instance.showTextPlusMoney ("+" + AppUtils.FormatMoney (user_refund, true));
								}
						}
						break;
				case 406:
						if (gameObject.active) {
								onChangeTypeMoney (operationResponse);
						}
						GameController.onLoadComplete ();
						break;
				case 448:
						{
								// ctp.curentIndex still holds the index from the previous
								// onChiTietPhien call, so the new list reopens at the same entry.
								ChiTietPhien ctp=TaiXiuManager.Instance.objChiTietPhien.GetComponent<ChiTietPhien>();
								if (operationResponse.Parameters.ContainsKey ((byte)2)) {
								
										list_history = (object[])operationResponse [(byte)2];
										if (gameObject.active) {
											
												onChiTietPhien (list_history,ctp.curentIndex);
										}
								}
								GameController.onLoadComplete ();
						}
						break;
				case 451:
						if (operationResponse.Parameters.ContainsKey ((byte)2)) {
								
								// Rows go to historyPlayerTx only when parameter 2 is present;
								// onLoadComplete runs either way.
								object[][] collectHistoryPlayer = (object[][])operationResponse [(byte)2];
								historyPlayerTx.ShowHistory (collectHistoryPlayer);
						}
						GameController.onLoadComplete ();
						break;
				
				case 450:
			
								object[][] collection_rank = (object[][])operationResponse [(byte)2];
								taiXiuRanking.loadItemsRank (collection_rank);
			
								GameController.onLoadComplete ();
						
						break;
				}
		}

		/// <summary>
		/// Applies a currency switch: counters, totals and round id are written for the new
		/// currency, then only that currency's balance (parameter 7 for Zen, 8 for Gold) and the
		/// button sprite. Any value other than Zen in parameter 9 takes the Gold branch.
		/// </summary>
		public void onChangeTypeMoney (OperationResponse operation_response)
		{
				long numberPlayerTai = (long)operation_response [(byte)1];
				long numberPlayerXiu = (long)operation_response [(byte)2];
				long totalBetTai = (long)operation_response [(byte)3];
				long totalBetXiu = (long)operation_response [(byte)4];
				long UsertotalBetTai = (long)operation_response [(byte)5];
				long UsertotalBetXiu = (long)operation_response [(byte)6];

				TypeMoney typeMoney = (TypeMoney)((int)operation_response [(byte)9]);
		
				long phienId = (long)operation_response [(byte)10];
				// Stored before any display update, so later handlers filter and format by the new
				// currency.
				curentTypeMoney = typeMoney;
				TaiXiuManager.Instance.txNumUserTai.text = "( " + AppUtils.FormatMoney (numberPlayerTai, true) + " )";
				TaiXiuManager.Instance.txNumUserXiu.text = "( " + AppUtils.FormatMoney (numberPlayerXiu, true) + " )";
				TaiXiuManager.Instance.txTotalMoneyTai.text = AppUtils.FormatMoney (totalBetTai, true);
				TaiXiuManager.Instance.txTotalMoneyXiu.text = AppUtils.FormatMoney (totalBetXiu, true);
				TaiXiuManager.Instance.txPhien.text = "Phiên: " + phienId.ToString ();
				if (typeMoney == TypeMoney.Zen) {
						MoneyZen = (long)operation_response [(byte)7];
						Mine.Zen = MoneyZen;
						TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "zen1";
						TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton> ().normalSprite = "zen1";
						TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney (UsertotalBetTai, true);
						TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney (UsertotalBetXiu, true);
				} else {
						MoneyGold = (long)operation_response [(byte)8];
						Mine.Gold = MoneyGold;
						TaiXiuManager.Instance.sprBtTypeMoney.spriteName = "gold";
						TaiXiuManager.Instance.sprBtTypeMoney.GetComponent<UIButton> ().normalSprite = "gold";
						TaiXiuManager.Instance.txValueBetTai.text = AppUtils.FormatMoney (UsertotalBetTai, true);
						TaiXiuManager.Instance.txValueBetXiu.text = AppUtils.FormatMoney (UsertotalBetXiu, true);
				}
		}

		/// <summary>
		/// Returns early when the manager is missing or the board is already inactive, so
		/// sub-operation 446 is sent at most once per opening. This holds even when case 400 of
		/// another game closes every board.
		/// </summary>
		public void OnCloseGame ()
		{
				if (TaiXiuManager.Instance == null) {
						return;
				}
				if (!this.gameObject.activeSelf) {
						return;
				}
				Dictionary<byte,object> dataSend = new Dictionary<byte, object> ();            
				dataSend [(byte)PARAM.GAME_ID] = Code;
				dataSend [(byte)PARAM.SUB_OP] = 446;
				MiniGameManager.SendMessage (dataSend);
				// The manager is reset before deactivation, which also fires OnDisable and
				// unsubscribes the balance handlers; the close request is not awaited.
				TaiXiuManager.Instance.resetTaiXiu ();
				gameObject.SetActive (false);
				MiniGameManager.Instance.MiniGameObject.hideMark ();
		}
}
