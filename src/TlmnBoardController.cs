/*
 * Drives one table of the card game from server messages: the board-info response restores a hand
 * in progress, the start message resets the pooled card items, and each turn message carries an
 * action code that deals, opens or continues a round, shows played cards, marks passes and emptied
 * hands, and opens the remaining hands at the finish. State flows through SubStatus, TurnPlayer,
 * BoardCards and BoardCardItems, which later turn events and the local player's clicks read. The
 * card items come from a pool that init builds once per player, and every later step shows, moves
 * or hides those same items by index. At round end onEndGame animates the payments between
 * players, applies the balances and, after a pause, returns a seated player to waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class TlmnBoardController : BaseBoardController {
	/// <summary>
	/// Full hand size; the deal, the reset in onStartGame and the remaining-count sums all assume
	/// thirteen cards per player.
	/// </summary>
	private const int DEFAULT_NUMBER_CARD = 13;
	public GameObject btnSortCards;
	public UIButton btnGambleCards;
	public UIButton btnSkipTurn;
	public List<GameObject> ListRemainCardsArea;
	public List<UILabel> ListLabelRemainCards;
	public UILabel lblCardType;
	[HideInInspector]
	private TlmnStatus SubStatus { get; set; }
	/// <summary>
	/// Cards currently on the board, kept sorted ascending by Value; TlmnRule compares the local
	/// player's cards against this list.
	/// </summary>
	public List<CCard> BoardCards;
	/// <summary>
	/// Card items shown on the board, borrowed from the hand pools of the players who played them.
	/// </summary>
	public List<CardItemController> BoardCardItems { get; set; }
	/// <summary>
	/// Rising depth counter, so that each newly played card draws above the ones already on the
	/// board; onStartGame resets it to 0.
	/// </summary>
	public int BoardCardDepth { get; set; }
	/// <summary>
	/// Player whose turn the server last announced; the play and pass handlers act on this player.
	/// </summary>
	private TlmnPlayerController TurnPlayer { get; set; }

	protected virtual void Awake() {
		GameId = GameCode.TIEN_LEN_MIEN_NAM;
	}

	/// <summary>
	/// Builds the card-item pool once: for each seat it creates NumCardsPerPlayer[GameId] hidden
	/// card items under ListCardsArea, and the Inited flag stops later calls from adding more.
	/// </summary>
	protected override void init() {
		base.init();

		// load card items
		for (int i = 0; i < Game.MaxPlayerInBoard; i++) {
			TlmnPlayerController player = (TlmnPlayerController)ListPlayers[i];
			if (!Inited) {
				for (int j = 0; j < GameConfigs.NumCardsPerPlayer[GameId]; j++) {
					GameObject go = Utils.createGO(ResourceControllers.prefabCardItem, ListCardsArea);
					go.SetActive(false);
					CardItemController cardItem = go.GetComponent<CardItemController>();
					player.ListCardItems.Add(cardItem);

					// Links the seat's remaining-count area and label by seat index, moves the
					// area onto the hand area and hides it until the deal ends.
					player.RemainCardsArea = ListRemainCardsArea[i];
					player.lblRemainCards = ListLabelRemainCards[i];
					player.RemainCardsArea.transform.position = player.CardsArea.gameObject.transform.position;
					player.RemainCardsArea.SetActive(false);
				}
			}
		}
		Inited = true;
	}

	/// <summary>
	/// Rebuilds the table for a hand already in progress from keys 21 to 31 of the response, then
	/// lays the cards out at once through doDealCards(false).
	/// </summary>
	public override void onBoardInfosResponse(OperationResponse operation_response) {
		base.onBoardInfosResponse(operation_response);
		
		// Key 21 carries the hand's phase; every control is hidden first, and only the branch
		// below shows the ones that apply.
		SubStatus = (TlmnStatus)(int) operation_response[21];
		btnGambleCards.gameObject.SetActive(false);
		btnSkipTurn.gameObject.SetActive(false);
		btnSortCards.SetActive(false);
		lblCardType.gameObject.SetActive(false);

		// Init
		BoardCards = new List<CCard>();
		BoardCardItems = new List<CardItemController>();

		// Only a hand that is dealing or being played needs its cards restored.
		if (SubStatus == TlmnStatus.DEAL_CARDS || SubStatus == TlmnStatus.GAMBLE_CARD) {
			// show list cards
			ListCardsArea.SetActive(true);
			
			// get data
			int[] remain_cards = (int[]) operation_response[22];
			int[] order = (int[]) operation_response[27];
			int turn_player = (int) operation_response[23];
			int remain_time = (int) operation_response[31];

			// show card of other players
			for (int i = 0; i < ListPlayerIds.Count; i++) {
				TlmnPlayerController player = (TlmnPlayerController)getPlayerByIndex(i);
				int player_id = player.Id;

				player.CardsUsedCount = 0;
				player.RemainCard = remain_cards[i];
				player.iconOneCard.SetActive(true);
				player.GetComponentInChildren<UILabel>().text = remain_cards[i].ToString();
				player.setRemainCards(false);
				player.StraightSorted = false;

				// A player with no cards left has already finished, so their place is shown and
				// their count area is hidden.
				if (player.RemainCard == 0) {
					player.onEmptyCard(order[i], false);
					player.RemainCardsArea.SetActive(false);
				}

				if (player.Id == Mine.Id) {
					int[] card_values = (int[]) operation_response[24];
					player.setCards(card_values);
					player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];

					foreach (CardItemController cardItem in player.ListCardItems) {
						// Each loop iteration gets its own card_index copy, so every click
						// callback reports its own slot. Items at or beyond RemainCard are hidden:
						// with 9 cards left, items 0 to 8 stay visible.
						int card_index = player.ListCardItems.IndexOf(cardItem);
						if (card_index >= player.RemainCard) {
							cardItem.gameObject.SetActive(false);
							continue;
						}

						cardItem.setDepth(card_index);
						cardItem.show(player.ListCards[card_index].SpriteName, true, () => {
							onPlayerClickCard(player_id, card_index);
						}, player.CardsArea.transform.position);
					}
				} else {
					foreach (CardItemController cardItem in player.ListCardItems) {
						int card_index = player.ListCardItems.IndexOf(cardItem);
						if (card_index >= player.RemainCard) {
							cardItem.gameObject.SetActive(false);
							continue;
						}

						cardItem.setDepth(card_index);
						cardItem.show(string.Empty, false);
					}
				}
			}

			// handle board cards
			if (operation_response.Parameters.ContainsKey(25)) {
				// show board cards
				int dealer = (int) operation_response[25];
				int[] board_cards = (int[]) operation_response[26];

				for (int i = 0; i < board_cards.Length; i++) {
					CCard card = new CCard(GameId, board_cards[i], i);
					BoardCards.Add(card);
				}
				// Sorted ascending so that the cards fan out from low to high.
				Utils.Sort(ref BoardCards, x => x.Value, Utils.Dir.ASCENDING);

				// show card on board
				TlmnPlayerController dealerPlayer = (TlmnPlayerController)getPlayerById(dealer);
				// A small random shift, from getRandom(-5, 5) scaled by 0.02, keeps successive
				// plays from lying exactly on top of each other.
				int random_x = Utils.getRandom(-5, 5);
				int random_y = Utils.getRandom(-5, 5);
				Vector3 to_position = this.gameObject.transform.position + new Vector3(0.02f * random_x, 0.02f * random_y, 0);
				for (int i = 0; i < BoardCards.Count; i++) {
					// Board cards reuse the dealer's spare items just past their remaining hand: a
					// dealer holding 8 cards lends items 8, 9 and so on.
					CardItemController card_item = dealerPlayer.ListCardItems[dealerPlayer.RemainCard + i];
					card_item.show(BoardCards[i].SpriteName, true);
					card_item.gameObject.transform.position = to_position;
					to_position += GameConfigs.CardOnBoardOffset;
					card_item.Opened = true;
					card_item.setDepth(this.BoardCardDepth++);

					BoardCardItems.Add(card_item);
				}
			}

			// show turn
			TurnPlayer = (TlmnPlayerController) getPlayerById(turn_player);
			// The call without arguments comes first, and the timer is restarted for the turn
			// player only while cards are being played.
			doStartTurnTimer();
			if (SubStatus == TlmnStatus.GAMBLE_CARD) {
				doStartTurnTimer(TurnPlayer, remain_time);
			}
			if (TurnPlayer.Id == Mine.Id) {
				btnGambleCards.gameObject.SetActive(true);
				btnSkipTurn.gameObject.SetActive(true);
				// The play button is enabled only when the rule finds some set in the hand that
				// can beat the board.
				bool enable = TlmnRule.getCardsCanGamble(BoardCards, TurnPlayer.ListCards, null) != null;
				btnGambleCards.gameObject.GetComponent<UIButton>().isEnabled = enable;
			}

			if (Mine.Status != PlayerStatus.VIEWING) {
				btnSortCards.SetActive(true);
			}

			StartCoroutine(doDealCards(false));
		} else if (SubStatus == TlmnStatus.FINISHED) {

		}
	}

	/// <summary>
	/// Clears the board state for a new hand, moves the local seat into playing position and resets
	/// the first thirteen items of every seated player.
	/// </summary>
	public override void onStartGame(OperationResponse operation_response) {
		base.onStartGame(operation_response);

		BoardCards = new List<CCard>();
		BoardCardItems = new List<CardItemController>();
		BoardCardDepth = 0;

		if (Mine.Status != PlayerStatus.VIEWING) {
			BasePlayerController player = getPlayerById(Mine.Id);
			player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];

			// On the StraitScreen layout the local seat sits a further 40 units to the left.
			if (GameController.StraitScreen) {
				player.gameObject.transform.localPosition -= new Vector3(40, 0, 0);
			}
		}

		lblCardType.gameObject.SetActive(false);

		// reset all cards
		for (int i = 0; i < DEFAULT_NUMBER_CARD; i++) {
			for (int j = 0; j < ListPlayerIds.Count; j++) {
				BasePlayerController player = getPlayerByIndex(j);
				CardItemController card = player.ListCardItems[i];
				card.init();
			}
		}
	}

	/// <summary>
	/// Handles one server turn event. Key 1 holds the action, and the other keys change meaning
	/// with each action.
	/// </summary>
	public override void onTurn(OperationResponse operation_response) {
		base.onTurn(operation_response);

		TlmnStatus action = (TlmnStatus)(int) operation_response[1];

		// reset button status
		btnGambleCards.gameObject.SetActive(false);
		// Both buttons are hidden and play is re-enabled first, so each branch only has to show
		// what applies.
		btnGambleCards.gameObject.GetComponent<UIButton>().isEnabled = true;
		btnSkipTurn.gameObject.SetActive(false);

		if (action == TlmnStatus.DEAL_CARDS) {
			// bat dau draw
			SubStatus = action;
			ListCardsArea.SetActive(true);
			// Only the list is emptied here; the items themselves are reset by the deal that
			// follows.
			BoardCardItems.Clear();

			for (int i = 0; i < ListPlayerIds.Count; i++) {
				TlmnPlayerController player = (TlmnPlayerController)getPlayerByIndex(i);
				int player_id = player.Id;

				// init cards
				if (player.Id == Mine.Id) {
					int[] card_values = (int[]) operation_response[3];
					player.setCards(card_values);

					foreach (CardItemController cardItem in player.ListCardItems) {
						int card_index = player.ListCardItems.IndexOf(cardItem);

						cardItem.setDepth(card_index);
						cardItem.show(player.ListCards[card_index].SpriteName, false, () => {
							onPlayerClickCard(player_id, card_index);
						}, player.CardsArea.transform.position);
					}
				} else {
					foreach (CardItemController cardItem in player.ListCardItems) {
						int card_index = player.ListCardItems.IndexOf(cardItem);

						cardItem.setDepth(card_index);
						cardItem.show(string.Empty, false);
					}
				}

				player.CardsUsedCount = 0;
				player.RemainCard = DEFAULT_NUMBER_CARD;
				player.setRemainCards(false);
				player.StraightSorted = false;
			}

			StartCoroutine(doDealCards(true));

			// show status "sắp báo"
			foreach (int player_id in ListPlayerIds) {
				TlmnPlayerController player = (TlmnPlayerController) getPlayerById(player_id);
				player.iconOneCard.SetActive(true);
				player.GetComponentInChildren<UILabel>().text = DEFAULT_NUMBER_CARD.ToString();
			}
		} else if (action == TlmnStatus.NEW_ROUND) {
			// bat dau gamble
			SubStatus = TlmnStatus.GAMBLE_CARD;
			int turn_player = (int) operation_response[2];
			int remain_time = (int) operation_response[3];
			TurnPlayer = (TlmnPlayerController) getPlayerById(turn_player);

			// show turn
			this.doStartTurnTimer(TurnPlayer, remain_time);

			// xoa bo bai cu tren ban
			foreach (CardItemController card_item in BoardCardItems) {
				// Old board cards are greyed out and closed over 0.2 seconds, and BoardCards is
				// emptied so the leader can play any valid set.
				card_item.Background.color = new Color32(100, 100, 100, 255);
				card_item.onCloseCard(0.2f);
			}
			BoardCards.Clear();

			// end skipping turn
			for (int i = 0; i < ListPlayerIds.Count; i++) {
				BasePlayerController player = getPlayerByIndex(i);
				player.iconSkipTurn.SetActive(false);
			}

			// kiem tra turn
			if (TurnPlayer.Id == Mine.Id) {
				btnGambleCards.gameObject.SetActive(true);
				// The leader may not pass, so only the play button is shown, and it is always
				// enabled.
				btnSkipTurn.gameObject.SetActive(false);
				btnGambleCards.isEnabled = true;
			}
		} else if (action == TlmnStatus.GAMBLE_CARD) {
			// co player ta
			SubStatus = action;
			int[] card_values = (int[]) operation_response[3];
			onPlayerGambleCards(card_values, TurnPlayer.Id == Mine.Id);

			// show so bai con lai cua nguoi vua ta
			int remain_cards = (int) operation_response[4];
			TurnPlayer.iconOneCard.SetActive(true);
			TurnPlayer.iconOneCard.GetComponentInChildren<UILabel>().text = remain_cards.ToString();

			// hien label ta
			TlmnCardType card_type = (TlmnCardType) (int) operation_response[2];
			doShowCardType(card_type);
		} else if (action == TlmnStatus.NOT_GAMBLE_CARD) {
			// co luot ma khong ta duoc
			btnGambleCards.gameObject.SetActive(true);
		} else if (action == TlmnStatus.CONTINUE_ROUND) {
			// tiep tuc gamble
			SubStatus = TlmnStatus.GAMBLE_CARD;
			int turn_player = (int) operation_response[2];
			int remain_time = (int) operation_response[3];
			TurnPlayer = (TlmnPlayerController) getPlayerById(turn_player);

			// show turn
			doStartTurnTimer(TurnPlayer, remain_time);

			// kiem tra turn
			if (TurnPlayer.Id == Mine.Id) {
				btnGambleCards.gameObject.SetActive(true);
				btnSkipTurn.gameObject.SetActive(true);
				bool enable = TlmnRule.getCardsCanGamble(BoardCards, TurnPlayer.ListCards, null) != null;
				btnGambleCards.isEnabled = enable;
			}
		} else if (action == TlmnStatus.SKIP_TURN) {
			// nguoi tiep theo duoc skip turn
			TurnPlayer.onSkipTurn();

			// an label ban ta
			lblCardType.gameObject.SetActive(false);
		} else if (action == TlmnStatus.EMPTY_CARD) {
			int player_id = (int)operation_response[2];
			int order = (int)operation_response[3];
			bool win = (bool)operation_response[4];

			TurnPlayer = (TlmnPlayerController) getPlayerById(player_id);
			TurnPlayer.stopTimer();

			TurnPlayer.onEmptyCard(order, win);
			// With an empty hand there is nothing left to sort.
			if (TurnPlayer.Id == Mine.Id) {
				btnSortCards.SetActive(false);
			}
		} else if (action == TlmnStatus.SPECIAL_TURN) {
			TurnPlayer.stopTimer();
			onSpecialTurn(operation_response);
		} else if (action == TlmnStatus.FINISHED) {
			SubStatus = action;
			this.doStartTurnTimer();

			int[][] remain_cards = (int[][]) operation_response[2];
			int[] gamblers = (int[]) operation_response[3];
			bool[] is_winners = (bool[]) operation_response[4];
			RemainCardType[] remain_types = (RemainCardType[]) operation_response[5];

			List<int> gamblerList = new List<int>();
			for (int i = 0; i < gamblers.Length; i++) {
				gamblerList.Add(gamblers[i]);
			}

			for (int i = 0; i < ListPlayerIds.Count; i++) {
				TlmnPlayerController player = (TlmnPlayerController)getPlayerByIndex(i);
				player.setRankInBoard(is_winners[i]);
				player.setResultRemainCard(remain_types[i]);

				if (gamblerList.Count > 0) {
					player.setResultGambleAllCards(gamblerList.IndexOf(player.Id) >= 0);
				}

				// tu choi to xang
				if (remain_cards[i].Length == DEFAULT_NUMBER_CARD) {
					if (gamblers.Length == 1) {
						if (gamblers[0] == player.Id) {
							player.setResultGambleAllCards(true);
						} else {
							player.setResultGambleAllCards(false);
						}
					} else {
						player.setResultGambleAllCards(false);
					}
				}

				player.RemainCardsArea.SetActive(false);

				if (player.Id == Mine.Id) {
					if (is_winners[i]) {
						SoundController.play(SoundController.Instance.Win);
					} else {
						SoundController.play(SoundController.Instance.Lose);
					}
				}

				// The local hand is already face up and an emptied hand has nothing to show, so
				// only the other players' remaining cards are opened.
				if (player.Id == Mine.Id || player.EmptyCards) {
					continue;
				}

				int index = ListPlayers.IndexOf(player);

				player.onOpenAllCards(remain_cards[i], index);
				player.Status = PlayerStatus.FINISHED;
			}

			foreach (CardItemController cardItem in BoardCardItems) {
				cardItem.gameObject.SetActive(false);
			}

			btnSortCards.SetActive(false);
			lblCardType.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Places the hand items. With effect, it deals in rounds, giving card i to each seated player
	/// in turn 0.07 seconds apart, so 13 rounds at four seats take about 3.6 seconds. Without
	/// effect, it puts each player's RemainCard items in place at once.
	/// </summary>
	IEnumerator doDealCards(bool effect) {
		if (effect) {
			for (int i = 0; i < DEFAULT_NUMBER_CARD; i++) {
				int card_index = i;
				for (int j = 0; j < ListPlayerIds.Count; j++) {
					BasePlayerController player = getPlayerByIndex(j);
					CardItemController card_item = player.ListCardItems[i];
					card_item.init();
					Vector3 position = player.CardsArea.transform.position;

					// zoom in
					card_item.setDepth(card_index);
					if (player.Id == Mine.Id) {
						// Local cards fan out by CardOnHandOffset per slot and flip face up; other
						// players' cards stack on their hand area face down.
						position += GameConfigs.CardOnHandOffset * card_index;
						card_item.onZoomIn(0.15f);
						card_item.onMoveCard(Vector3.zero, position, 0.25f);
						card_item.onOpenCard(0.15f, 0.2f);
						card_item.Opened = false;

						SoundController.play(SoundController.Instance.DealCard);
					} else {
						card_item.onMoveCard(Vector3.zero, position, 0.25f);
					}

					yield return new WaitForSeconds(0.07f);
				}
			}

			// Remaining-count areas appear only after the last card is dealt, and never for the
			// local seat.
			for (int i = 0; i < ListPlayerIds.Count; i++) {
				TlmnPlayerController player = (TlmnPlayerController) getPlayerByIndex(i);
				if (player.Id != Mine.Id) {
					player.setRemainCards(true);
				}
			}

			if (Mine.Status != PlayerStatus.VIEWING) {
				btnSortCards.SetActive(true);
			}
		} else {
			for (int i = 0; i < ListPlayerIds.Count; i++) {
				TlmnPlayerController player = (TlmnPlayerController)getPlayerByIndex(i);

				for (int j = 0; j < player.RemainCard; j++) {
					CardItemController card_item = player.ListCardItems[j];
					Vector3 position = player.CardsArea.transform.position;
					card_item.init();

					card_item.setDepth(j);
					if (player.Id == Mine.Id) {
						position += GameConfigs.CardOnHandOffset * j;
						// Sets the scale directly, matching what the zoom-in step gives the local
						// hand during the animated deal.
						card_item.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1);
						card_item.gameObject.transform.position = position;
						card_item.Opened = false;
					} else {
						card_item.gameObject.transform.position = position;
					}
				}
			}

			for (int i = 0; i < ListPlayerIds.Count; i++) {
				TlmnPlayerController player = (TlmnPlayerController) getPlayerByIndex(i);
				if (player.Id != Mine.Id) {
					player.setRemainCards(true);
				}
			}
		}
	}

	/// <summary>
	/// Card clicks are ignored during the deal and for any hand except the local one; the selection
	/// is told whether it is the local player's turn.
	/// </summary>
	void onPlayerClickCard(int player_id, int card_index) {
		if (SubStatus == TlmnStatus.DEAL_CARDS) {
			return;
		}

		TlmnPlayerController player = (TlmnPlayerController) getPlayerById(player_id);
		if (player.Id == Mine.Id) {
			player.onSelectCards(card_index, TurnPlayer.Id == Mine.Id);
		}
	}

	public void onSortCardClick() {
		TlmnPlayerController player = (TlmnPlayerController) getPlayerById(Mine.Id);
		player.onSortCards(true);

		SoundController.play(SoundController.Instance.SortCard);
	}

	/// <summary>
	/// Sends the selected cards as a play if TlmnRule accepts them against the board. The board is
	/// not changed here; it updates when the server answers with a GAMBLE_CARD turn event.
	/// </summary>
	public void onGambleCardsClick() {
		if (TurnPlayer.Id != Mine.Id) {
			return;
		}

		// kiem tra kich thuoc
		List<CCard> cards = new List<CCard>();
		foreach (CCard card in TurnPlayer.ListCards) {
			if (card.Selected) {
				cards.Add(card);
			}
		}
		if (!TlmnRule.canGambleCards(BoardCards, cards)) {
			return;
		}

		TlmnCardType card_type = TlmnRule.getCardsType(cards);
		List<int> card_values = new List<int>();
		foreach (CCard card in cards) {
			card_values.Add(card.Value);
		}

		// send message
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		// The message sends the combination type in key 1 and the card values in key 2.
		parameters[1] = card_type;
		parameters[2] = card_values.ToArray();
		MessageSender.MTurn(parameters);

		// an label
		btnGambleCards.gameObject.SetActive(false);
		btnSkipTurn.gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves a played set onto the board. Earlier board items are greyed out and BoardCards is
	/// replaced by the new set, sorted ascending. Exceptions are logged instead of being thrown.
	/// </summary>
	void onPlayerGambleCards(int[] card_values = null, bool is_mine = false) {
		try {
			// new round
			foreach (CardItemController card_item in BoardCardItems) {
				card_item.Background.color = new Color32(100, 100, 100, 255);
			}
			BoardCards.Clear();

			List<CCard> TurnCards = TurnPlayer.ListCards;
			List<CardItemController> TurnCardItems = TurnPlayer.ListCardItems;

			int random_x = Utils.getRandom(-5, 5);
			int random_y = Utils.getRandom(-5, 5);
			Vector3 to_position = new Vector3(0.02f * random_x, 0.02f * random_y, 0);

			if (is_mine) {
				// show board cards
				foreach (int card_value in card_values) {
					// For the local player the played cards are looked up by value in the hand, so
					// values not found in the hand are skipped.
					CCard card = TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);
					if (card != null) {
						BoardCards.Add(card);
					}
				}
				Utils.Sort(ref BoardCards, x => x.Value, Utils.Dir.ASCENDING);

				// move card to board
				foreach (CCard card in BoardCards) {
					CCard turn_card = TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card.Value);
					// Each hand card's Index selects its item slot; the card then leaves the hand
					// list, and onSortCards lays out what remains.
					CardItemController cardItem = TurnPlayer.ListCardItems[turn_card.Index];
					cardItem.onMoveCard(cardItem.gameObject.transform.position, to_position, 0.25f);
					to_position += GameConfigs.CardOnBoardOffset;
					cardItem.onZoomOut(0.25f);
					cardItem.Opened = true;
					cardItem.setDepth(this.BoardCardDepth++);
					BoardCardItems.Add(cardItem);
					TurnCards.Remove(turn_card);
				}

				// sort player cards
				TurnPlayer.onSortCards();
			} else {
				// show board cards
				for (int i = 0; i < card_values.Length; i++) {
					CCard card = new CCard(GameId, card_values[i], i);
					BoardCards.Add(card);
				}
				Utils.Sort(ref BoardCards, x => x.Value, Utils.Dir.ASCENDING);

				// move card to board
				foreach (CCard card in BoardCards) {
					// Other hands are anonymous, so the next unused item is taken in order. After
					// plays of 3 and then 2 cards, CardsUsedCount is 5 and a hand of 13 has 8 left.
					CardItemController cardItem = TurnCardItems[TurnPlayer.CardsUsedCount++];
					cardItem.show(card.SpriteName, true);
					cardItem.onMoveCard(cardItem.gameObject.transform.position, to_position, 0.25f);
					to_position += GameConfigs.CardOnBoardOffset;
					cardItem.setDepth(this.BoardCardDepth++);
					BoardCardItems.Add(cardItem);
				}
				TurnPlayer.RemainCard -= BoardCards.Count;
				TurnPlayer.setRemainCards(true);
			}

			// play effect
			SoundController.play(SoundController.Instance.DealCard);
		} catch (System.Exception e) {
			Debug.LogError("onPlayerGambleCards: " + e.ToString());
		}
	}

	/// <summary>
	/// A pass is sent as a turn with type NONE and no cards; the local hand is re-laid out without
	/// sorting.
	/// </summary>
	public void onSkipTurnClick() {
		// send message
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[1] = TlmnCardType.NONE;
		MessageSender.MTurn(parameters);

		TlmnPlayerController player = (TlmnPlayerController)getPlayerById(Mine.Id);
		player.onSortCards(false);

		btnGambleCards.gameObject.SetActive(false);
		btnSkipTurn.gameObject.SetActive(false);
	}

	private void doShowCardType(TlmnCardType card_type) {
		// The announcement appears only for four of a kind and for three or four consecutive
		// pairs.
		if (card_type != TlmnCardType.FOUR_OF_KIND &&
		    card_type != TlmnCardType.FOUR_STRAIGHT_PAIR &&
		    card_type != TlmnCardType.THREE_STRAIGHT_PAIR) {
			return;
		}

		lblCardType.text = GameConfigs.TlmnCardTypeNames[card_type];
		lblCardType.gameObject.SetActive(true);

		TweenAlpha ta = lblCardType.gameObject.GetComponent<TweenAlpha>();
		// Both tweens are reset before playing, so the announcement replays on every such play.
		ta.ResetToBeginning();
		ta.PlayForward();

		TweenPosition tp = lblCardType.gameObject.GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.PlayForward();
	}

	/// <summary>
	/// Settles the hand. Key 1 holds each player's rank, key 2 the new balances, key 3 the amounts
	/// won or lost and key 4 the chips, then the coroutine waits 5 seconds if payments were
	/// animated.
	/// </summary>
	public IEnumerator onEndGame(OperationResponse operation_response) {
		int[] rank_in_boards = (int[]) operation_response[1];
		long[] balances = (long[]) operation_response[2];
		long[] result_balances = (long[]) operation_response[3];
		long[] chips = (long[]) operation_response[4];

		bool gamble_all_cards = false;
		for (int i = 0; i < rank_in_boards.Length; i++) {
			// A rank of 100 marks the special finish, which uses the single-winner payout below.
			if (rank_in_boards[i] == 100) {
				gamble_all_cards = true;
				break;
			}
		}

		int wait_time = 0;
		// Four ranked players: rank 3 pays the rank-0 player and rank 2 pays the rank-1 player;
		// ranks 0 and 1 only show their results.
		if (rank_in_boards.Length == 4 && !gamble_all_cards) {
			BasePlayerController max_player0 = null;
			BasePlayerController max_player1 = null;
			for (int i = 0; i < rank_in_boards.Length; i++) {
				BasePlayerController player = getPlayerByIndex(i);
				player.RankInBoard = rank_in_boards[i];
				if (rank_in_boards[i] == 0) {
					max_player0 = player;
				} else if (rank_in_boards[i] == 1) {
					max_player1 = player;
				}
			}

			wait_time = 5;
			for (int i = 0; i < rank_in_boards.Length; i++) {
				TlmnPlayerController player = (TlmnPlayerController) getPlayerByIndex(i);
				player.setResult(rank_in_boards[i], result_balances[i]);

				if (player.RankInBoard == 2) {
					player.MoneyEffect.onPay(max_player1.gameObject.transform.position);
				} else if (player.RankInBoard == 3) {
					player.MoneyEffect.onPay(max_player0.gameObject.transform.position);
				}
			}
		} else {
			// Otherwise everyone pays the single rank-0 player; with no such player there is no
			// animation and no wait.
			BasePlayerController max_player = null;
			for (int i = 0; i < rank_in_boards.Length; i++) {
				if (rank_in_boards[i] == 0) {
					max_player = getPlayerByIndex(i);
					max_player.setResult(rank_in_boards[i], result_balances[i]);
					break;
				}
			}

			if (max_player != null) {
				wait_time = 5;
				for (int i = 0; i < rank_in_boards.Length; i++) {
                    TlmnPlayerController player = (TlmnPlayerController) getPlayerByIndex(i);
                    if (player.Id == max_player.Id) {
                        continue;
                    }

                    player.MoneyEffect.onPay(max_player.gameObject.transform.position);
                    player.setResult(rank_in_boards[i], result_balances[i]);
				}
			}
		}

		ListCardsArea.SetActive(false);

		// The viewing state is read before the balances are applied, and only a seated player is
		// sent back to waiting after the pause.
		bool viewing = Mine.Status == PlayerStatus.VIEWING;
		setPlayerBalances(balances, chips);
		yield return new WaitForSeconds(wait_time);

		if (!viewing) {
			onWait();
		}
	}
}
