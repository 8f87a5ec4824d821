/*
 * Drives the Up/Down mini game through the scene, from login to closing. Open replays a login,
 * opens the mini-game list from the lobby or from a table, checks that the join request (sub-op
 * 200) went out, and pushes the joinGame JSON. Push wraps each server JSON message in op 101 for
 * game code 13, and Sent decodes the JSON the client sent back. Playing builds on Open by starting
 * a round and waiting for the card to land. The tests then check the board's labels, buttons,
 * toasts and requests.
 */
using System.Linq;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The Up/Down jobs, through the scene as the player builds it: I am An (7) with 50000 Zen
// and 100 Gold, in the lobby (or at a TLMN table where the board HUD is needed).
public class UpDownTests
{
    /// <summary>
    /// Replays the replies a login needs, in order, and the waits give the scene time to handle
    /// them. The balances given in the header come from the 201 reply.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [2,3], 2: [""tlmn"",""tlmn2""], 3: [""Tiến lên"",""Tiến lên đấu trường""], 4: [""TL"",""TLDT""], 5: [4,4], 6: [true,true], 7: [1,2]}
wait 0.2";
    /// <summary>
    /// Seats the player at a table, which supplies the board HUD the jackpot test checks.
    /// </summary>
    const string Table = @"reply 203 {1: 2, 2: [11L], 3: [""B""], 4: [1000L], 5: [4], 6: [1]}
reply 206 {1: 11L, 2: 8, 3: 0, 4: 1000L, 12: 2, 17: 4, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [2,2], 11: [true,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], 21: 0}
wait 0.2";
    /// <summary>
    /// Lists Tai Xiu (code 10) as game1 and Up/Down (code 13) as game2. At a table the Tai Xiu
    /// entry is cut out, so Up/Down is the only GameItem.
    /// </summary>
    const string List = @"op 101 {103: 201, 1: [[10, ""TaiXiu"", ""True"", ""1""], [13, ""UpDown"", ""True"", ""2""]]}";
    /// <summary>
    /// Opens Tai Xiu first, so the opening test can check that Up/Down closes it.
    /// </summary>
    const string TaiXiu = @"call MiniGameManager onMiniGameClick
click pnMiniGame/Grid/game1
op 101 {102: 10, 103: 400, 1: 30, 2: 77L, 3: 2L, 4: 3L, 5: 0L, 6: 0L, 7: 1L, 8: 0L, 9: 0L, 10: 0L, 12: 12000L, 13: 50L, 14: 1, 15: 100L, 16: 1L, 23: 0}
wait 0.5
";
    /// <summary>
    /// Money type 2 is Zen, so every icon reads "zen1". Card 7 of type 1 shows as "7_ro".
    /// </summary>
    const string Join = @"""codeRun"":""joinGame"",""ok"":true,""moneyType"":2,""prize"":""500000"",""card"":{""cardNumber"":7,""cardType"":1},""session"":""1234"",""balance"":""50000""";
    /// <summary>
    /// CARD is replaced with a card number in both the current card and the history entry. ACount 1
    /// lights the first ace only, and time 30 sets both the clock and the timeout.
    /// </summary>
    const string Round = @"""card"":{""cardNumber"":CARD,""cardType"":2},""playing"":true,""session"":""1235"",""balance"":""40000"",""prize"":""510000"",""ACount"":1,""winUp"":""11000"",""winDown"":""10500"",""time"":30,""currentBet"":""10000"",""history"":[{""cardNumber"":CARD,""cardType"":2}]";

    static UpDownBoard Board { get { return MiniGameManager.Instance.UpDownObject.GetComponent<UpDownBoard>(); } }

    /// <summary>
    /// The default "playing": false leaves the board idle. A test can pass the Round text instead
    /// to rejoin a round already in play.
    /// </summary>
    static UpDownBoard Open(string more = @",""playing"":false", bool table = false, string taiXiu = "")
    {
        // Clears saved preferences so nothing stored by an earlier test carries over.
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        // At a table, the game's own list of mini games (with Up/Down alone), else the lobby's.
        Scene.Run(Login + "\n" + (table ? Table + "\n" + List.Replace(@"[10, ""TaiXiu"", ""True"", ""1""], ", "") + "\ncall PanelGeneral onOpenPnMG\nclick GameController/PanelListMiniInGame/Grid/GameItem"
            : List + "\n" + taiXiu + "call MiniGameManager onMiniGameClick\nclick pnMiniGame/Grid/game2"));
        // The join request must be the last message sent before the joinGame reply is pushed.
        Assert.Equal(200, GameServerStandIn.Sent.Last().Value[103]);
        Push("{" + Join + more + "}");
        Scene.Run("wait 0.5");
        return Board;
    }

    // An Up/Down message (op 101, sub-op MiniGame, the JSON under key 1).
    static void Push(string json)
    {
        Scene.Run("op 101 {102: 13, 103: 1, 1: json" + json + "}");
    }

    // A round started on the given card and landed.
    static UpDownBoard Playing(int card = 7)
    {
        UpDownBoard board = Open();
        // The start request only leaves after a tenth of a second, and the 0.2 wait covers that
        // delay.
        Scene.Run("click NewRoundBtn\nwait 0.2");
        Push(@"{""codeRun"":""start"",""ok"":true," + Round.Replace("CARD", card.ToString()) + "}");
        // The card is still falling 1.5 seconds after the start reply and has landed by 4 seconds.
        Scene.Run("wait 4");
        return board;
    }

    static JSONNode[] Sent()
    {
        // Only op 101 messages carrying key 1 are decoded. The join request made by Open never
        // shows up here, which is why several tests can expect Sent() to be empty.
        return GameServerStandIn.Sent.Where(op => op.Key == 101 && op.Value.ContainsKey(1)).Select(op => JSON.Parse(Encoding.UTF8.GetString((byte[])op.Value[1]))).ToArray();
    }

    static string Toast()
    {
        // Returns null when the popup is hidden, so tests can expect null to mean that no toast
        // was shown.
        return Scene.Shown("GameController/PopupToast") ? GameController.Instance.PopupToast.lblContent.text : null;
    }

    static bool Idle(UpDownBoard board)
    {
        // Idle requires all four conditions: a new round can be started, the button reads "play",
        // the stakes are unlocked and the current bet is "0".
        return board.NewRoundBtn.isEnabled && board.NewRoundLb.text == "play" && board.Bet1.isEnabled && board.CurrentBetInfo.text == "0";
    }

    [Fact]
    public void OpeningClosesTaiXiuAndShowsTheIdleBoardWithItsRoundBalancePrizeIconsAndCard()
    {
        UpDownBoard board = Open(taiXiu: TaiXiu);
        // The last message sent for game code 10 is Tai Xiu's 446 close.
        Assert.Equal(446, GameServerStandIn.Sent.Last(op => op.Key == 101 && (int)op.Value[102] == 10).Value[103]);
        Assert.False(MiniGameManager.Instance.TaiXiuObject.activeSelf);
        Assert.True(board.gameObject.activeInHierarchy);
        Assert.True(MiniGameManager.Instance.MiniGameObject.Mask.gameObject.activeSelf);
        Assert.Equal("Phiên: 1234", board.SessionLb.text);
        Assert.Equal("50.000", board.MoneyLb.text);
        Assert.Equal("500.000", board.PrizeSum.text);
        Assert.All(board.BetMoneyIcons.Concat(new[] { board.MoneyIcon, board.PrizeMoneyIcon }), icon => Assert.Equal("zen1", icon.spriteName));
        Assert.Equal("7_ro", board.CardController.CardCurrent.CardSprite.spriteName);
        Assert.True(Idle(board));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARoundInPlayComesBackWithItsClockHistoryAndButtons()
    {
        // Rejoining with card 4 shows the clock at 0:30 and puts 4 into the history.
        UpDownBoard board = Open("," + Round.Replace("CARD", "4"));
        Assert.Equal("0:30", board.Clock.ClockLb.text);
        Assert.Equal("4", board.UDHistory.GetComponentInChildren<UpDownHistoryItem>().CardNumber.text);
        Assert.True(board.BetUpBtn.isEnabled && board.BetDownBtn.isEnabled);
        Assert.False(board.Bet1.isEnabled || board.NewRoundBtn.isEnabled);
        Assert.True(board.Aces.As[0].Win.gameObject.activeSelf);
        Assert.False(board.Aces.As[1].Win.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("", 1000)]
    [InlineData("toggle Bet2", 10000)]
    [InlineData("toggle Bet3", 50000)]
    [InlineData("toggle Bet4\ntoggle Bet3", 50000)]
    public void TheStakeTogglesSetTheStartBet(string toggles, int bet)
    {
        Open();
        Scene.Run(toggles + "\nclick NewRoundBtn\nwait 0.2");
        Assert.Equal(bet.ToString(), (string)Sent().Single()["startBet"]);
    }

    [Theory]
    [InlineData(2, "toggle Bet4")]
    [InlineData(1, "toggle Bet2")]
    public void AShortBalanceToastsAndSendsNothing(int moneyType, string stake)
    {
        Open();
        // Switches the currency before betting. Bet4 is more than the 50000 Zen and Bet2's 10000
        // is more than the 100 Gold, so both starts are refused.
        Push(@"{""codeRun"":""changeMoney"",""ok"":true,""moneyType"":" + moneyType + @",""prize"":""1""}");
        Scene.Run(stake + "\nclick NewRoundBtn\nwait 0.2");
        Assert.Equal("not_enough_money", Toast());
        Assert.Empty(Sent());
        Assert.True(Idle(Board));
    }

    [Fact]
    public void StartingSendsAfterATenthLocksTheStakesAndLandsOnTheCard()
    {
        UpDownBoard board = Open();
        Scene.Run("click NewRoundBtn");
        Assert.Empty(Sent());
        Assert.False(board.Bet1.isEnabled || board.NewRoundBtn.isEnabled);
        Assert.True(board.CardController.IsFalling());
        Scene.Run("wait 0.1");
        Assert.Equal("start", (string)Sent().Single()["codeRun"]);
        Push(@"{""codeRun"":""start"",""ok"":true," + Round.Replace("CARD", "9") + "}");
        Scene.Run("wait 1.4");
        Assert.True(board.CardController.IsFalling());
        Scene.Run("wait 2.6");
        Assert.False(board.CardController.IsFalling());
        // The card number and the type pick the sprite: 9 of type 2 shows "9_bich".
        Assert.Equal("9_bich", board.CardController.CardCurrent.CardSprite.spriteName);
        // The winUp, winDown and currentBet strings are shown with dot separators.
        Assert.Equal(new[] { "11.000", "10.500", "10.000" }, new[] { board.BetUpInfo.text, board.BetDownInfo.text, board.CurrentBetInfo.text });
        Assert.False(board.NewRoundBtn.isEnabled);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(1, false, true)]
    [InlineData(2, true, false)]
    [InlineData(13, true, true)]
    public void AnAceDisablesUpAndATwoDown(int card, bool up, bool down)
    {
        UpDownBoard board = Playing(card);
        Assert.Equal(up, board.BetUpBtn.isEnabled);
        Assert.Equal(down, board.BetDownBtn.isEnabled);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(1, false)]
    [InlineData(7, null)]
    public void TheClocksTimeOutGuessesUpOnATwoDownOnAnAceElseAtRandom(int card, bool? up)
    {
        Playing(card);
        // The 30-second wait runs out the round's time, so the guess is made for the player. Card
        // 7 checks only that a bet goes out, not which side.
        Scene.Run("wait 30");
        JSONNode bet = Sent().Last();
        Assert.Equal("bet", (string)bet["codeRun"]);
        if (up != null)
            Assert.Equal(up, bet["up"].AsBool);
    }

    [Fact]
    public void AGuessSendsItsSideAndTheLandedCardShowsTheNewBet()
    {
        UpDownBoard board = Playing();
        Scene.Run("click BetDownBtn\nwait 0.1");
        Assert.False(Sent().Last()["up"].AsBool);
        // A result of 1 is a won guess. The landed 3 of type 0 shows "3_co", and the button turns
        // into "stop_playing" so the player can collect.
        Push(@"{""codeRun"":""bet"",""ok"":true,""result"":1,""currentBet"":""21000"",""ACount"":1,""card"":{""cardNumber"":3,""cardType"":0},""winUp"":""25000"",""winDown"":""90000"",""prize"":""511000"",""time"":30,""history"":[]}");
        Scene.Run("wait 4");
        Assert.Equal("3_co", board.CardController.CardCurrent.CardSprite.spriteName);
        Assert.Equal("21.000", board.CurrentBetInfo.text);
        Assert.True(board.NewRoundBtn.isEnabled);
        Assert.Equal("stop_playing", board.NewRoundLb.text);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(@"{""codeRun"":""bet"",""ok"":true,""result"":-1,""currentBet"":""0"",""ACount"":0,""card"":{""cardNumber"":3,""cardType"":0},""winUp"":""0"",""winDown"":""0"",""prize"":""1"",""time"":30,""history"":[]}", null)]
    [InlineData(@"{""codeRun"":""bet"",""ok"":false}", "match_end")]
    [InlineData(@"{""codeRun"":""endRound"",""ok"":false}", "match_end")]
    [InlineData(@"{""codeRun"":""start"",""ok"":false}", "not_enough_money")]
    public void ALostGuessAndEachRefusalRestartTheBoard(string reply, string toast)
    {
        UpDownBoard board = Playing();
        // The endRound case clicks NewRoundBtn and the others click BetUpBtn, so each reply
        // answers the kind of request that was sent. The 4-second wait lets the board settle back
        // to idle.
        Scene.Run(reply.Contains("endRound") ? "click NewRoundBtn\nwait 0.2" : "click BetUpBtn\nwait 0.2");
        Push(reply);
        Assert.Equal(toast, Toast());
        Scene.Run("wait 4");
        Assert.True(Idle(board));
    }

    [Fact]
    public void CollectingSendsEndRoundAndRaisesTheWin()
    {
        UpDownBoard board = Playing();
        Scene.Run("click BetUpBtn\nwait 0.2");
        Push(@"{""codeRun"":""bet"",""ok"":true,""result"":1,""currentBet"":""21000"",""ACount"":1,""card"":{""cardNumber"":9,""cardType"":0},""winUp"":""1"",""winDown"":""1"",""prize"":""1"",""time"":30,""history"":[]}");
        Scene.Run("wait 4\nclick NewRoundBtn\nwait 0.1");
        // The end request repeats the default 1000 stake as startBet. The spaces are stripped so
        // the JSON compares as plain text.
        Assert.Equal("{\"codeRun\":\"endRound\",\"startBet\":\"1000\"}", Sent().Last().ToString().Replace(" ", ""));
        Push(@"{""codeRun"":""endRound"",""ok"":true,""amount"":""21000"",""balance"":""61000""}");
        Scene.Run("wait 0.5");
        Assert.Equal("+21.000", board.WinLb.text);
        // The win label has risen above its starting height by 0.5 seconds.
        Assert.True(board.WinLb.transform.localPosition.y > 0);
        Assert.Equal("61.000", board.MoneyLb.text);
        Assert.True(Idle(board));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChangingMoneySwitchesIconsBalanceAndPrizeOrToasts()
    {
        UpDownBoard board = Open();
        // ChangeMoney is called by the board's scene path and asks for money type 1, Gold, because
        // the board was in Zen.
        Scene.Run("call " + Engine.Path(board.gameObject) + " ChangeMoney\nwait 0.1");
        Assert.Equal(1, Sent().Single()["moneyType"].AsInt);
        Push(@"{""codeRun"":""changeMoney"",""ok"":true,""moneyType"":1,""prize"":""700000""}");
        // After the switch the balance shows the 100 Gold and the prize shows the reply's 700000.
        Assert.Equal(new[] { "gold", "gold", "100", "700.000" }, new[] { board.MoneyIcon.spriteName, board.BetMoneyIcons[3].spriteName, board.MoneyLb.text, board.PrizeSum.text });
        Push(@"{""codeRun"":""changeMoney"",""ok"":false}");
        Assert.Equal("cannot_change_money_while_playing", Toast());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheJackpotShowsThePoolAndAWinLightsTheAces()
    {
        UpDownBoard board = Open(table: true);
        // The board is in Zen, so amountZen's 520000 is the figure that gets shown.
        Push(@"{""codeRun"":""updatePrize"",""amountGold"":""710000"",""amountZen"":""520000""}");
        Scene.Run("wait 0.1");
        Assert.Equal("520.000", board.PrizeSum.text);
        Push(@"{""codeRun"":""gotPrize"",""amount"":""700000"",""balance"":""750000""}");
        Scene.Run("wait 0.3");
        Assert.True(GameController.Instance.JackpotWinEffect.gameObject.activeSelf);
        // The jackpot win also shows on the table HUD, which is why this test seats the player
        // with table: true.
        Assert.True(GameController.Instance.GeneralBoardController.MoneyWinLb.gameObject.activeSelf);
        Assert.Equal("+700.000", board.WinLb.text);
        Assert.Equal("750.000", board.MoneyLb.text);
        Assert.All(board.Aces.As, a => Assert.True(a.Win.gameObject.activeSelf));
        Assert.StartsWith("get_jack_pot", Toast());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachRankingTabIsAskedOncePerOpeningAndFillsItsRows()
    {
        UpDownBoard board = Open();
        board.OpenRanking();
        Scene.Run("click PopUpRanking/TabGold\nclick PopUpRanking/TabZen\nclick PopUpRanking/TabGold");
        // Opening asks for Zen (2) and the first Gold click asks for Gold (1). Clicking back and
        // forth afterwards asks nothing, because each tab is fetched once.
        Assert.Equal(new[] { 2, 1 }, Sent().Select(s => s["moneyType"].AsInt));
        Push(@"{""codeRun"":""getRanking"",""moneyType"":1,""data"":[{""displayName"":""Binh"",""balance"":""90000""}]}");
        // The Zen reply that comes late keeps to its own tab.
        Push(@"{""codeRun"":""getRanking"",""moneyType"":2,""data"":[{""displayName"":""An"",""balance"":""5000""}]}");
        RankingItem row = board.PopUpRanking.GetComponentInChildren<RankingItem>();
        Assert.Equal(new[] { "Binh", "90.000" }, new[] { row.Name.text, row.Balance.text });
        board.PopUpRanking.onCloseClick();
        board.OpenRanking();
        // After closing and reopening, exactly one more request goes out.
        Assert.Equal(3, Sent().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HistoryRowsShowTheirCardFromTheResultsString()
    {
        UpDownBoard board = Open();
        board.OpenInfo();
        // Opening the info popup asks for Zen history, because Zen is the current money type.
        Assert.Equal("{\"codeRun\":\"getHistory\",\"moneyType\":2}", Sent().Single().ToString().Replace(" ", ""));
        // The Gold tab is picked before the Zen reply comes: Zen's rows wait for the Zen tab.
        Scene.Run("click PopUpHistory/TabGold");
        Push(@"{""codeRun"":""getHistory"",""moneyType"":2,""data"":[{""results"":""{\""cardNumber\"":12,\""cardType\"":3}"",""session"":1234,""time"":""10:00"",""betValue"":""1000"",""note"":""Lên"",""winValue"":""1050""}]}");
        // With the Gold tab showing, the Zen rows are held back.
        Assert.Null(board.PopUpHistory.GetComponentInChildren<UpDownPopUpHistoryItem>());
        Scene.Run("click PopUpHistory/TabZen");
        UpDownPopUpHistoryItem row = board.PopUpHistory.GetComponentInChildren<UpDownPopUpHistoryItem>();
        // The results string is parsed as JSON, and card 12 of type 3 shows as "Q" with the "tep"
        // sprite.
        Assert.Equal(new[] { "1234", "1.000", "Q", "tep", "1.050" }, new[] { row.lblSession.text, row.lblBet.text, row.Card.CardNumber.text, row.Card.CardType.spriteName, row.lblWin.text });
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("call PATH Close")]
    [InlineData(@"op 101 {102: 13, 103: 1, 1: json{""codeRun"":""onTimeOut""}}")]
    public void ClosingHidesTheBoardAndMaskAndSendsNothing(string close)
    {
        UpDownBoard board = Open();
        // Both ways of closing, the Close call on the board's path and the onTimeOut push, hide
        // the board and mask and send no Up/Down message.
        Scene.Run(close.Replace("PATH", Engine.Path(board.gameObject)) + "\nwait 0.2");
        Assert.False(board.gameObject.activeSelf);
        Assert.False(MiniGameManager.Instance.MiniGameObject.Mask.gameObject.activeSelf);
        Assert.Empty(Sent());
        Assert.Empty(Engine.Errors);
    }
}
