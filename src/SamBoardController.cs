/*
 * Drives one Sâm table from server messages, in the manner of TlmnBoardController: the board-info
 * response restores a hand in play, and each turn message (key 1 a SamStatus) runs the raffle for
 * the first lead, the deal, the "báo sâm" registration, the rounds of plays and passes and the
 * finish, which opens the hands left. Each seat keeps NumCardsPerPlayer[SAM] card items that init
 * builds once; played cards borrow them onto the board. At the end of the hand onEndGame pays the
 * winner, applies the balances and, after a pause, returns a seated player to waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class SamBoardController : BaseBoardController
{
	public UIButton btnSortCards;
	public UIButton btnGambleCards;
	public UIButton btnSkipTurn;
	public UIButton btnRegisterKnock;
	public UIButton btnCancelKnock;
	public List<GameObject> ListRemainCardsArea;
	public List<UILabel> ListLabelRemainCards;

	private SamStatus SubStatus { get; set; }
	/// <summary>
	/// Cards currently on the board, sorted ascending; SamRule compares the local hand against them.
	/// </summary>
	public List<CCard> BoardCards = new List<CCard>();
	private List<CardItemController> BoardCardItems = new List<CardItemController>();
	private List<CardItemController> RaffleCardItems = new List<CardItemController>();
	private int BoardCardDepth { get; set; }
	private SamPlayerController TurnPlayer { get; set; }

	private int NumCards
	{
		get { return GameConfigs.NumCardsPerPlayer[GameId]; }
	}

	void Awake()
	{
		GameId = GameCode.SAM;
	}

	protected override void init()
	{
		base.init();
		for (int i = 0; i < Game.MaxPlayerInBoard && !Inited; i++)
		{
			SamPlayerController player = (SamPlayerController)ListPlayers[i];
			for (int j = 0; j < NumCards; j++)
			{
				GameObject go = Utils.createGO(ResourceControllers.prefabCardItem, ListCardsArea);
				go.SetActive(false);
				player.ListCardItems.Add(go.GetComponent<CardItemController>());
			}
			player.RemainCardsArea = ListRemainCardsArea[i];
			player.lblRemainCards = ListLabelRemainCards[i];
			player.RemainCardsArea.transform.position = player.CardsArea.transform.position;
			player.RemainCardsArea.SetActive(false);
		}
		Inited = true;
	}

	/// <summary>
	/// Restores a hand in play: 21 the phase, 22 the counts left, 23 the turn id, 24 my cards, 25/26
	/// the last player and the board cards, 31 the time left, 28 the "báo sâm" player id (-1 none).
	/// </summary>
	public override void onBoardInfosResponse(OperationResponse operation_response)
	{
		base.onBoardInfosResponse(operation_response);
		SubStatus = (SamStatus)(int)operation_response[21];
		hideButtons();
		btnSortCards.gameObject.SetActive(false);
		BoardCards = new List<CCard>();
		BoardCardItems = new List<CardItemController>();
		if (SubStatus < SamStatus.DEAL_CARDS || SubStatus == SamStatus.FINISHED)
			return;

		ListCardsArea.SetActive(true);
		int[] remain_cards = (int[])operation_response[22];
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			SamPlayerController player = (SamPlayerController)getPlayerByIndex(i);
			player.CardsUsedCount = NumCards - remain_cards[i];
			player.RemainCard = remain_cards[i];
			if (player.Id == Mine.Id)
			{
				player.setCards((int[])operation_response[24]);
				player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];
			}
		}
		StartCoroutine(doDealCards(false));

		if (operation_response.Parameters.ContainsKey(25))
		{
			// The board cards borrow the last player's spare items, just past the hand left.
			SamPlayerController dealer = (SamPlayerController)getPlayerById((int)operation_response[25]);
			BoardCards = ((int[])operation_response[26]).Select((v, i) => new CCard(GameId, v, i)).ToList();
			SamRule.sortCards(ref BoardCards);
			Vector3 to_position = boardPosition();
			for (int i = 0; i < BoardCards.Count; i++)
				putOnBoard(dealer.ListCardItems[dealer.RemainCard + i], BoardCards[i], ref to_position);
		}

		int knock_player = (int)operation_response[28];
		if (knock_player != -1)
			StartCoroutine(((SamPlayerController)getPlayerById(knock_player)).onRegisterKnock(false));

		// No turn player (-1) while all seats wait together, as in the registration.
		TurnPlayer = (SamPlayerController)getPlayerById((int)operation_response[23]);
		doStartTurnTimer(TurnPlayer, (int)operation_response[31]);
		if (SubStatus >= SamStatus.NEW_ROUND)
			showTurnButtons();
	}

	public override void onStartGame(OperationResponse operation_response)
	{
		base.onStartGame(operation_response);
		BoardCards = new List<CCard>();
		BoardCardItems = new List<CardItemController>();
		BoardCardDepth = 0;
		if (Mine.Status != PlayerStatus.VIEWING)
			getPlayerById(Mine.Id).gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];

		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			SamPlayerController player = (SamPlayerController)getPlayerByIndex(i);
			player.iconRegisterKnock0.SetActive(false);
			player.iconRegisterKnock1.SetActive(false);
			foreach (CardItemController card in player.ListCardItems)
				card.init();
		}
	}

	public override void onTurn(OperationResponse operation_response)
	{
		base.onTurn(operation_response);
		SamStatus action = (SamStatus)(int)operation_response[1];
		hideButtons();

		if (action == SamStatus.START_RAFFLE)
		{
			// One face-down card per seated player; a tap picks it.
			SubStatus = action;
			ListCardsArea.SetActive(true);
			RaffleCardItems = new List<CardItemController>();
			Vector3 to_position = boardPosition();
			for (int i = 0; i < ListPlayerIds.Count; i++)
			{
				int index = i;
				CardItemController item = getPlayerByIndex(i).ListCardItems[0];
				item.init();
				item.show(string.Empty, false, () => onRaffleCardClick(index));
				item.gameObject.transform.position = to_position;
				to_position += GameConfigs.CardOnHandOffset * 2;
				RaffleCardItems.Add(item);
			}
			doStartTurnTimer(null, (int)operation_response[2]);
		}
		else if (action == SamStatus.CHOOSE_RAFFLE)
		{
			CardItemController item = RaffleCardItems[(int)operation_response[3]];
			item.show(new CCard(GameId, (int)operation_response[4], 0).SpriteName, true);
			item.showNameChooseCard(getPlayerById((int)operation_response[2]).DisplayName);
		}
		else if (action == SamStatus.END_RAFFLE)
		{
			doStartTurnTimer();
			foreach (CardItemController item in RaffleCardItems)
			{
				item.lblName.gameObject.SetActive(false);
				item.gameObject.SetActive(false);
			}
		}
		else if (action == SamStatus.DEAL_CARDS)
		{
			SubStatus = action;
			ListCardsArea.SetActive(true);
			BoardCardItems.Clear();
			for (int i = 0; i < ListPlayerIds.Count; i++)
			{
				SamPlayerController player = (SamPlayerController)getPlayerByIndex(i);
				if (player.Id == Mine.Id)
					player.setCards((int[])operation_response[3]);
				player.CardsUsedCount = 0;
				player.RemainCard = NumCards;
				player.setRemainCards(false);
			}
			StartCoroutine(doDealCards(true));
		}
		else if (action == SamStatus.START_REGISTER_KNOCK)
		{
			SubStatus = action;
			doStartTurnTimer(null, (int)operation_response[2]);
			btnRegisterKnock.gameObject.SetActive(Mine.Status != PlayerStatus.VIEWING);
			btnCancelKnock.gameObject.SetActive(Mine.Status != PlayerStatus.VIEWING);
		}
		else if (action == SamStatus.END_REGISTER_KNOCK)
		{
			SubStatus = action;
			doStartTurnTimer();
			int knock_player = (int)operation_response[2];
			if (knock_player != -1)
				StartCoroutine(((SamPlayerController)getPlayerById(knock_player)).onRegisterKnock(true));
		}
		else if (action == SamStatus.NEW_ROUND || action == SamStatus.CONTINUE_ROUND)
		{
			SubStatus = SamStatus.GAMBLE_CARD;
			TurnPlayer = (SamPlayerController)getPlayerById((int)operation_response[2]);
			doStartTurnTimer(TurnPlayer, (int)operation_response[3]);
			if (action == SamStatus.NEW_ROUND)
			{
				// The old board cards grey out and close; the leader plays on an empty board.
				foreach (CardItemController card_item in BoardCardItems)
				{
					card_item.Background.color = new Color32(100, 100, 100, 255);
					card_item.onCloseCard(0.2f);
				}
				BoardCards.Clear();
				foreach (BasePlayerController player in ListPlayers)
					player.iconSkipTurn.SetActive(false);
			}
			showTurnButtons();
		}
		else if (action == SamStatus.GAMBLE_CARD)
		{
			SubStatus = action;
			onPlayerGambleCards((int[])operation_response[3]);
			TurnPlayer.RemainCard = (int)operation_response[4];
			TurnPlayer.setRemainCards(true);
		}
		else if (action == SamStatus.NOT_GAMBLE_CARD)
		{
			btnGambleCards.gameObject.SetActive(true);
		}
		else if (action == SamStatus.SKIP_TURN)
		{
			TurnPlayer.onSkipTurn();
		}
		else if (action == SamStatus.SPECIAL_TURN)
		{
			TurnPlayer.stopTimer();
			onSpecialTurn(operation_response);
		}
		else if (action == SamStatus.FINISHED)
		{
			SubStatus = action;
			doStartTurnTimer();
			onFinished(operation_response);
		}
	}

	/// <summary>
	/// The finish: 2 the hands left, 3 the instant winners ("tới trắng"), 4/5 each seat's win (1,
	/// -1, 0) and lose kind, 6 the cards left ("thối"), 7 (after a "báo sâm") each seat's knock
	/// result. A hand of all ten cards never played is "cóng"; the others' hands open face up.
	/// </summary>
	void onFinished(OperationResponse operation_response)
	{
		int[][] remain_cards = (int[][])operation_response[2];
		int[] winners = (int[])operation_response[3];
		int[] wins = (int[])operation_response[4];
		int[] loses = (int[])operation_response[5];
		RemainCardType[] remain_types = (RemainCardType[])operation_response[6];
		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			SamPlayerController player = (SamPlayerController)getPlayerByIndex(i);
			player.setRankInBoard(wins[i], loses[i]);
			player.setResultRemainCard(remain_types[i]);
			if (operation_response.Parameters.ContainsKey(7))
				player.setResultKnock(((bool[])operation_response[7])[i]);
			if (winners.Contains(player.Id))
				player.setResultGambleAllCards(true);
			else if (remain_cards[i].Length == NumCards)
				player.setResultGambleAllCards(false);
			player.RemainCardsArea.SetActive(false);

			if (player.Id == Mine.Id)
				SoundController.play(wins[i] == 1 ? SoundController.Instance.Win : SoundController.Instance.Lose);
			if (player.Id == Mine.Id || player.EmptyCards)
				continue;
			player.onOpenAllCards(remain_cards[i], ListPlayers.IndexOf(player));
			player.Status = PlayerStatus.FINISHED;
		}
		foreach (CardItemController card_item in BoardCardItems)
			card_item.gameObject.SetActive(false);
		btnSortCards.gameObject.SetActive(false);
	}

	void hideButtons()
	{
		btnGambleCards.gameObject.SetActive(false);
		btnGambleCards.isEnabled = true;
		btnSkipTurn.gameObject.SetActive(false);
		btnRegisterKnock.gameObject.SetActive(false);
		btnCancelKnock.gameObject.SetActive(false);
	}

	// My turn: play (enabled when SamRule finds a set that beats the board), and pass unless I lead.
	void showTurnButtons()
	{
		if (TurnPlayer == null || TurnPlayer.Id != Mine.Id)
			return;
		btnGambleCards.gameObject.SetActive(true);
		btnGambleCards.isEnabled = SamRule.getCardsCanGamble(BoardCards, TurnPlayer.ListCards, null) != null;
		btnSkipTurn.gameObject.SetActive(BoardCards.Count > 0);
	}

	// Near the board's centre, shifted a little at random so plays do not lie exactly on each other.
	Vector3 boardPosition()
	{
		return gameObject.transform.position + new Vector3(0.02f * Utils.getRandom(-5, 5), 0.02f * Utils.getRandom(-5, 5), 0);
	}

	void putOnBoard(CardItemController card_item, CCard card, ref Vector3 to_position)
	{
		card_item.show(card.SpriteName, true);
		card_item.onMoveCard(card_item.gameObject.transform.position, to_position, 0.25f);
		card_item.onZoomOut(0.25f);
		card_item.setDepth(BoardCardDepth++);
		BoardCardItems.Add(card_item);
		to_position += GameConfigs.CardOnBoardOffset;
	}

	/// <summary>
	/// Lays the hands: item i of each seat in turn, mine face up with its click, the others' face
	/// down. With effect it deals them 0.07 s apart and then sorts my hand; the seats' items past
	/// their cards left stay hidden.
	/// </summary>
	IEnumerator doDealCards(bool effect)
	{
		for (int i = 0; i < NumCards; i++)
		{
			for (int j = 0; j < ListPlayerIds.Count; j++)
			{
				SamPlayerController player = (SamPlayerController)getPlayerByIndex(j);
				CardItemController card_item = player.ListCardItems[i];
				if (i >= player.RemainCard)
				{
					card_item.gameObject.SetActive(false);
					continue;
				}
				int player_id = player.Id, card_index = i;
				bool mine = player_id == Mine.Id;
				Vector3 position = player.CardsArea.transform.position + (mine ? GameConfigs.CardOnHandOffset * i : Vector3.zero);
				card_item.show(mine ? player.ListCards[i].SpriteName : string.Empty, mine && !effect,
					mine ? () => onPlayerClickCard(player_id, card_index) : (EndCallback)null, player.CardsArea.transform.position);
				card_item.init();
				card_item.setDepth(i);
				if (!effect)
				{
					card_item.gameObject.transform.position = position;
					card_item.gameObject.transform.localScale = mine ? new Vector3(1.2f, 1.2f, 1) : Vector3.one;
					card_item.Opened = false;
					continue;
				}
				card_item.onMoveCard(Vector3.zero, position, 0.25f);
				if (mine)
				{
					card_item.onZoomIn(0.15f);
					card_item.onOpenCard(0.15f, 0.2f);
					card_item.Opened = false;
					SoundController.play(SoundController.Instance.DealCard);
				}
				yield return new WaitForSeconds(0.07f);
			}
		}

		for (int i = 0; i < ListPlayerIds.Count; i++)
		{
			SamPlayerController player = (SamPlayerController)getPlayerByIndex(i);
			if (player.Id != Mine.Id)
				player.setRemainCards(true);
			else if (effect)
				player.onSortCards(false);
		}
		btnSortCards.gameObject.SetActive(Mine.Status != PlayerStatus.VIEWING);
	}

	void onPlayerClickCard(int player_id, int card_index)
	{
		if (SubStatus == SamStatus.DEAL_CARDS || player_id != Mine.Id)
			return;
		SamPlayerController player = (SamPlayerController)getPlayerById(player_id);
		player.onSelectCards(card_index, TurnPlayer != null && TurnPlayer.Id == Mine.Id);
	}

	void onRaffleCardClick(int index)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[21] = SamStatus.CHOOSE_RAFFLE;
		parameters[1] = index;
		MessageSender.MTurn(parameters);
	}

	public void onSortCardClick()
	{
		((SamPlayerController)getPlayerById(Mine.Id)).onSortCards(true);
		SoundController.play(SoundController.Instance.SortCard);
	}

	/// <summary>
	/// Sends the selected cards (key 1 their SamCardType, key 2 their values) if SamRule accepts
	/// them against the board; the board changes when the server answers with GAMBLE_CARD.
	/// </summary>
	public void onGambleCardsClick()
	{
		if (TurnPlayer == null || TurnPlayer.Id != Mine.Id)
			return;
		List<CCard> cards = TurnPlayer.ListCards.Where(c => c.Selected).ToList();
		if (!SamRule.canGambleCards(BoardCards, cards))
			return;
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[1] = SamRule.getCardsType(cards);
		parameters[2] = cards.Select(c => c.Value).ToArray();
		MessageSender.MTurn(parameters);
		hideButtons();
	}

	public void onSkipTurnClick()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[1] = SamCardType.NONE;
		MessageSender.MTurn(parameters);
		((SamPlayerController)getPlayerById(Mine.Id)).onSortCards(false);
		hideButtons();
	}

	public void onRegisterKnockClick()
	{
		sendRegisterKnock(true);
	}

	public void onCancelKnockClick()
	{
		sendRegisterKnock(false);
	}

	// "Báo sâm" or not: key 21 START_REGISTER_KNOCK, key 1 the answer.
	void sendRegisterKnock(bool knock)
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[21] = SamStatus.START_REGISTER_KNOCK;
		parameters[1] = knock;
		MessageSender.MTurn(parameters);
		hideButtons();
	}

	/// <summary>
	/// Moves a play onto the board: my cards by value from my hand (which then closes up), another
	/// seat's from its next unused items. Earlier board cards grey out.
	/// </summary>
	void onPlayerGambleCards(int[] card_values)
	{
		foreach (CardItemController card_item in BoardCardItems)
			card_item.Background.color = new Color32(100, 100, 100, 255);
		BoardCards = card_values.Select((v, i) => new CCard(GameId, v, i)).ToList();
		SamRule.sortCards(ref BoardCards);
		bool is_mine = TurnPlayer.Id == Mine.Id;
		Vector3 to_position = boardPosition();
		foreach (CCard card in BoardCards)
		{
			CCard hand_card = is_mine ? TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card.Value) : null;
			if (is_mine && hand_card == null)
				continue;
			putOnBoard(TurnPlayer.ListCardItems[is_mine ? hand_card.Index : TurnPlayer.CardsUsedCount++], card, ref to_position);
			if (is_mine)
				TurnPlayer.ListCards.Remove(hand_card);
		}
		if (is_mine)
			TurnPlayer.onSortCards(false);
		SoundController.play(SoundController.Instance.DealCard);
	}

	/// <summary>
	/// Settles the hand: 1 the ranks, 2 the balances, 3 the results, 4 the chips. Every loser pays
	/// the rank-0 seat; a seated player waits again after 5 seconds.
	/// </summary>
	public IEnumerator onEndGame(OperationResponse operation_response)
	{
		int[] rank_in_boards = (int[])operation_response[1];
		long[] balances = (long[])operation_response[2];
		long[] result_balances = (long[])operation_response[3];
		long[] chips = (long[])operation_response[4];
		int winner = System.Array.IndexOf(rank_in_boards, 0);
		for (int i = 0; i < rank_in_boards.Length; i++)
		{
			BasePlayerController player = getPlayerByIndex(i);
			player.setResult(rank_in_boards[i], result_balances[i]);
			if (winner >= 0 && i != winner)
				player.MoneyEffect.onPay(getPlayerByIndex(winner).gameObject.transform.position);
		}
		ListCardsArea.SetActive(false);
		bool viewing = Mine.Status == PlayerStatus.VIEWING;
		setPlayerBalances(balances, chips);
		yield return new WaitForSeconds(5);
		if (!viewing)
			onWait();
	}
}
