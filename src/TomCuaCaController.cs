/*
 * The Tom Cua Ca (Bau cua) mini game as MiniGameManager sees it (IGame): it reads the TccTag
 * replies and sends the round's bets. Payloads use TccConst's DATA_* keys: JOIN_GAME carries
 * DATA_CURRENT_STATE (int StatusWait), DATA_TYPE_MONEY (int TypeMoney), DATA_BALANCE_ZEN/COIN
 * (long), DATA_TIME_COUNT (int s), DATA_SHAKE_HISTORIES (int[][] of three faces TOM..HUOU),
 * DATA_TOTAL_BET and DATA_USER_BET (long[6] per cell), DATA_BOARD_NUMBER (int room) and DATA_TURN
 * (long). CONFIRM and ANOTHER_BET send DATA_USER_SEND_BET (long[6]) with the money type and room;
 * their replies carry DATA_USER_BET and the balances. GAMBLE pushes DATA_TOTAL_BET; START and
 * CHANGE_STATUS_BOARD carry the state and time; OPEN_BOWL carries DATA_SHAKE (int[3]),
 * DATA_LUCKY_NUMBER (int[] {cell, DUPLICATED|TRIPLE}, optional), DATA_WIN_BALANCE_ZEN/COIN
 * (long[6] per cell) and the balances. HISTORY and RANKING replies carry DATA_LIST_RESULT rows;
 * ERROR carries the server's text at key 1.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games.Tcc;
using UnityEngine;

/// <summary>
/// Drives one Tom Cua Ca table: the server's replies come in through OnOperationResponse, the
/// player's clicks go out through sendBet, and the fields below carry the room, money type and chip
/// between the two.
/// </summary>
public class TomCuaCaController : MonoBehaviour, IGame
{
    /// <summary>
    /// Awake sets it, so it refers to the most recent instance that has woken.
    /// </summary>
    public static TomCuaCaController Instance;

    /// <summary>
    /// A cell's index is its number on the wire: the server's per-cell arrays are read by the same
    /// index, and onOpenBowl uses each die value directly as an index here, so the order must match
    /// the face order.
    /// </summary>
    public TccCell[] Cells;
    public TccPlayer Player;
    public TccShake Shake;
    public TccLuckyNumber LuckyNumber;
    public TccHistory History;
    public TccRanking Ranking;
    public TccTutorial tutorial;
    public UILabel lbTimeCount;
    public UILabel lbTurn;
    public UILabel lbShakeHistories;
    public UILabel[] lbChips;

    public GameObject btnXacNhan;
    public GameObject btnDatLai;
    public GameObject btnHuyCuoc;
    public GameObject btnGapDoi;

    /// <summary>
    /// Room, CurrentTypeMoney and Chip are copied into the cells by setTypeMoney and setChip, so
    /// assigning them directly changes nothing on screen until one of those runs.
    /// </summary>
    public TypeMoney CurrentTypeMoney = TypeMoney.Zen;
    /// <summary>
    /// Room is used as an index: into each cell's per-room bet arrays and into the three
    /// chip-amount tables in setChip, so it must stay within 0..2.
    /// </summary>
    public int Room = TccConst.TYPE_ROOM_1;
    public int Chip;
    public StatusWait State;

    /// <summary>
    /// onStart fills this, one slot per cell, before the cells are cleared, and DatLai sends it as
    /// it is; with more than six cells onStart would overflow it.
    /// </summary>
    private long[] LastBets = new long[6];
    private List<string> ShakeHistories = new List<string>();
    /// <summary>
    /// Only one countdown may tick at a time; setState stops this one before starting the next.
    /// </summary>
    private Coroutine countDown;

    /// <summary>
    /// Code is sent as the game id and compared with other games' Code in onJoinGame to decide
    /// which games to close.
    /// </summary>
    public int Code { get; set; }
    public string Name { get; set; }
    public bool Enable { get; set; }
    public int Sort { get; set; }
    public string Icon { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void OnEvent(EventData photonEvent)
    {
    }

    /// <summary>
    /// An unknown tag falls through and is ignored.
    /// </summary>
    public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
    {
        switch (subOperationCode)
        {
            case TccTag.ERROR:
                GameController.showToast((string)operationResponse[1]);
                break;
            case TccTag.JOIN_GAME:
                onJoinGame(operationResponse);
                break;
            case TccTag.START:
                onStart(operationResponse);
                break;
            case TccTag.CHANGE_STATUS_BOARD:
                setState((StatusWait)(int)operationResponse[TccConst.DATA_CURRENT_STATE], (int)operationResponse[TccConst.DATA_TIME_COUNT]);
                break;
            case TccTag.GAMBLE:
                updateTotalBets((long[])operationResponse[TccConst.DATA_TOTAL_BET]);
                break;
            case TccTag.CONFIRM:
            case TccTag.ANOTHER_BET:
                onConfirm(operationResponse);
                break;
            case TccTag.OPEN_BOWL:
                onOpenBowl(operationResponse);
                break;
            case TccTag.HISTORY:
                History.show((object[][])operationResponse[TccConst.DATA_LIST_RESULT]);
                GameController.onLoadComplete();
                break;
            case TccTag.RANKING:
                Ranking.show((object[][])operationResponse[TccConst.DATA_LIST_RESULT]);
                GameController.onLoadComplete();
                break;
        }
    }

    /// <summary>
    /// Order matters: Room must be set before setTypeMoney, which copies Room into every cell and
    /// picks the chip amounts by it; setState comes last, so the cells and buttons are unlocked
    /// only after they hold the server's bets.
    /// </summary>
    void onJoinGame(OperationResponse rp)
    {
        // Each other game's OnCloseGame returns early when that game is not active, so EXIT_GAME
        // goes only to games that are open.
        foreach (IGame game in MiniGameManager.Instance.Games.Values)
        {
            if (game.Code != Code)
                game.OnCloseGame();
        }
        gameObject.SetActive(true);
        gameObject.transform.localPosition = Vector3.zero;
        MiniGameManager.Instance.MiniGameObject.showBoard((GameCode)Code);
        setBalances(rp);
        foreach (TccCell cell in Cells)
        {
            cell.init();
            cell.setUser(Player);
        }
        Room = (int)rp[TccConst.DATA_BOARD_NUMBER];
        setTypeMoney((TypeMoney)(int)rp[TccConst.DATA_TYPE_MONEY]);
        updateTotalBets((long[])rp[TccConst.DATA_TOTAL_BET]);
        updateUserBets((long[])rp[TccConst.DATA_USER_BET]);
        // The history is rebuilt from nothing; addShakeHistory puts each row at the top, so the
        // server's rows end up in reverse order. For example, A, B, C are shown as C, B, A.
        ShakeHistories.Clear();
        foreach (int[] shake in (int[][])rp[TccConst.DATA_SHAKE_HISTORIES])
            addShakeHistory(shake);
        lbTurn.text = Localization.Get("phien_") + (long)rp[TccConst.DATA_TURN];
        setState((StatusWait)(int)rp[TccConst.DATA_CURRENT_STATE], (int)rp[TccConst.DATA_TIME_COUNT]);
        tutorial.StartTutorial();
        GameController.onLoadComplete();
    }

    // The new turn: last round's bets are kept for DatLai, the cells are cleared, the bowl shakes.
    void onStart(OperationResponse rp)
    {
        for (int i = 0; i < Cells.Length; i++)
        {
            // This is read before resetUserBet clears it, and only for the current money type and
            // room. For example, confirmed bets of 0, 500, 0, 0, 1000, 0 in Zen room 1 become
            // LastBets, and any bets in other rooms or in Gold are not kept.
            LastBets[i] = userBets(Cells[i])[Room];
            Cells[i].resetUserBet();
            Cells[i].resetTotalBet();
        }
        LuckyNumber.resetDailing();
        lbTurn.text = Localization.Get("phien_") + (long)rp[TccConst.DATA_TURN];
        Shake.gameObject.SetActive(true);
        Shake.doShake();
        setState((StatusWait)(int)rp[TccConst.DATA_CURRENT_STATE], (int)rp[TccConst.DATA_TIME_COUNT]);
    }

    /// <summary>
    /// Only WaitToBet unlocks the cells and the four bet buttons; every other state locks them, and
    /// every call restarts the countdown from time.
    /// </summary>
    void setState(StatusWait state, int time)
    {
        State = state;
        bool betting = state == StatusWait.WaitToBet;
        foreach (TccCell cell in Cells)
            cell.IsClick = betting;
        foreach (GameObject button in new[] { btnXacNhan, btnDatLai, btnHuyCuoc, btnGapDoi })
            button.SetActive(betting);
        if (countDown != null)
            StopCoroutine(countDown);
        countDown = StartCoroutine(countTime(time));
    }

    /// <summary>
    /// Shows time, time−1, … 0 at one-second steps and then stays at 0. For example, 3 gives 3, 2,
    /// 1, 0 over about four seconds; a negative time leaves the label unchanged.
    /// </summary>
    IEnumerator countTime(int time)
    {
        for (; time >= 0; time--)
        {
            lbTimeCount.text = time.ToString();
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// The cells' user bets are cleared first and then overwritten with the server's figures, so
    /// the reply, not the local pending amounts, becomes the shown bet; ANOTHER_BET replies take
    /// the same path.
    /// </summary>
    void onConfirm(OperationResponse rp)
    {
        foreach (TccCell cell in Cells)
            cell.resetUserBet(true);
        updateUserBets((long[])rp[TccConst.DATA_USER_BET]);
        setBalances(rp);
    }

    void onOpenBowl(OperationResponse rp)
    {
        int[] dices = (int[])rp[TccConst.DATA_SHAKE];
        Shake.gameObject.SetActive(true);
        Shake.showDices(dices);
        Shake.doOpenBowl();
        // A face that comes up twice calls changeColorWin twice on the same cell.
        foreach (int dice in dices)
            Cells[dice].changeColorWin();
        if (rp.Parameters.ContainsKey(TccConst.DATA_LUCKY_NUMBER))
        {
            int[] lucky = (int[])rp[TccConst.DATA_LUCKY_NUMBER];
            LuckyNumber.gameObject.SetActive(true);
            LuckyNumber.startDialing(lucky[0], lucky[1]);
        }
        // Only the win array of the money type on display is read; a cell with a zero or negative
        // entry gets no effect.
        long[] wins = (long[])rp[CurrentTypeMoney == TypeMoney.Zen ? TccConst.DATA_WIN_BALANCE_ZEN : TccConst.DATA_WIN_BALANCE_COIN];
        for (int i = 0; i < Cells.Length; i++)
        {
            if (wins[i] > 0)
                Cells[i].showEffectBalance(wins[i], true);
        }
        setBalances(rp);
        addShakeHistory(dices);
    }

    void setBalances(OperationResponse rp)
    {
        // Both balances are stored whichever money type is shown.
        Mine.Zen = (long)rp[TccConst.DATA_BALANCE_ZEN];
        Mine.Gold = (long)rp[TccConst.DATA_BALANCE_COIN];
        Player.Reset();
    }

    void addShakeHistory(int[] shake)
    {
        // Each face is printed by its TypeCell name; a value with no member of that name prints as
        // its number.
        ShakeHistories.Insert(0, string.Format("{0} {1} {2}", (TypeCell)shake[0], (TypeCell)shake[1], (TypeCell)shake[2]));
        lbShakeHistories.text = string.Join("\n", ShakeHistories);
    }

    /// <summary>
    /// The array must have at least Cells.Length entries; updateUserBets has the same requirement.
    /// </summary>
    void updateTotalBets(long[] totals)
    {
        for (int i = 0; i < Cells.Length; i++)
            Cells[i].updateTotalBet(totals[i]);
    }

    void updateUserBets(long[] bets)
    {
        for (int i = 0; i < Cells.Length; i++)
            Cells[i].updateUserBet(bets[i]);
    }

    /// <summary>
    /// Returns the whole per-room array for the current money type; callers index it with Room.
    /// </summary>
    long[] userBets(TccCell cell)
    {
        return CurrentTypeMoney == TypeMoney.Zen ? cell.UserBetZen : cell.UserBetGold;
    }

    #region -- Room, money and chips --

    public void onRoom1Click() { setRoom(TccConst.TYPE_ROOM_1); }
    public void onRoom2Click() { setRoom(TccConst.TYPE_ROOM_2); }
    public void onRoom3Click() { setRoom(TccConst.TYPE_ROOM_3); }
    public void onChip1Click() { setChip(0); }
    public void onChip2Click() { setChip(1); }
    public void onChip3Click() { setChip(2); }

    public void onTypeMoneyClick()
    {
        setTypeMoney(CurrentTypeMoney == TypeMoney.Zen ? TypeMoney.Gold : TypeMoney.Zen);
    }

    /// <summary>
    /// setTypeMoney is called with the unchanged type only so that it copies the new room into the
    /// cells and refreshes the chip amounts.
    /// </summary>
    void setRoom(int room)
    {
        Room = room;
        setTypeMoney(CurrentTypeMoney);
    }

    /// <summary>
    /// It ends in setChip(Chip), so the chip labels and the cells' chip amount follow both the new
    /// type and the room.
    /// </summary>
    void setTypeMoney(TypeMoney type)
    {
        CurrentTypeMoney = type;
        if (type == TypeMoney.Zen)
            Player.showZen();
        else
            Player.showCoin();
        foreach (TccCell cell in Cells)
        {
            cell.BoardNumber = Room;
            cell.CellMoneyType = type;
            cell.showUserBet();
        }
        setChip(Chip);
    }

    /// <summary>
    /// The table picks a row by room and then an amount by chip. For example, Room 1, Gold and chip
    /// 2 give the cells TYPE_AMOUNT_COIN_2[2], while the labels show every amount of
    /// TYPE_AMOUNT_COIN_2. Each table row needs at least lbChips.Length entries.
    /// </summary>
    void setChip(int chip)
    {
        Chip = chip;
        int[][] zen = { TccConst.TYPE_AMOUNT_ZEN_1, TccConst.TYPE_AMOUNT_ZEN_2, TccConst.TYPE_AMOUNT_ZEN_3 };
        int[][] coin = { TccConst.TYPE_AMOUNT_COIN_1, TccConst.TYPE_AMOUNT_COIN_2, TccConst.TYPE_AMOUNT_COIN_3 };
        int[] amounts = (CurrentTypeMoney == TypeMoney.Zen ? zen : coin)[Room];
        for (int i = 0; i < lbChips.Length; i++)
            lbChips[i].text = AppUtils.FormatMoney(amounts[i]);
        foreach (TccCell cell in Cells)
            cell.setAmount(amounts[chip]);
    }

    #endregion

    #region -- Buttons --

    /// <summary>
    /// Sends the pending amounts of the current money type and room; the cells show them as placed
    /// only when the CONFIRM reply reaches onConfirm.
    /// </summary>
    public void onXacNhanClick()
    {
        long[] bets = new long[Cells.Length];
        for (int i = 0; i < Cells.Length; i++)
            bets[i] = (CurrentTypeMoney == TypeMoney.Zen ? Cells[i].TempUserBetZen : Cells[i].TempUserBetGold)[Room];
        sendBet(TccTag.CONFIRM, bets);
    }

    /// <summary>
    /// Nothing is sent: only the pending amounts on the cells are dropped.
    /// </summary>
    public void onHuyCuocClick()
    {
        foreach (TccCell cell in Cells)
            cell.clearCurrentBet();
    }

    /// <summary>
    /// Until the first START after this object is created, LastBets is still all zeros.
    /// </summary>
    public void onDatLaiClick()
    {
        sendBet(TccTag.ANOTHER_BET, LastBets);
    }

    // Doubles this round's bets: the same again goes out.
    public void onGapDoiClick()
    {
        long[] bets = new long[Cells.Length];
        for (int i = 0; i < Cells.Length; i++)
            bets[i] = userBets(Cells[i])[Room];
        sendBet(TccTag.ANOTHER_BET, bets);
    }

    void sendBet(int tag, long[] bets)
    {
        // Every bet goes out with the current money type and room beside the amounts, one amount
        // per cell.
        MiniGameManager.SendMessage(new Dictionary<byte, object>
        {
            { (byte)PARAM.GAME_ID, Code },
            { (byte)PARAM.SUB_OP, tag },
            { TccConst.DATA_TYPE_MONEY, (int)CurrentTypeMoney },
            { TccConst.DATA_BOARD_NUMBER, Room },
            { TccConst.DATA_USER_SEND_BET, bets },
        });
    }

    /// <summary>
    /// The list is filled later, when the HISTORY reply arrives in OnOperationResponse; ranking
    /// works the same way through RANKING.
    /// </summary>
    public void onHistoryClick()
    {
        History.gameObject.SetActive(true);
        History.onGetHistory(CurrentTypeMoney);
    }

    public void onRankingClick()
    {
        Ranking.gameObject.SetActive(true);
        Ranking.onGetRanking(CurrentTypeMoney);
    }

    public void onCloseClick()
    {
        OnCloseGame();
    }

    #endregion

    /// <summary>
    /// Returning early when already hidden keeps a closed game from sending EXIT_GAME again.
    /// </summary>
    public void OnCloseGame()
    {
        if (!gameObject.activeSelf)
            return;
        MiniGameManager.SendMessage(new Dictionary<byte, object> { { (byte)PARAM.GAME_ID, Code }, { (byte)PARAM.SUB_OP, TccTag.EXIT_GAME } });
        gameObject.SetActive(false);
        MiniGameManager.Instance.MiniGameObject.hideMark();
    }
}
