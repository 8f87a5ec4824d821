/*
 * Drives the Sâm board end to end through scripted server replies and UI taps, then unit-checks
 * the SamRule functions on plain card lists. Sit resets stored preferences, loads the main scene
 * and feeds the login and table replies, returning the board that later steps act on. Seat, Label
 * and Last read seats, labels and the latest outgoing 210 message. The scene tests check both what
 * the board shows and what it sends, and each one ends by requiring Engine.Errors to be empty. In
 * the rule cases, values that share value/4 share a rank, counted up from 3, so 40, 44 and 48 are
 * K, A and 2.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The Sâm table through the scene as the player builds it, and SamRule. I am An (7) at
// server seat 1, Binh (8, owner) at 0 (client seat 4), Chi (9) at 2 (client seat 1).
public class SamTests
{
    /// <summary>
    /// These replies are played before Table, so the account and game list exist when the table
    /// reply arrives; the 11L room id here matches key 1 of Table's 206 reply.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [4], 2: [""sam""], 3: [""Sâm""], 4: [""S""], 5: [5], 6: [true], 7: [1]}
reply 203 {1: 4, 2: [11L], 3: [""B""], 4: [1000L], 5: [5], 6: [1]}
";
    /// <summary>
    /// Sit replaces STATUS, PLAYERS and HAND. HAND sits last, after key 21, so a hand string such
    /// as "9, 22: [...]" sets key 21 and appends further keys to the same reply.
    /// </summary>
    const string Table = @"reply 206 {1: 11L, 2: 8, 3: STATUS, 4: 1000L, 12: 2, 17: 5, 41: 2, 5: [8,7,9], 6: [""binh"",""an"",""chi""], 42: [""Binh"",""An"",""Chi""], 7: [20000L,50000L,30000L], 8: [0,1,2], 9: [PLAYERS], 11: [true,false,true], 13: [1,2,3], 14: [3,4,5], 15: [""a"",""b"",""c""], 16: ["""","""",""""], 19: [""HN"",""HCM"",""DN""], 20: [5,3,2], 40: [0L,0L,0L], 43: [20000L,50000L,30000L], 44: [10L,100L,5L], 21: HAND}
wait 0.2";
    /// <summary>
    /// Append the index of a card item in the hand's list area to tap that card.
    /// </summary>
    const string Card = "click GameController/SamBoardController/ListCardsArea/CardItem#";

    /// <summary>
    /// Status 0 gives a waiting table with every PLAYERS entry set to 2; any other status sets them
    /// to 1 and is paired with a hand for a table already in play. Preferences are deleted and the
    /// room type is set before the scene loads, so nothing an earlier test saved is read back.
    /// </summary>
    static SamBoardController Sit(int status = 0, string hand = "0")
    {
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login + Table.Replace("STATUS", status.ToString()).Replace("PLAYERS", status == 0 ? "2,2,2" : "1,1,1").Replace("HAND", hand));
        return (SamBoardController)GameController.CurrentBoard;
    }

    static SamPlayerController Seat(SamBoardController board, int i)
    {
        return (SamPlayerController)board.ListPlayers[i];
    }

    static string Label(Component seat, string path)
    {
        return seat.transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Reads one key of the most recent outgoing 210 message; Enumerable.Last throws when none has
    /// been sent yet.
    /// </summary>
    static object Last(byte key)
    {
        return Scene.Sent(210).Last()[key];
    }

    [Fact]
    public void SittingAtAPlayingTableRestoresHandsBoardTurnAndBaoSam()
    {
        // Key 22 gives the cards left per server seat. Binh at server seat 0 shows 7 on client
        // seat 4, Chi at server seat 2 shows 10 on client seat 1, and my 9 match the nine values
        // in key 24.
        SamBoardController board = Sit(1, "9, 22: [7, 9, 10], 23: 7, 24: [51, 0, 4, 8, 12, 16, 20, 21, 44], 25: 8, 26: [17, 9, 13], 31: 15, 28: 8");
        Scene.Run("wait 0.5");
        Assert.Equal(9, Seat(board, 0).ListCardItems.Count(c => c.gameObject.activeSelf));
        // Key 26 arrives as 17, 9, 13 and the board holds it sorted: the 5-6-7 run that the tap
        // must beat.
        Assert.Equal(new[] { 9, 13, 17 }, board.BoardCards.Select(c => c.Value));
        Assert.Equal(new[] { "7", "10" }, new[] { Seat(board, 4), Seat(board, 1) }.Select(s => s.lblRemainCards.text));
        Assert.True(Seat(board, 4).iconRegisterKnock1.activeSelf);
        Assert.True(board.btnGambleCards.isEnabled && board.btnSkipTurn.gameObject.activeSelf);
        // Tapping the 6 picks 6-7-8, the weakest straight over 5-6-7.
        Scene.Run(Card + "4\ncall GameController/SamBoardController onGambleCardsClick");
        Assert.Equal(SamCardType.STRAIGHT, Last(1));
        Assert.Equal(new[] { 12, 16, 20 }, Last(2));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRaffleLaysOneCardASeatAndShowsWhoChoseWhat()
    {
        SamBoardController board = Sit();
        // The 210 reply with 1: 1 opens the raffle. Tapping card item 0 sends a 210 with
        // CHOOSE_RAFFLE at key 21 and 1 at key 1.
        Scene.Run("reply 215 {}\nreply 210 {1: 1, 2: 10}\n" + Card + "0");
        Assert.Equal(SamStatus.CHOOSE_RAFFLE, Last(21));
        Assert.Equal(1, Last(1));
        // The reply naming player 7 (me) turns only my laid card face up with my name, while Chi's
        // card stays on Back.
        Scene.Run("reply 210 {1: 2, 2: 7, 3: 1, 4: 51}");
        CardItemController mine = Seat(board, 0).ListCardItems[0];
        Assert.Equal("2_co", mine.Background.spriteName);
        Assert.Equal("An", mine.lblName.text);
        Assert.Equal("Back", Seat(board, 1).ListCardItems[0].Background.spriteName);
        // 1: 3 ends the raffle and hides both the laid card and its name label.
        Scene.Run("reply 210 {1: 3}");
        Assert.False(mine.gameObject.activeSelf || mine.lblName.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BaoSamSendsTheAnswerAndMarksTheSeatOnSeatFour()
    {
        SamBoardController board = Sit();
        // 1: 5 opens the báo sâm window and shows both answer buttons.
        Scene.Run("reply 215 {}\nreply 210 {1: 5, 2: 10}");
        Assert.True(board.btnRegisterKnock.gameObject.activeSelf && board.btnCancelKnock.gameObject.activeSelf);
        Scene.Run("call GameController/SamBoardController onRegisterKnockClick");
        Assert.Equal(new object[] { SamStatus.START_REGISTER_KNOCK, true }, new[] { Last(21), Last(1) });
        // 1: 6 with 2: 8 marks Binh, who sits on client seat 4. The 1.5 second wait lets the
        // window close before the button is checked.
        Scene.Run("reply 210 {1: 6, 2: 8}\nwait 1.5");
        Assert.False(board.btnRegisterKnock.gameObject.activeSelf);
        Assert.True(Seat(board, 4).iconRegisterKnock1.activeSelf);
        Assert.Equal(new Vector3(60, 60, 0), Seat(board, 4).iconRegisterKnock1.transform.localPosition);
        // A new 215 round start clears the mark.
        Scene.Run("reply 215 {}");
        Assert.False(Seat(board, 4).iconRegisterKnock1.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASamRoundDealsPlaysPassesFinishesAndPays()
    {
        SamBoardController board = Sit();
        SamPlayerController me = Seat(board, 0), chi = Seat(board, 1), binh = Seat(board, 4);
        // 1: 4 deals the ten values in key 3 unsorted. The four-second wait covers the deal before
        // the test checks that the hand is sorted and face up.
        Scene.Run("reply 215 {}\nreply 210 {1: 4, 3: [51, 0, 4, 8, 12, 1, 20, 21, 30, 44]}\nwait 4");
        Assert.Equal(me.ListCards.Select(c => c.Value).OrderBy(v => v), me.ListCards.Select(c => c.Value));
        Assert.Equal(10, me.ListCardItems.Count(c => c.Background.spriteName != "Back"));
        Assert.Equal("10", chi.lblRemainCards.text);
        Assert.True(board.btnSortCards.gameObject.activeSelf);
        // I lead: tapping 3 and 5 selects 3-4-5, sent as a straight.
        Scene.Run("reply 210 {1: 7, 2: 7, 3: 20}\n" + Card + "1\n" + Card + "3\ncall GameController/SamBoardController onGambleCardsClick");
        Assert.Equal(SamCardType.STRAIGHT, Last(1));
        Assert.Equal(new[] { 0, 4, 8 }, Last(2));
        // Chi passes, Binh beats it; I cannot: play disabled, a lone card refused, I pass.
        Scene.Run(@"reply 210 {1: 9, 2: 5, 3: [0, 4, 8], 4: 7}
reply 210 {1: 8, 2: 9, 3: 20}
reply 210 {1: 11}
reply 210 {1: 8, 2: 8, 3: 20}
reply 210 {1: 9, 2: 5, 3: [9, 13, 17], 4: 7}
reply 210 {1: 8, 2: 7, 3: 20}
" + Card + "4\ncall GameController/SamBoardController onGambleCardsClick");
        Assert.Equal(7, me.ListCards.Count);
        Assert.Equal("7", binh.lblRemainCards.text);
        Assert.True(chi.iconSkipTurn.activeSelf);
        Assert.False(board.btnGambleCards.isEnabled);
        Assert.Single(Scene.Sent(210));
        Scene.Run("call GameController/SamBoardController onSkipTurnClick");
        Assert.Equal(SamCardType.NONE, Last(1));
        // Binh plays out; Chi never played (cóng), I keep a two.
        Scene.Run(@"reply 210 {1: 7, 2: 8, 3: 20}
reply 210 {1: 9, 2: 5, 3: [20, 24, 28, 32, 36, 40, 44], 4: 0}
reply 210 {1: 13, 2: [[], [51, 1, 12, 20, 21, 30, 44], [3, 7, 11, 15, 19, 23, 27, 31, 35, 39]], 3: [], 4: [1, -1, -1], 5: [-1, 1, -1], 6: [0, 1, 0]}
wait 0.5");
        Assert.Equal(new[] { "SAM_NHAT", "SAM_THOI_2", "SAM_CONG" }, new[] { binh, me, chi }.Select(s => Label(s, "EndGameEffect/lblResult")));
        Assert.Equal(new[] { "3_co", "4_co" }, chi.ListCardItems.Take(2).Select(c => c.Background.spriteName));
        // The losers pay Binh; the table waits again.
        Scene.Run("reply 216 {1: [0, 1, 2], 2: [35000L, 40000L, 20000L], 3: [10000L, -10000L, -5000L], 4: [0L, 0L, 0L]}\nwait 0.5");
        Assert.Equal("+10.000", binh.lblWinBalance.text);
        Assert.Equal(40000L, Mine.Zen);
        // Five more seconds return the board to WAITING and show the ready button.
        Scene.Run("wait 5");
        Assert.Equal(BoardStatus.WAITING, board.Status);
        Assert.True(GameController.Instance.GeneralBoardController.btnReady.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Each card's id is its list index, so equal values in one list still get distinct ids.
    /// </summary>
    static List<CCard> Cards(params int[] values)
    {
        return values.Select((v, i) => new CCard(GameCode.SAM, v, i)).ToList();
    }

    /// <summary>
    /// Sorting lets a set found in any order match; null passes through for the cases that expect
    /// no set.
    /// </summary>
    static int[] Values(List<CCard> set)
    {
        return set == null ? null : set.Select(c => c.Value).OrderBy(v => v).ToArray();
    }

    [Theory]
    [InlineData(new[] { 5 }, SamCardType.ONE_CARD)]
    [InlineData(new[] { 20, 23 }, SamCardType.PAIR)]
    [InlineData(new[] { 20, 21, 23 }, SamCardType.THREE_OF_KIND)]
    [InlineData(new[] { 36, 37, 38, 39 }, SamCardType.FOUR_OF_KIND)]
    [InlineData(new[] { 8, 0, 4 }, SamCardType.STRAIGHT)]
    [InlineData(new[] { 36, 40, 44 }, SamCardType.STRAIGHT)]
    [InlineData(new[] { 44, 48, 0 }, SamCardType.STRAIGHT_2)]
    [InlineData(new[] { 48, 1, 4, 8 }, SamCardType.STRAIGHT_2)]
    // K-A-2, broken runs, odd sets and runs over ten cards are nothing.
    [InlineData(new[] { 40, 44, 48 }, SamCardType.NONE)]
    [InlineData(new[] { 0, 4, 12 }, SamCardType.NONE)]
    [InlineData(new[] { 0, 8 }, SamCardType.NONE)]
    [InlineData(new[] { 0, 1, 4 }, SamCardType.NONE)]
    [InlineData(new[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40 }, SamCardType.NONE)]
    public void GivesTheTypeOfASet(int[] cards, SamCardType type)
    {
        // 8, 0, 4 counts as a straight, so getCardsType does not rely on input order.
        Assert.Equal(type, SamRule.getCardsType(Cards(cards)));
    }

    [Theory]
    [InlineData(new int[0], new[] { 0, 4, 8 }, true)]
    [InlineData(new[] { 0 }, new[] { 4 }, true)]
    // Suits never count: an equal rank does not beat.
    [InlineData(new[] { 0 }, new[] { 3 }, false)]
    [InlineData(new[] { 20, 21 }, new[] { 24, 25 }, true)]
    [InlineData(new[] { 0, 4, 8 }, new[] { 4, 8, 12 }, true)]
    [InlineData(new[] { 0, 4, 8 }, new[] { 4, 8, 12, 16 }, false)]
    [InlineData(new[] { 0 }, new[] { 4, 5 }, false)]
    [InlineData(new int[0], new[] { 0, 8 }, false)]
    // A straight beats a STRAIGHT_2 of its length; 2-3-4 beats A-2-3 but not 3-4-5.
    [InlineData(new[] { 44, 48, 0 }, new[] { 0, 4, 8 }, true)]
    [InlineData(new[] { 44, 48, 0 }, new[] { 48, 0, 4 }, true)]
    [InlineData(new[] { 0, 4, 8 }, new[] { 48, 0, 4 }, false)]
    // Four of a kind beats a single two and a lower four, not a pair of twos or an ace.
    [InlineData(new[] { 48 }, new[] { 0, 1, 2, 3 }, true)]
    [InlineData(new[] { 0, 1, 2, 3 }, new[] { 4, 5, 6, 7 }, true)]
    [InlineData(new[] { 48, 49 }, new[] { 0, 1, 2, 3 }, false)]
    [InlineData(new[] { 44 }, new[] { 0, 1, 2, 3 }, false)]
    public void APlayBeatsTheBoardOrIsRefused(int[] board, int[] cards, bool beats)
    {
        // An empty board accepts any valid set (3-4-5) but refuses an invalid one (3 and 5). A set
        // of another length or type is refused, except in the four-of-a-kind cases.
        Assert.Equal(beats, SamRule.canGambleCards(Cards(board), Cards(cards)));
    }

    [Theory]
    // The weakest beating set holding the tapped card, or null.
    [InlineData(new[] { 9 }, new[] { 0, 12, 13, 49 }, -1, new[] { 12 })]
    [InlineData(new[] { 9 }, new[] { 0, 12, 13, 49 }, 49, new[] { 49 })]
    [InlineData(new[] { 9 }, new[] { 0, 12, 13, 49 }, 0, null)]
    [InlineData(new[] { 0, 4, 8 }, new[] { 4, 8, 12, 16, 44, 48 }, 16, new[] { 8, 12, 16 })]
    [InlineData(new[] { 48 }, new[] { 0, 1, 2, 3, 44 }, -1, new[] { 0, 1, 2, 3 })]
    [InlineData(new[] { 0, 4, 8 }, new[] { 0, 20, 21, 48 }, -1, null)]
    public void FindsASetThatBeatsTheBoard(int[] board, int[] hand, int tapped, int[] expected)
    {
        List<CCard> cards = Cards(hand);
        // A tapped value of -1 matches no card, so FirstOrDefault passes null and the whole hand
        // is searched: against a 5 (9) the weakest single is the 6 (12). Tapping 16 against 3-4-5
        // gives 5-6-7, the only beating run that holds that 7.
        Assert.Equal(expected, Values(SamRule.getCardsCanGamble(Cards(board), cards, cards.FirstOrDefault(c => c.Value == tapped))));
    }

    [Theory]
    // Leading: the selection completed into the straight it lies in, A and 2 low where needed.
    [InlineData(new[] { 0, 8 }, 8, new[] { 0, 4, 8 })]
    [InlineData(new[] { 44, 0 }, 0, new[] { 0, 44, 48 })]
    [InlineData(new[] { 0, 1 }, 1, new[] { 0, 1 })]
    [InlineData(new[] { 0, 20 }, 20, null)]
    public void CompletesTheLeadersSelection(int[] selected, int tapped, int[] expected)
    {
        // The hand is 3, 3, 4, 5, 6, 8, A, 2. With the 7 (16) missing, a 3 and an 8 lie in no run,
        // so that selection yields null. A and 3 complete to A-2-3 through the 2 (48).
        List<CCard> hand = Cards(0, 1, 4, 8, 12, 20, 44, 48);
        List<CCard> picked = hand.Where(c => selected.Contains(c.Value)).ToList();
        Assert.Equal(expected, Values(SamRule.getCardsCanGamble2(hand, picked, hand.First(c => c.Value == tapped))));
    }

    [Fact]
    public void SortsAscending()
    {
        List<CCard> cards = Cards(51, 0, 24);
        // sortCards reorders the caller's list through the ref parameter.
        SamRule.sortCards(ref cards);
        Assert.Equal(new[] { 0, 24, 51 }, cards.Select(c => c.Value));
    }
}
