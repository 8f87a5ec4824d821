/*
 * Drives the Ba Cay board end to end through Scene.Run scripts of waits, server replies, calls and
 * clicks, then checks the labels, seats and sent requests the scene leaves behind. Each test
 * starts with Sit, which clears PlayerPrefs, loads the main scene, and plays Login and then a
 * table reply that Rejoin builds from the Table template. Later scripts chain the phase constants
 * in play order: Pooling, MyPool, Betting, Deal, Reveal, and then an end reply. Turns re-reads the
 * requests sent with code 210, and most tests finish by requiring Engine.Errors to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The Ba Cay jobs, through the scene as the player builds it: I am An (7), Binh (8) owns the table.
public class BaCayTests
{
    /// <summary>
    /// Sit plays these replies ahead of the table reply in every test, so the scene has reached the
    /// board before a phase is restored.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [1], 2: [""bacay""], 3: [""Ba cây""], 4: [""BC""], 5: [6], 6: [true], 7: [1]}
reply 203 {1: 1, 2: [11L], 3: [""B""], 4: [1000L], 5: [6], 6: [1]}
";
    // Binh at server seat 0, me at seat 1 (Binh's seat is my client seat 5); PHASE the Ba Cay keys.
    const string Table = @"reply 206 {1: ID, 2: 8, 3: STATUS, 4: 1000L, 12: 1, 17: 6, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: BALANCES, 8: [0,1], 9: PLAYERS, 11: [false,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], PHASE}
wait 0.2";
    /// <summary>
    /// The 210 replies below differ by their key 1 (1, 2, 3, 5, 6, and 7 or 4 inline), and the
    /// tests chain them in that order, as a round plays.
    /// </summary>
    const string Pooling = "reply 215 {}\nreply 210 {1: 1, 2: 15}";
    /// <summary>
    /// This is my pool of 1000 (key 2 is my id 7). After it, the pool test expects my balance label
    /// to read 49.000, from key 5.
    /// </summary>
    const string MyPool = "reply 210 {1: 2, 2: 7, 3: 1000L, 4: 1, 5: 49000L}";
    /// <summary>
    /// The bets are listed by server seat, so my seat 1 shows 1000 and the owner's seat 0 shows 0.
    /// </summary>
    const string Betting = "reply 210 {1: 3, 2: 15, 3: [0L, 1000L]}\nwait 0.2";
    /// <summary>
    /// IDealtCardsFlipOnATapAndShowThePoint swaps this card list for other hands, so the text must
    /// stay exactly "3, 14, 100".
    /// </summary>
    const string Deal = "reply 210 {1: 5, 2: 15, 3: [3, 14, 100]}\nwait 2";
    /// <summary>
    /// The owner's hand 10, 20, 30 is expected to show the sprites 1_chuon, 2_co and 3_ro and the
    /// point 6.
    /// </summary>
    const string Reveal = "reply 210 {1: 6, 2: [[10, 20, 30], [3, 14, 100]], 3: [0, 0]}\nwait 3";
    const string Board = "GameController/BaCayBoardController/";
    /// <summary>
    /// The trailing space lets a method name follow directly.
    /// </summary>
    const string Call = "call GameController/BaCayBoardController ";
    /// <summary>
    /// A card index is appended after the #.
    /// </summary>
    const string MyCard = Board + "ListPlayerArea/BacayPlayer/CardsArea/CardItem#";

    /// <summary>
    /// Clearing PlayerPrefs keeps auto options saved by an earlier test from reaching this board.
    /// Sit defaults to status 0, a waiting table, unlike Rejoin's default of 1.
    /// </summary>
    static BaCayBoardController Sit(string phase = "21: 0", int status = 0, long id = 11, string balances = "[20000L,50000L]")
    {
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login + Rejoin(phase, status, id, balances));
        return (BaCayBoardController)GameController.CurrentBoard;
    }

    static string Rejoin(string phase, int status = 1, long id = 11, string balances = "[20000L,50000L]")
    {
        // Status 1 puts [1,1] in PLAYERS and any other status puts [2,2]. The id gets an L suffix,
        // so Rejoin("21: 0", 0, 12) yields "1: 12L" and "3: 0".
        return Table.Replace("PLAYERS", status == 1 ? "[1,1]" : "[2,2]").Replace("ID", id + "L").Replace("STATUS", status.ToString()).Replace("BALANCES", balances).Replace("PHASE", phase);
    }

    static BaCayPlayerController Seat(BaCayBoardController board, int id)
    {
        // The lookup is by account id, not by client seat: 7 is me and 8 is the owner.
        return (BaCayPlayerController)board.getPlayerById(id);
    }

    static string Text(Component seat, string path)
    {
        // A path that is not found makes Find return null, so the GetComponent call throws instead
        // of returning a text.
        return seat.transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Because this is a property, each use queries Scene.Sent again instead of keeping an earlier
    /// list.
    /// </summary>
    static List<Dictionary<byte, object>> Turns { get { return Scene.Sent(210); } }

    [Theory]
    // Restoring each phase: pooled marks and stake, bets, my cards face down, the opened hands, the pool winner.
    [InlineData("21: 1, 25: [8], 26: 1000L", "BacayPlayer/AvaPooled#5", true)]
    [InlineData("21: 1, 25: [7, 8], 26: 1000L", "btnPooled/lblTotal", false)]
    [InlineData("21: 3, 25: [], 26: 1000L, 22: [0L, 1000L]", "btnBet", true)]
    [InlineData("21: 5, 25: [], 26: 1000L, 22: [0L, 1000L], 23: [3, 14, 100]", "BacayPlayer/CardsArea/CardItem#0", true)]
    [InlineData("21: 6, 25: [], 26: 1000L, 22: [0L, 1000L], 23: [3, 14, 100], 24: [[10, 20, 30], [3, 14, 100]]", "BacayPlayer/CardPoint#5", true)]
    [InlineData("21: 7, 25: [7, 8], 26: 1000L, 22: [0L, 1000L], 23: [3, 14, 100], 24: [0, 0], 32: {7: 2000L, 8: 0L}, 33: [19000L, 51000L]", "BacayPlayer/IconResultPooled", false)]
    public void SittingAtAPlayingTableRestoresTheHand(string phase, string shown, bool canPool)
    {
        BaCayBoardController board = Sit(phase, 1);
        // Pooling after the restore sends a request only where pooling is still open, which the
        // Count check below counts.
        Scene.Run("wait 3\n" + Call + "onPooledClick");
        // Paths that start with btn sit directly under the board; seat paths sit under
        // ListPlayerArea.
        Assert.True(Scene.Shown(Board + (shown.StartsWith("btn") ? "" : "ListPlayerArea/") + shown));
        Assert.Equal(canPool ? 1 : 0, Turns.Count);
        if (phase.StartsWith("21: 5"))
            Assert.Equal(new[] { "Back", "Back", "Back" }, board.ListPlayers[0].ListCardItems.Select(c => c.Background.spriteName));
        if (phase.StartsWith("21: 6"))
            Assert.Equal("6 TXT_POINT", Seat(board, 8).lblCardPoint.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SittingFillsSixSeatsWithNamesAndTheOwner()
    {
        BaCayBoardController board = Sit();
        Assert.Equal(6, board.ListPlayers.Count);
        Assert.Equal("An", Text(board.ListPlayers[0], "InfosArea/lblName"));
        Assert.Equal("Binh", Text(board.ListPlayers[5], "InfosArea/lblName"));
        // Seat 1 is empty at this table, so it shows the add-player avatar.
        Assert.True(board.ListPlayers[5].iconOwner.activeSelf && board.ListPlayers[1].AvatarPlus.activeSelf);
        // At phase 0 nobody has pooled yet.
        Assert.False(board.ListPlayers[1].GetComponent<BaCayPlayerController>().AvaPooled.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void IPoolOnceAndTheTotalAndBalanceFollow()
    {
        BaCayBoardController board = Sit();
        Scene.Run(Pooling + "\n" + Call + "onPooledClick");
        // The text key is left untranslated, so the raw key is compared.
        Assert.Equal("TXT_BA_CAY_POOLED", board.lblSubStatus.text);
        Assert.Equal(BaCayStatus.POOLED, Turns.Single()[21]);
        // The second click comes after both pools, and Assert.Single shows that it sent nothing
        // more.
        Scene.Run(MyPool + "\nreply 210 {1: 2, 2: 8, 3: 1000L, 4: 2, 5: 19000L}\nwait 1\n" + Call + "onPooledClick");
        Assert.Single(Turns);
        // Two pools of 1000 give a total of 2000, shown with a dot as the thousands separator.
        Assert.Equal("2.000", Commands.Find(Board + "btnPooled/lblTotal").GetComponent<UILabel>().text);
        Assert.Equal("49.000", Text(board.ListPlayers[0], "InfosArea/lblBalance"));
        Assert.True(Seat(board, 7).AvaPooled.activeSelf && Seat(board, 8).AvaPooled.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void IRaiseMyBetAgainstTheOwnerWithTheSlider()
    {
        BaCayBoardController board = Sit();
        Scene.Run(Pooling + "\n" + Betting);
        Assert.True(board.btnBet.activeSelf);
        Assert.Equal("1.000", Text(board.ListPlayers[0], "MoneyEffect/PanelValue/lblValue"));
        // With the 7000 cap from TheBetIsCapped's first case, the slider at 0.5 is expected to
        // show 4000.
        Scene.Run(Call + "onBetClick\ncall GameController/PopupSlider/Slider set_value 0.5");
        Assert.Equal("4.000", Commands.Find("GameController/PopupSlider/lblValue").GetComponent<UILabel>().text);
        Scene.Run("call GameController/PopupSlider onAcceptClick");
        Assert.Equal(new object[] { 4000L, BaCayStatus.CHANGE_BET }, new[] { Turns.Last()[1], Turns.Last()[21] });
        // The label follows the 5000 in this reply, not the 4000 that was asked for.
        Scene.Run("reply 210 {1: 4, 2: 7, 3: 5000L, 4: 0L}");
        Assert.Equal("5.000", Text(board.ListPlayers[0], "MoneyEffect/PanelValue/lblValue"));
        Assert.True(board.btnBet.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    // min(8 x bet, my balance) - my bet, at most the owner's balance - the owner's bet.
    [InlineData("[20000L,50000L]", "[0L, 1000L]", 7000)]
    [InlineData("[20000L,5000L]", "[0L, 1000L]", 4000)]
    [InlineData("[3500L,50000L]", "[500L, 1000L]", 3000)]
    public void TheBetIsCapped(string balances, string bets, long max)
    {
        BaCayBoardController board = Sit("21: 3, 25: [], 26: 1000L, 22: " + bets, 1, balances: balances);
        Assert.Equal(max, board.getMaxCanBet());
    }

    [Theory]
    // A is 1 (100 the A of diamonds), the others their rank; 10 and 20 give 10.
    [InlineData("3, 14, 100", "9")]
    [InlineData("5, 4, 1", "10")]
    [InlineData("9, 18, 2", "10")]
    [InlineData("100, 1, 10", "3")]
    public void IDealtCardsFlipOnATapAndShowThePoint(string cards, string point)
    {
        BaCayBoardController board = Sit();
        // Only two of my three cards are tapped here, so no point may show yet.
        Scene.Run(Pooling + "\n" + Betting + "\n" + Deal.Replace("3, 14, 100", cards) + "\nclick " + MyCard + "0\nclick " + MyCard + "1\nwait 1");
        Assert.False(Seat(board, 7).CardPoint.activeSelf);
        // The owner's cards stay on their back sprite while mine flip.
        Assert.Equal("Back", board.ListPlayers[5].ListCardItems[0].Background.spriteName);
        Scene.Run("click " + MyCard + "2\nwait 1");
        Assert.Equal(point + " TXT_POINT", Seat(board, 7).lblCardPoint.text);
        Assert.True(Seat(board, 7).CardPoint.activeSelf);
        // The third tapped card ends at its configured position.
        Assert.Equal(GameConfigs.BaCayCardPositions[2], board.ListPlayers[0].ListCardItems[2].transform.localPosition);
        // Flipping cards locally sends no 210 request.
        Assert.Empty(Turns);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRevealFlipsTheClosedCardsAndShowsThePoints()
    {
        BaCayBoardController board = Sit();
        Scene.Run(Pooling + "\n" + Betting + "\n" + Deal + "\n" + Reveal);
        // After the reveal the owner's closed cards face up.
        Assert.Equal(new[] { "1_chuon", "2_co", "3_ro" }, board.ListPlayers[5].ListCardItems.Select(c => c.Background.spriteName));
        Assert.Equal("6 TXT_POINT", Seat(board, 8).lblCardPoint.text);
        Assert.True(Seat(board, 8).CardPoint.activeSelf && Seat(board, 7).CardPoint.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("{7: 2000L, 8: 0L}", true)]
    [InlineData("{}", false)]
    public void ThePoolGoesToTheLargestAmount(string result, bool won)
    {
        BaCayBoardController board = Sit();
        // An empty result map gives no one the pool.
        Scene.Run(Pooling + "\n" + MyPool + "\n" + Betting + "\n" + Deal + "\n" + Reveal + "\nreply 210 {1: 7, 2: " + result + ", 4: [0L, 0L]}\nwait 1");
        Assert.Equal(won, Seat(board, 7).IconResultPooled.activeSelf);
        // Whatever the result, the owner gets no pool icon and the pool button is hidden.
        Assert.False(Seat(board, 8).IconResultPooled.activeSelf || board.btnPooled.activeSelf);
        // The total resets to 0 after the pool is paid.
        Assert.Equal("0", Commands.Find(Board + "btnPooled/lblTotal").GetComponent<UILabel>().text);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    // WIN, SAP_DE and YELLOW_GREEN pay my seat; LOSE pays the owner.
    [InlineData(0, "BA_CAY_THANG", true)]
    [InlineData(1, "BA_CAY_THUA", false)]
    [InlineData(2, "BA_CAY_SAP", true)]
    [InlineData(3, "BA_CAY_SAP_DAY", true)]
    public void TheEndPaysAndLabelsEachSeat(int rank, string label, bool mine)
    {
        BaCayBoardController board = Sit();
        Scene.Run(Pooling + "\n" + MyPool + "\n" + Betting + "\n" + Deal + "\n" + Reveal
            + "\nreply 216 {1: [1, " + rank + "], 2: [11000L, 59000L], 3: [-8000L, 8000L], 4: [0L, 0L]}\nwait 0.1");
        // The second TweenPosition on my first money item gives where the money flies.
        Vector3 to = board.ListPlayers[0].MoneyEffect.ListMoneys[0].GetComponents<TweenPosition>()[1].to;
        Assert.Equal(board.ListPlayers[mine ? 0 : 5].transform.position.x, to.x);
        Assert.Equal(label, Text(board.ListPlayers[0], "EndGameEffect/lblResult"));
        Assert.Equal(59000L, board.ListPlayers[0].Balance);
        Assert.True(Seat(board, 7).AvaPooled.activeSelf);
        // After 4 more seconds my pooled mark clears and the ready button returns.
        Scene.Run("wait 4");
        Assert.False(Seat(board, 7).AvaPooled.activeSelf);
        Assert.True(GameController.Instance.GeneralBoardController.btnReady.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AutoOptionsPoolBetAndReady()
    {
        Sit();
        Scene.Run("reply 215 {}\nclick " + Board + "AutoPooled\nclick " + Board + "MaxBet\nclick " + Board + "AutoPlay");
        // The option is stored under a key suffixed with my id 7.
        Assert.Contains("\"State\":\"True\"", PlayerPrefs.GetString("AutoPooledBacay-7"));
        Scene.Run("reply 210 {1: 1, 2: 15}\n" + MyPool + "\n" + Betting + "\n" + Deal + "\n" + Reveal
            + "\nreply 216 {1: [1, 0], 2: [11000L, 59000L], 3: [-8000L, 8000L], 4: [0L, 0L]}\nwait 4.5");
        // The auto pool comes first, then the auto bet at the 7000 cap.
        Assert.Equal(new object[] { BaCayStatus.POOLED, 7000L }, new[] { Turns[0][21], Turns[1][1] });
        // The last 208 request carries true at key 1 once the 4.5 seconds have passed.
        Assert.Equal(true, Scene.Sent(208).Last()[1]);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    // Kept back at the same playing board; gone at another board, a waiting one, or after leaving.
    [InlineData("", 11, 1, true)]
    [InlineData("", 12, 1, false)]
    [InlineData("", 11, 0, false)]
    [InlineData("reply 221 {1: true}", 11, 1, false)]
    public void AutoOptionsLastOnlyOnTheSamePlayingBoard(string leave, long id, int status, bool kept)
    {
        BaCayBoardController board = Sit();
        // Only a rejoin to table 11 that is still playing (status 1) and not preceded by the 221
        // reply keeps AutoPooled.
        Scene.Run("reply 215 {}\nclick " + Board + "AutoPooled\n" + leave + "\n" + Rejoin("21: 0", status, id));
        Assert.Equal(kept, board.AutoPooled.value);
    }

    [Fact]
    public void TheTutorialInvitesThenStepsAndPlaysOnce()
    {
        BaCayBoardController board = Sit();
        BaCayTutorial tutorial = board.Tutorial;
        // The invite shows after about 2 seconds, and the first step after another 2.
        Scene.Run("wait 2.1");
        Assert.True(tutorial.InviteTutorial.activeSelf);
        Scene.Run("wait 2.1");
        Assert.True(tutorial.Tutorials[0].activeSelf && tutorial.CancelTut.activeSelf && !tutorial.InviteTutorial.activeSelf);
        Scene.Run("call " + Board + "Tutorial Cancel");
        Assert.False(tutorial.Tutorials[0].activeSelf || tutorial.CancelTut.activeSelf);
        // Rejoining a waiting table and waiting 5 seconds must not show any tutorial part again.
        Scene.Run(Rejoin("21: 0", 0) + "\nwait 5");
        Assert.False(tutorial.InviteTutorial.activeSelf || tutorial.CancelTut.activeSelf || tutorial.Tutorials[0].activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
