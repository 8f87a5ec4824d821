/*
 * Drives the Xoc Dia table through scripted server replies and checks what the loaded scene shows
 * and what it sends back. Sit builds the common starting point: it clears saved preferences, loads
 * the main scene, plays the Login script, then plays a tableInfo snapshot after filling in its
 * dealer and chips placeholders. Reply and State wrap JSON into tag-210 replies, and Sent reads
 * back every tag-210 message the client sent. Each test then clicks or calls board methods, feeds
 * further replies in order, and asserts on labels, chips, balances and Engine.Errors.
 */
using System.Linq;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Xunit;

// The Xoc Dia table jobs, through the scene as the player builds it: I am An (7), Binh (8)
// sits at server seat 0 (my client seat 10), I at server seat 1.
public class XocDiaTests
{
    /// <summary>
    /// Plays the replies that put me in the room, ending with the seating reply for the two seats;
    /// the closing wait lets the scene handle them before anything else runs.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [7], 2: [""xocdia""], 3: [""Xóc đĩa""], 4: [""XD""], 5: [11], 6: [true], 7: [1]}
reply 203 {1: 7, 2: [11L], 3: [""B""], 4: [1000L], 5: [11], 6: [1]}
reply 206 {1: 11L, 2: 8, 3: 1, 4: 1000L, 12: 1, 17: 11, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [1,1], 11: [false,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], 21: 0}
wait 0.2";
    /// <summary>
    /// Snapshot of square 0: 3000 in all, 2000 of it Binh's and 1000 mine, in bet state 5 with 10
    /// seconds left. DEALER and CHIPS are text placeholders that Sit replaces, so the string is not
    /// valid JSON until then.
    /// </summary>
    const string Info = @"{""codeRun"":""tableInfo"",""slots"":[{""slotId"":0,""totalBet"":3000,""max"":50000}],""coinValue"":[1000,2000,5000,10000,20000],"
        + @"""betDetails"":[{""slotId"":0,""uid"":8,""bet"":2000},{""slotId"":0,""uid"":7,""bet"":1000}],""dealer"":DEALER,""chips"":CHIPS,""gameState"":5,""time"":10}";
    /// <summary>
    /// My accepted bet of 1000 on square 0: my bet there becomes 2000, the square 4000 and my
    /// balance 49000. Tests derive other replies from it with string Replace, so exact substrings
    /// matter: replacing 49000, for example, changes both userZen and userBalance.
    /// </summary>
    const string MyBet = @"{""codeRun"":""bet"",""ok"":true,""uid"":7,""slotId"":0,""userBet"":2000,""totalBet"":4000,""userGold"":100,""userZen"":49000,""userBalance"":49000,""amount"":1000}";

    /// <summary>
    /// Read afresh on every use, so after a second Sit it refers to the newly loaded board.
    /// </summary>
    static XocDiaController Board { get { return GameController.Instance.XocDiaController; } }
    static BasePlayerController Me { get { return Board.ListPlayers[0]; } }
    static BasePlayerController Binh { get { return Board.ListPlayers[10]; } }

    /// <summary>
    /// The defaults mean no dealer (-1) and no chips shown.
    /// </summary>
    static XocDiaController Sit(int dealer = -1, string chips = "[]")
    {
        // Cleared so nothing an earlier test saved in preferences carries over.
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login);
        // The trailing wait line is split off by Reply and run as a command after the JSON.
        Reply(Info.Replace("DEALER", dealer.ToString()).Replace("CHIPS", chips) + "\nwait 0.2");
        return Board;
    }

    // A JSON turn reply (tag 210), then the given commands.
    static void Reply(string json)
    {
        // Only the first line is JSON; later lines, such as wait 1, run as script commands after
        // the reply.
        string[] lines = json.Split('\n');
        // With a single line, the Join adds an empty string and only the reply runs.
        Scene.Run("reply 210 {1: json" + lines[0] + "}\n" + string.Join("\n", lines.Skip(1)));
    }

    static void State(int state, string more = "")
    {
        // The more text goes just before the closing brace, so it must begin with a comma; for
        // example, more set to ,"dealer":8 ends the message with "time":5,"dealer":8}.
        Reply("{\"codeRun\":\"gameState\",\"gameState\":" + state + ",\"time\":5" + more + "}");
    }

    static JSONNode[] Sent()
    {
        // Field 1 of each recorded message holds UTF-8 JSON bytes. After Sit, the list already
        // holds one getHistory request, which is why tests skip it, count it or expect exactly one
        // message.
        return Scene.Sent(210).Select(s => JSON.Parse(Encoding.UTF8.GetString((byte[])s[1]))).ToArray();
    }

    static string Text(Component c) { return c.GetComponent<UILabel>().text; }

    /// <summary>
    /// A seat counts as dealer when its dealer icon object is itself active.
    /// </summary>
    static bool Dealer(BasePlayerController p) { return ((XocDiaPlayerController)p).XocDiaIconDealer.gameObject.activeSelf; }

    [Fact]
    public void SittingOpensElevenSeatsAndAFreshTableAndTheTutorialOnce()
    {
        // Login runs alone, with no snapshot, so the table shows the state it opens in.
        PlayerPrefs.DeleteAll();
        MainScene.Load();
        Scene.Run(Login + "\nwait 2.1");
        XocDiaController board = Board;
        Assert.Equal(11, board.ListPlayers.Count);
        Assert.Equal("Binh", board.ListPlayers[10].lblName.text);
        Assert.DoesNotContain(board.ListPlayers, Dealer);
        Assert.False(board.HuyCuocBtn.isEnabled || board.DatX2Btn.isEnabled || board.DatLaiBtn.isEnabled);
        Assert.Equal(1f, board.BatDia.Bat.alpha);
        Assert.False(board.GeneralBoardController.btnReady.activeSelf || board.GeneralBoardController.Jackpot.activeSelf);
        Assert.True(board.CoinBtn[0].Selected.activeSelf);
        Assert.Equal(1000, board.BetSlots[5].Amount);
        // The hint stands at the first empty seat, once.
        Assert.True(board.Tutorial.InviteTutorial.activeSelf);
        Assert.False(Tutorial.CanPlayTutorial(GameCode.XOC_DIA));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSnapshotRestoresTheRoundAndAsksForTheHistory()
    {
        // Binh is dealer, and chips true,false,true,true are given for the bowl to show.
        XocDiaController board = Sit(8, "[true,false,true,true]");
        Assert.Equal("10", board.BatDia.CountDownLb.text);
        Assert.Equal("3K", board.BetSlots[0].lblTotalBet.text);
        Assert.Equal("1K", board.BetSlots[0].lblUserBet.text);
        // One chip per bet detail gives 2 chips; the 3000 total shows as 3K and my 1000 as 1K.
        Assert.Equal(2, board.BetSlots[0].transform.Cast<Transform>().Count(t => t.name == "Chip"));
        // Coin buttons take their values from coinValue, so the second one shows 2000 as 2K.
        Assert.Equal("2K", board.CoinBtn[1].lblValue.text);
        Assert.True(Dealer(Binh) && !Dealer(Me));
        // With chips given, the bowl is lifted (alpha 0), and chip 1, which is false, shows le.
        Assert.Equal(0f, board.BatDia.Bat.alpha);
        Assert.Equal("le", board.BatDia.Chips[1].spriteName);
        Assert.Equal("getHistory", (string)Sent().Last()["codeRun"]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheStatesRunARound()
    {
        XocDiaController board = Sit(-1, "[true,true,true,true]");
        // State 1 with dealer 8 covers the bowl again and moves the icon to Binh.
        State(1, ",\"dealer\":8");
        Assert.Equal(1f, board.BatDia.Bat.alpha);
        Assert.True(Dealer(Binh));
        State(2);
        // After 0.6 s in state 2, the bowl has scaled to about 2; the check is to one decimal
        // place.
        Scene.Run("wait 0.6");
        Assert.Equal(2f, board.BatDia.transform.localScale.x, 1);
        // My 2000 bet this round, then states 6 and 5, make re-bet available for the next round.
        Reply(MyBet);
        State(6, ",\"dealer\":-1");
        State(5);
        Assert.True(board.DatLaiBtn.isEnabled);
        // State 15 resets the square totals to 0.
        State(15);
        Assert.Equal("0", board.BetSlots[0].lblTotalBet.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PreBetWithNoDealerClosesTheSquaresFromTwo()
    {
        XocDiaController board = Sit();
        State(4);
        State(5);
        // With no dealer, states 4 then 5 close squares 2 and up: the click on square 2 sends
        // nothing and only square 1 goes out. Skip(1) drops Sit's getHistory.
        Scene.Run("click GameController/XocDiaController/BetSlot2\nclick GameController/XocDiaController/BetSlot1");
        Assert.Equal(new[] { 1 }, Sent().Skip(1).Select(s => s["slotId"].AsInt));
    }

    [Fact]
    public void AChipAndATapBetAndTheRepliesShowTheBets()
    {
        XocDiaController board = Sit();
        // CoinBtn2 picks 5000, the third coinValue; its chip, sprite chip2, lands on square 0
        // before any reply.
        Scene.Run("click GameController/XocDiaController/CoinBtn2\nclick GameController/XocDiaController/BetSlot0");
        JSONNode bet = Sent().Last();
        Assert.Equal(new[] { "bet", "0", "5000" }, new[] { (string)bet["codeRun"], (string)bet["slotId"], (string)bet["amount"] });
        Assert.Equal("chip2", board.BetSlots[0].transform.Cast<Transform>().Last().GetComponent<UISprite>().spriteName);
        Reply(MyBet);
        // Binh's reply puts square 0 at 5000 and his balances at 18000.
        Reply(MyBet.Replace("\"uid\":7", "\"uid\":8").Replace("\"totalBet\":4000", "\"totalBet\":5000").Replace("49000", "18000") + "\nwait 1");
        Assert.Equal("2K", board.BetSlots[0].lblUserBet.text);
        Assert.Equal("5K", board.BetSlots[0].lblTotalBet.text);
        // My label keeps the 2K from my own reply; 4 chips are Sit's 2 plus mine plus Binh's.
        Assert.Equal(4, board.BetSlots[0].transform.Cast<Transform>().Count(t => t.name == "Chip"));
        Assert.Equal(new[] { 49000L, 18000L }, new[] { Me.Balance, Binh.Balance });
        Assert.True(board.HuyCuocBtn.isEnabled && board.DatX2Btn.isEnabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRawBetReplyIsAppliedAlikeAndNotReadAsJson()
    {
        XocDiaController board = Sit();
        // The fields come as numbered values rather than one JSON string; the 4000 shows as 4K and
        // 17000 becomes Binh's balance.
        Scene.Run("reply 210 {1: \"bet\", 2: true, 3: 8, 4: 0, 5: 1000L, 6: 3000L, 7: 4000L, 8: 10L, 9: 17000L, 10: 17000L}\nwait 1");
        Assert.Equal("4K", board.BetSlots[0].lblTotalBet.text);
        Assert.Equal(17000L, Binh.Balance);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Each case trips one guard; slot is 0 in every case.
    /// </summary>
    [Theory]
    [InlineData(3, -1, 0)] // not a bet state
    [InlineData(5, 7, 0)] // I am the dealer
    [InlineData(9, -1, 0)] // a sold square is closed
    public void BetGuardsSendNothing(int state, int dealer, int slot)
    {
        XocDiaController board = Sit(dealer);
        board.BetSlots[0].isSold = true;
        // The empty refundSlot and moneyUpdate lists go out in every case; state 9 is the one the
        // sold-square case uses.
        State(state, ",\"refundSlot\":[],\"moneyUpdate\":[]");
        Scene.Run("click GameController/XocDiaController/BetSlot" + slot);
        // The single message is Sit's getHistory, so the click sent no bet.
        Assert.Single(Sent());
    }

    [Fact]
    public void CancelSendsAndTheReplyReturnsMyChips()
    {
        XocDiaController board = Sit();
        Scene.Run("call GameController/XocDiaController CancelBet");
        Assert.Equal("cancelBet", (string)Sent().Last()["codeRun"]);
        // totalBets sets square 0 to Binh's 2000; my 1000 returns, so my label clears, one chip
        // stays and my balance rises to 51000.
        Reply("{\"codeRun\":\"cancelBet\",\"uid\":7,\"ok\":true,\"totalBets\":[{\"slotId\":0,\"totalBet\":2000}],\"userGold\":100,\"userZen\":51000,\"userBalance\":51000}\nwait 1");
        Assert.Equal("2K", board.BetSlots[0].lblTotalBet.text);
        Assert.Equal("", board.BetSlots[0].lblUserBet.text);
        Assert.Single(board.BetSlots[0].transform.Cast<Transform>(), t => t.name == "Chip");
        Assert.Equal(51000L, Me.Balance);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARefusedBetsChipGoesBack()
    {
        XocDiaController board = Sit();
        Scene.Run("click GameController/XocDiaController/BetSlot0");
        // The refusal sets ok to false and returns the figures to my 1000 and a 3000 total; 49000
        // contains neither 2000 nor 4000, so the balances stay.
        Reply(MyBet.Replace("true", "false").Replace("2000", "1000").Replace("4000", "3000") + "\nwait 1");
        // The chip placed on the click is removed, leaving the snapshot's 2.
        Assert.Equal(2, board.BetSlots[0].transform.Cast<Transform>().Count(t => t.name == "Chip"));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    // x2 bets this round's 1000 again; re-bet last round's 2000 (my bet when the bets closed).
    [InlineData("BetX2", "", 1000, 49000)]
    [InlineData("ReBet", "PostBet", 2000, 47000)]
    public void ReBetAndX2BetAgainAndChargeTheBet(string method, string before, int amount, long balance)
    {
        XocDiaController board = Sit();
        // Any non-empty before plays my 2000 bet, the close, the reset and a new bet state, so
        // last round's bet is known.
        if (before != "")
        {
            Reply(MyBet);
            State(6, ",\"dealer\":-1");
            State(15);
            State(5);
        }
        Scene.Run("call GameController/XocDiaController " + method);
        Assert.Equal(amount, Sent().Last()["amount"].AsInt);
        // The charge is made at once, before any reply: 50000-1000 or 49000-2000.
        Assert.Equal(balance, Me.Balance);
        Scene.Run("wait 0.6");
        // After 0.6 s, x2 stays enabled in the x2 case and not after a re-bet.
        Assert.Equal(method == "BetX2", board.DatX2Btn.isEnabled);
    }

    // Last round 1000 on square 0 and 2000 on square 3; no dealer now, so square 3 is closed.
    [Fact]
    public void ReBetChargesOnlyWhatItBets()
    {
        Sit();
        // Moving MyBet to square 3 keeps the snapshot's 1000 on square 0 and puts 2000 on square
        // 3.
        Reply(MyBet.Replace("\"slotId\":0", "\"slotId\":3"));
        State(6, ",\"dealer\":-1");
        State(15);
        State(4);
        State(5);
        Scene.Run("call GameController/XocDiaController ReBet");
        Assert.Equal(new[] { "0" }, Sent().Where(s => (string)s["codeRun"] == "bet").Select(s => (string)s["slotId"]));
        // Re-bet charges only the 1000 it sends: 49000 after MyBet minus 1000 is 48000.
        Assert.Equal(48000L, Me.Balance);
    }

    [Fact]
    public void IRegisterAsDealerBecomeItAndCancel()
    {
        XocDiaController board = Sit();
        Scene.Run("call GameController/XocDiaController RegisterDealer");
        Assert.Equal("registerDealer", (string)Sent().Last()["codeRun"]);
        Reply("{\"codeRun\":\"registerDealer\",\"ok\":true}");
        // The toast shows the key as it stands.
        Assert.Equal("register_dealer_success", GameController.Instance.PopupToast.lblContent.text);
        Reply("{\"codeRun\":\"setDealer\",\"dealer\":7}");
        // setDealer with my uid 7 makes me dealer and board owner and enables cancel-dealer.
        Assert.True(Dealer(Me) && Mine.IsBoardOwner && board.HuyCaiBtn.isEnabled);
        Scene.Run("call GameController/XocDiaController CancelDealer");
        Assert.Equal("cancelDealer", (string)Sent().Last()["codeRun"]);
        // A refused cancel shows the server's err text in the toast.
        Reply("{\"codeRun\":\"cancelDealer\",\"ok\":false,\"err\":\"Không thể\"}");
        Assert.Equal("Không thể", GameController.Instance.PopupToast.lblContent.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDealerIconLeavesWithItsSeat()
    {
        Sit(8);
        // Reply 223 naming uid 8 removes Binh's dealer icon.
        Scene.Run("reply 223 {1: 8}");
        Assert.False(Dealer(Binh));
    }

    [Fact]
    public void TheDealerSellsASquareAndIBuyIt()
    {
        XocDiaController board = Sit(7);
        State(8);
        // As dealer (7) in state 8, square 0 is offered for sale and square 1 is not.
        Assert.True(board.BetSlots[0].SellBtn.activeSelf && !board.BetSlots[1].SellBtn.activeSelf);
        Scene.Run("click GameController/XocDiaController/BetSlot0/SellBtn");
        Assert.Equal(new[] { "sellSlot", "0" }, new[] { (string)Sent().Last()["codeRun"], (string)Sent().Last()["slotId"] });
        // A fresh table with Binh as dealer; the sellSlot reply shows the buy button on square 0.
        board = Sit(8);
        State(8);
        Reply("{\"codeRun\":\"sellSlot\",\"ok\":true,\"slotId\":0}");
        Assert.True(board.BetSlots[0].BuyBtn.activeSelf);
        Scene.Run("click GameController/XocDiaController/BetSlot0/BuyBtn");
        Assert.Equal("buySlot", (string)Sent().Last()["codeRun"]);
        Reply("{\"codeRun\":\"buySlot\",\"ok\":true,\"slotId\":0,\"uid\":7,\"userGold\":1,\"userZen\":45000,\"userBalance\":45000,\"totalBet\":3000}\nwait 1");
        // Buying makes me owner of square 0 at its 3000 total, clears my bet label and sets my
        // balance to 45000.
        Assert.Equal(new[] { "an", "3K", "" }, new[] { board.BetSlots[0].lblOwnerName.text, board.BetSlots[0].lblTotalBet.text, board.BetSlots[0].lblUserBet.text });
        Assert.Equal(45000L, Me.Balance);
        // Refunding square 0 clears its chips, and moneyUpdate sets Binh's balance.
        State(9, ",\"refundSlot\":[{\"slotId\":0}],\"moneyUpdate\":[{\"uid\":8,\"userBalance\":23000}]");
        Scene.Run("wait 1");
        Assert.DoesNotContain(board.BetSlots[0].transform.Cast<Transform>(), t => t.name == "Chip");
        Assert.Equal(23000L, Binh.Balance);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARefundedSquareIsLeftEmpty()
    {
        XocDiaController board = Sit(8);
        State(9, ",\"refundSlot\":[{\"slotId\":0}],\"moneyUpdate\":[{\"uid\":7,\"userBalance\":51000}]");
        Scene.Run("wait 1");
        Assert.Equal(new[] { "0", "" }, new[] { board.BetSlots[0].lblTotalBet.text, board.BetSlots[0].lblUserBet.text });
        Assert.DoesNotContain(board.BetSlots[0].transform.Cast<Transform>(), t => t.name == "Chip");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheResultsSettleOpenLightAndPayWinnersAndLosers()
    {
        XocDiaController board = Sit();
        State(10, ",\"hasBalance\":true,\"balanceResult\":{\"slotId\":0,\"keys\":[7,8],\"amounts\":{\"7\":{\"amount\":500,\"userBet\":500},\"8\":{\"amount\":1000,\"userBet\":1000}},\"totalBet\":1500},\"moneyUpdate\":[{\"uid\":7,\"userBalance\":50500}]");
        // balanceResult cuts square 0 to 1500, 500 of it mine; 1500 shows as 1,5K, with a comma as
        // the decimal mark.
        Assert.Equal(new[] { "500", "1,5K" }, new[] { board.BetSlots[0].lblUserBet.text, board.BetSlots[0].lblTotalBet.text });
        Assert.Equal(50500L, Me.Balance);
        State(11, ",\"chips\":[true,true,false,true]");
        Scene.Run("wait 2.5");
        // true shows chan and false shows le; by 2.5 s the bowl is lifted.
        Assert.Equal(new[] { "chan", "chan", "le", "chan" }, board.BatDia.Chips.Select(c => c.spriteName));
        Assert.Equal(0f, board.BatDia.Bat.alpha);
        State(13, ",\"slots\":[false,true,false,false,false,false]");
        // The slots flags mark square 1 as the winner.
        Assert.True(board.BetSlots[1].WinEffect.activeSelf && !board.BetSlots[0].WinEffect.activeSelf);
        State(14, ",\"dealerWin\":[{\"slotId\":0,\"dealer\":-1}],\"playerWin\":[{\"slotId\":1,\"uid\":8,\"amount\":900,\"dealer\":-1}],\"slotBets\":[{\"slotId\":0,\"totalBet\":0}],"
            + "\"moneyChange\":[{\"uid\":7,\"earn\":-500},{\"uid\":8,\"earn\":900}],\"moneyUpdate\":[{\"uid\":7,\"userBalance\":50000},{\"uid\":8,\"userBalance\":20900}]");
        Scene.Run("wait 5");
        // moneyChange gives the signed labels, moneyUpdate the balances, and slotBets resets
        // square 0.
        Assert.Equal(new[] { "-500", "+900" }, new[] { Me.lblLoseBalance.text, Binh.lblWinBalance.text });
        Assert.True(Me.lblLoseBalance.gameObject.activeSelf);
        Assert.Equal(new[] { 50000L, 20900L }, new[] { Me.Balance, Binh.Balance });
        Assert.Equal("0", board.BetSlots[0].lblTotalBet.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheHistoryFillsTheStripAlsoAtTheEndOfARound()
    {
        XocDiaController board = Sit();
        State(16);
        // State 16 sends getHistory again, so there are two counting Sit's.
        Assert.Equal(2, Sent().Count(s => (string)s["codeRun"] == "getHistory"));
        Reply("{\"codeRun\":\"getHistory\",\"history\":[1,2,4]}");
        // Each history entry becomes one sprite in the strip, in order.
        Assert.Equal(new[] { "le", "chan", "chan" }, board.HistoryController.Grid.transform.Cast<Transform>().Select(t => t.GetComponent<UISprite>().spriteName));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheEndPaysAndTheTableWaits()
    {
        XocDiaController board = Sit();
        Scene.Run("reply 216 {1: [0, 1], 2: [21000L, 48000L], 3: [1000L, -2000L], 4: [0L, 0L]}\nwait 0.5");
        // Reply 216 lists seats 0 and 1 with their balances and changes; these labels use a dot as
        // the thousands mark, unlike 1,5K.
        Assert.Equal(new[] { "+1.000", "-2.000" }, new[] { Binh.lblWinBalance.text, Me.lblLoseBalance.text });
        Assert.Equal(48000L, Mine.Zen);
        Scene.Run("wait 4");
        // After 4 more seconds, the board is back to WAITING.
        Assert.Equal(BoardStatus.WAITING, board.Status);
        Assert.Empty(Engine.Errors);
    }
}
