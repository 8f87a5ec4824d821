/*
 * Server messages drive the table: onBoardInfosResponse rebuilds a hand already in play,
 * onStartGame clears the last hand and posts the blinds, and onTurn routes each PokerStatus to the
 * deal, a new turn, board cards, the showdown or one seat's action. onNewTurn stores ToCall and
 * either answers at once from the auto toggles or shows the action bar, whose buttons all send
 * through sendAction. addBoardCards and showHand share BoardCards to rate hands, on the card items
 * init builds. onEndGame pays the winners and, after five seconds, returns a seated player to
 * waiting.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

// The Poker table: blinds, two cards a seat, betting rounds through the action bar, five board
// cards, the pot and the showdown. A seat that folds is out of the hand (Status FINISHED).
public class PokerBoardController : BaseBoardController
{
    public static PokerBoardController Instance;

    /// <summary>
    /// The raise amount onRaiseClick sends; no code in this class assigns it.
    /// </summary>
    public long valueBetPlus { get; set; }

    public listButtonController listButton;
    public GroupChipManager GroupChip;
    public GameObject BoardCardsArea;
    public PokerTutorial Tutorial;
    public PopupBuyIn PopupBuyIn;

    /// <summary>
    /// One item per board card; addBoardCards takes item BoardCards.Count, so the flop fills items
    /// 0 to 2 and later cards continue from 3.
    /// </summary>
    const int NUM_BOARD_CARDS = 5;
    /// <summary>
    /// Horizontal gap between board items: item i sits at (i - 2) * 60, from -120 to 120, centred
    /// on BoardCardsArea.
    /// </summary>
    const float BOARD_CARD_SPACE = 60f;
    static readonly Vector3 PotPosition = new Vector3(0, 70, 0);

    [HideInInspector]
    public PokerStatus SubStatus { get; set; }
    /// <summary>
    /// Each card's Index is its place on the board and the BoardCardItems slot showing it;
    /// clearHand replaces the list every hand.
    /// </summary>
    public List<CCard> BoardCards = new List<CCard>();
    List<CardItemController> BoardCardItems = new List<CardItemController>();
    /// <summary>
    /// The amount to call from the last new turn: zero offers check, above zero offers call and is
    /// what onCallClick sends.
    /// </summary>
    long ToCall { get; set; }

    /// <summary>
    /// The label a seat shows after its action; onTurn looks up every status its earlier branches
    /// leave, so only these five may arrive there.
    /// </summary>
    static readonly Dictionary<PokerStatus, string> ActionTexts = new Dictionary<PokerStatus, string>()
    {
        { PokerStatus.CHECK, "Xem bài" },
        { PokerStatus.CALL, "Theo" },
        { PokerStatus.RAISE, "Thêm cược" },
        { PokerStatus.ALL_IN, "Tất tay" },
        { PokerStatus.FOLD, "Bỏ bài" }
    };

    void Awake()
    {
        Instance = this;
        GameId = GameCode.POKER;
    }

    protected override void init()
    {
        // base.init runs on every call, but the Inited guard builds the seat and board card items
        // only once and reuses them in later hands.
        base.init();
        if (!Inited)
        {
            foreach (BasePlayerController player in ListPlayers)
                for (int j = 0; j < GameConfigs.NumCardsPerPlayer[GameId]; j++)
                    player.ListCardItems.Add(Utils.createGO(ResourceControllers.prefabCardItem, player.CardsArea).GetComponent<CardItemController>());
            for (int i = 0; i < NUM_BOARD_CARDS; i++)
                BoardCardItems.Add(Utils.createGO(ResourceControllers.prefabCardItem, BoardCardsArea,
                    Vector3.zero, new Vector3((i - 2) * BOARD_CARD_SPACE, 0, 0)).GetComponent<CardItemController>());
        }
        Inited = true;
    }

    // 206 keys 21 PokerStatus, 22/23 long min/max buy-in; a hand in play: 24 dealer id, 25 small and
    // 26 big blind ids, 27 long[] bets and 28 bool[] folds (ListPlayerIds order), 29 int[] board
    // cards, 30 long pot, 31 int[] my cards, 32 turn id, 33 timeout, 34 to call, 35/36 min/max raise.
    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        SubStatus = (PokerStatus)(int)operation_response[21];
        // The old hand's items, chips and labels go before anything is restored, so a table with
        // no hand in play is left empty.
        clearHand();
        if (Mine.Status != PlayerStatus.VIEWING)
        {
            // A seated player with no chips is asked to buy in between the minimum (22) and
            // maximum (23).
            if (MinePlayer.Chip == 0)
            {
                PopupBuyIn.gameObject.SetActive(true);
                PopupBuyIn.ShowPopupBuyIn((long)operation_response[22], (long)operation_response[23], Id, GameId, GameController.CurrentRoomId);
            }
            Tutorial.StartTutorial();
            if (ListPlayerIds.Count == 1)
                Tutorial.RunTutorial(Tutorial.TutorialInvitePlayer, Tutorial.statusInvitePlayer, PokerTutorial.status_run.InvitePlayer);
        }
        // Keys 24 onward are only read past this point, when a hand is in play.
        if (SubStatus == PokerStatus.NONE || SubStatus == PokerStatus.FINISHED)
            return;
        // first_bet is false here because each seat's bet comes from key 27 below, so the blinds
        // are not posted a second time.
        showBlinds((int)operation_response[24], (int)operation_response[25], (int)operation_response[26], false);
        long[] bets = (long[])operation_response[27];
        bool[] folds = (bool[])operation_response[28];
        int[] my_cards = (int[])operation_response[31];
        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            PokerPlayerController player = (PokerPlayerController)getPlayerByIndex(i);
            if (bets[i] > 0)
                player.onBet(bets[i], false);
            // A folded seat is only marked FINISHED and keeps the hidden items clearHand left; a
            // seat still PLAYING gets its hand, face up for me and face down for others.
            if (folds[i])
                player.Status = PlayerStatus.FINISHED;
            else if (player.Status == PlayerStatus.PLAYING)
                showHand(player, player.Id == Mine.Id ? my_cards : null);
        }
        // showHand rated my hand with an empty board, since clearHand emptied BoardCards;
        // addBoardCards rates it again once the board cards are in.
        addBoardCards((int[])operation_response[29], (long)operation_response[30]);
        onNewTurn((int)operation_response[32], (int)operation_response[33], (long)operation_response[34],
            (long)operation_response[35], (long)operation_response[36]);
    }

    // 215 {1 dealer id, 2 small blind id, 3 big blind id}.
    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);
        clearHand();
        // first_bet true posts the blinds: with Bet 1000 the small blind bets 500 and the big
        // blind 1000.
        showBlinds((int)operation_response[1], (int)operation_response[2], (int)operation_response[3], true);
        listButton.resetBtAuto();
    }

    void clearHand()
    {
        // Every seat in ListPlayers is cleared, not just the seated ids, so an emptied seat shows
        // nothing from the last hand.
        foreach (PokerPlayerController player in ListPlayers)
        {
            foreach (CardItemController card in player.ListCardItems)
                card.gameObject.SetActive(false);
            foreach (TweenPosition chip in player.listTwpMove)
                chip.gameObject.SetActive(false);
            player.ChipEffect.gameObject.SetActive(false);
            player.FillTimer.gameObject.SetActive(false);
            player.CardType.SetActive(false);
            player.lblStatusPlayer.gameObject.SetActive(false);
            player.iconDealer.SetActive(false);
            player.HideSB();
            player.HideBB();
            player.Bet = 0;
        }
        foreach (CardItemController card in BoardCardItems)
            card.gameObject.SetActive(false);
        BoardCards = new List<CCard>();
        GroupChip.hide();
        listButton.hideButtons();
        listButton.hideBtAuto();
    }

    void showBlinds(int dealer_id, int small_blind_id, int big_blind_id, bool first_bet)
    {
        getPlayerById(dealer_id).iconDealer.SetActive(true);
        PokerPlayerController small_blind = (PokerPlayerController)getPlayerById(small_blind_id);
        PokerPlayerController big_blind = (PokerPlayerController)getPlayerById(big_blind_id);
        small_blind.ShowSB();
        big_blind.ShowBB();
        if (first_bet)
        {
            small_blind.onBet(Bet / 2, false, true);
            big_blind.onBet(Bet, false, true);
        }
    }

    // Two cards on the seat, face up when their values are known.
    void showHand(PokerPlayerController player, int[] values)
    {
        player.CardsArea.SetActive(true);
        // setCards fills ListCards first, since the loop reads ListCards[i] for each item when
        // values are given; with null values each item shows face down with no sprite.
        if (values != null)
            player.setCards(values);
        for (int i = 0; i < player.ListCardItems.Count; i++)
        {
            CardItemController card = player.ListCardItems[i];
            card.init();
            card.show(values != null ? player.ListCards[i].SpriteName : string.Empty, values != null);
            card.onSortCardNotEffect(GameConfigs.PokerCardPositions[i], GameConfigs.PokerCardRotations[i]);
            card.setDepth(i);
        }
        // The type is the best hand of the two cards with the board cards dealt so far.
        if (values != null)
            player.setCardType(PokerRule.getBestCardsValue(player.ListCards, BoardCards).Type);
    }

    void addBoardCards(int[] values, long pot)
    {
        foreach (int value in values)
        {
            CCard card = new CCard(GameId, value, BoardCards.Count);
            CardItemController item = BoardCardItems[BoardCards.Count];
            item.show(card.SpriteName, true);
            item.setDepth(card.Index);
            BoardCards.Add(card);
        }
        GroupChip.show(pot, PotPosition);
        PokerPlayerController mine = (PokerPlayerController)MinePlayer;
        if (mine != null && mine.Status == PlayerStatus.PLAYING && mine.ListCardItems[0].gameObject.activeSelf)
            mine.setCardType(PokerRule.getBestCardsValue(mine.ListCards, BoardCards).Type);
    }

    public override void onTurn(OperationResponse operation_response)
    {
        base.onTurn(operation_response);
        PokerStatus status = (PokerStatus)(int)operation_response[1];
        if (status == PokerStatus.DEAL_CARDS)
        {
            // 2 my cards.
            SubStatus = status;
            // Every seated id gets a hand, mine with the values in key 2 and the rest face down.
            ListCardsArea.SetActive(true);
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                PokerPlayerController player = (PokerPlayerController)getPlayerByIndex(i);
                showHand(player, player.Id == Mine.Id ? (int[])operation_response[2] : null);
            }
            if (Mine.Status != PlayerStatus.VIEWING)
                Tutorial.RunTutorial(Tutorial.TutorialPlayerCard, Tutorial.statusPlayerCard, PokerTutorial.status_run.PlayerCard);
        }
        else if (status == PokerStatus.NEW_TURN)
        {
            // 2 id, 3 timeout, 4 to call, 5 min raise, 6 max raise.
            SubStatus = status;
            onNewTurn((int)operation_response[2], (int)operation_response[3], (long)operation_response[4],
                (long)operation_response[5], (long)operation_response[6]);
        }
        else if (status == PokerStatus.BOARD_CARDS)
        {
            // 2 new cards, 3 long pot: this round's bets go to the pot.
            SubStatus = status;
            doStartTurnTimer(null, 0);
            addBoardCards((int[])operation_response[2], (long)operation_response[3]);
            foreach (int id in ListPlayerIds)
            {
                BasePlayerController player = getPlayerById(id);
                // Bets reset to zero each betting round, so a later action's bet compares with
                // this round only; chips still shown slide to the pot.
                player.Bet = 0;
                if (player.ChipEffect.gameObject.activeSelf)
                    player.ChipEffect.onMove(GroupChip.transform.position);
            }
            if (Mine.Status != PlayerStatus.VIEWING)
                Tutorial.RunTutorial(Tutorial.TutorialBoardCard, Tutorial.statusBoardCard, PokerTutorial.status_run.BoardCard);
        }
        else if (status == PokerStatus.FINISHED)
        {
            // 2 int[][] hands in ListPlayerIds order (empty for a folded seat).
            SubStatus = status;
            doStartTurnTimer(null, 0);
            listButton.hideButtons();
            listButton.hideBtAuto();
            int[][] hands = (int[][])operation_response[2];
            for (int i = 0; i < ListPlayerIds.Count; i++)
                if (hands[i].Length > 0)
                    showHand((PokerPlayerController)getPlayerByIndex(i), hands[i]);
        }
        else
        {
            // CHECK to FOLD: 2 id, 3 long bet this round, 4 long chips.
            PokerPlayerController player = (PokerPlayerController)getPlayerById((int)operation_response[2]);
            long bet = (long)operation_response[3];
            player.stopTimer();
            // Key 3 is the seat's total for the round, so onBet runs only when it changed: a check
            // keeps it, and a call from 500 to 1000 posts 1000.
            if (bet > 0 && bet != player.Bet)
                player.onBet(bet, true);
            player.setChip((long)operation_response[4]);
            player.lblStatusPlayer.gameObject.SetActive(true);
            player.lblStatusPlayer.text = ActionTexts[status];
            if (status == PokerStatus.FOLD)
            {
                // A fold takes the seat out of the hand: its cards and hand type disappear, and if
                // it is mine the auto bar goes too.
                player.Status = PlayerStatus.FINISHED;
                foreach (CardItemController card in player.ListCardItems)
                    card.gameObject.SetActive(false);
                player.CardType.SetActive(false);
                if (player.Id == Mine.Id)
                    listButton.hideBtAuto();
            }
        }
    }

    void onNewTurn(int turn_id, int timeout, long to_call, long min_raise, long max_raise)
    {
        doStartTurnTimer(getPlayerById(turn_id), timeout);
        ToCall = to_call;
        listButton.hideButtons();
        BasePlayerController mine = MinePlayer;
        // A viewer or a folded seat gets no buttons at all.
        if (mine == null || mine.Status != PlayerStatus.PLAYING)
            return;
        if (turn_id != Mine.Id)
        {
            listButton.showBtAuto();
            return;
        }
        listButton.hideBtAuto();
        // The toggles are checked in this order: auto_theo or auto_theo_moi_cuoc (check when
        // ToCall is 0, else call), then auto_bo_bai (fold), then auto_xem_bai_bo_bai (check, else
        // fold); each answers at once without showing the bar.
        if (listButton.auto_theo.value || listButton.auto_theo_moi_cuoc.value)
        {
            if (ToCall == 0)
                onCheckClick();
            else
                onCallClick();
            return;
        }
        if (listButton.auto_bo_bai.value)
        {
            onFoldClick();
            return;
        }
        if (listButton.auto_xem_bai_bo_bai.value)
        {
            if (ToCall == 0)
                onCheckClick();
            else
                onFoldClick();
            return;
        }
        // Check and call never show together: ToCall decides which, and the call button carries
        // the amount.
        listButton.bt_xem_bai.gameObject.SetActive(ToCall == 0);
        listButton.bt_theo.gameObject.SetActive(ToCall > 0);
        listButton.tx_theo.text = AppUtils.FormatMoney(ToCall, true, string.Empty, string.Empty);
        listButton.bt_them_cuoc.gameObject.SetActive(true);
        listButton.bt_tat_tay.gameObject.SetActive(true);
        listButton.bt_bo_bai.gameObject.SetActive(true);
        // The raise slider spans the server's min and max raise and starts at zero;
        // onChangeValueSlider is then run on that value.
        listButton.minSlider = min_raise;
        listButton.maxSlider = max_raise;
        listButton.slider_them_cuoc.value = 0;
        listButton.onChangeValueSlider();
        Tutorial.RunTutorial(Tutorial.TutorialBtPlayCard, Tutorial.statusBtPlayCard, PokerTutorial.status_run.BtPlayCard);
    }

    // MTurn {1 action, 2 long amount}.
    void sendAction(PokerStatus action, long amount)
    {
        // Buttons hide as soon as an action is sent, so one turn sends one action.
        listButton.hideButtons();
        MessageSender.MTurn(new Dictionary<byte, object> { { 1, action }, { 2, amount } });
    }

    public void onCheckClick()
    {
        sendAction(PokerStatus.CHECK, 0);
    }

    public void onCallClick()
    {
        sendAction(PokerStatus.CALL, ToCall);
    }

    public void onRaiseClick()
    {
        sendAction(PokerStatus.RAISE, valueBetPlus);
    }

    public void onAllInClick()
    {
        sendAction(PokerStatus.ALL_IN, MinePlayer.Chip);
    }

    public void onFoldClick()
    {
        sendAction(PokerStatus.FOLD, 0);
    }

    // 216 {1 ranks, 2 balances, 3 results, 4 chips}: the showdown's hands stay open; the pot goes
    // to the winners (rank 0).
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        int[] rank_in_boards = (int[])operation_response[1];
        long[] balances = (long[])operation_response[2];
        long[] result_balances = (long[])operation_response[3];
        long[] chips = (long[])operation_response[4];
        // The pot's position is taken before GroupChip hides; with no pot showing the table's own
        // position is used.
        Vector3 pot = GroupChip.gameObject.activeSelf ? GroupChip.transform.position : transform.position;
        GroupChip.hide();
        for (int i = 0; i < rank_in_boards.Length; i++)
        {
            PokerPlayerController player = (PokerPlayerController)getPlayerByIndex(i);
            // A seat that stayed in and still shows its cards gets a plain win (1, rank 0) or loss
            // (-1); any other seat shows its rank and result balance.
            if (player.Status == PlayerStatus.PLAYING && player.ListCardItems[0].gameObject.activeSelf)
                player.setStatusWin(rank_in_boards[i] == 0 ? 1 : -1);
            else
                player.setResult(rank_in_boards[i], result_balances[i]);
            // Every rank 0 seat, ties included, gets the chip move between seat and pot and a plus
            // amount.
            if (rank_in_boards[i] == 0)
            {
                StartCoroutine(player.effectMoveListChip(player.transform.position, pot, 0.5f, 0.1f));
                player.showTextPlusMoney(AppUtils.FormatMoney(result_balances[i], true, string.Empty, "+"));
            }
        }
        setPlayerBalances(balances, chips);
        // Viewing is read before the pause, so what follows the five-second wait depends on the
        // state at the end of the hand.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        yield return new WaitForSeconds(5);
        if (!viewing)
            onWait();
    }
}
