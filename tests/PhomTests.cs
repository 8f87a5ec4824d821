/*
 * Drives the Phom table end to end through the scene. Each scene test calls Sit to load the main
 * scene, replay a scripted login and table join, and optionally play the first steps of the shared
 * Round script. It then checks the seat controllers, the messages the client sent under code 210,
 * and that Engine.Errors stayed empty. The static fields board, me and binh are set only by Sit,
 * so every scene test calls Sit before reading them. The last five tests skip the scene and call
 * PhomRule directly on hands built by Cards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A Phom round, through the scene as the player builds it: I am An (7), Binh (8) deals first.
public class PhomTests
{
    /// <summary>
    /// B is the board path used by "call" steps; C extends it so that C followed by a number names
    /// one card item in my hand area.
    /// </summary>
    const string B = "GameController/PhomBoardController", C = B + "/ListCardsArea/CardItem#";
    /// <summary>
    /// The script ends inside the 206 reply with a trailing comma, so Sit appends the Phom keys and
    /// the closing brace. Sit replaces the tokens BOARD and MINE before running it.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [5], 2: [""phom""], 3: [""Phỏm""], 4: [""P""], 5: [4], 6: [true], 7: [1]}
reply 203 {1: 5, 2: [11L], 3: [""B""], 4: [1000L], 5: [4], 6: [1]}
reply 206 {1: 11L, 2: 8, 3: BOARD, 4: 1000L, 12: MINE, 17: 4, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [MINE,MINE], 11: [true,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], ";
    // The round, step by step; each job's test runs the steps before it.
    static readonly string[] Round = {
        "reply 215 {}\nreply 210 {1: 1, 2: 8, 3: [28, 32, 31, 35, 41, 43, 5, 51, 49]}\nwait 3",
        // Binh discards 10 spades; I eat it, refused discards (10 spades, 8 spades), then K clubs.
        "reply 210 {1: 4, 2: 36}\nreply 210 {1: 2, 2: 7, 3: false, 4: 20}\ncall " + B + " onKillCardClick\nreply 210 {1: 5, 2: 52000L, 3: 18000L, 4: 2000L, 5: -2000L, 6: false}\nwait 1"
            + "\nclick " + C + "9\ncall " + B + " onGambleCardsClick\nclick " + C + "0\ncall " + B + " onGambleCardsClick\nclick " + C + "8\ncall " + B + " onGambleCardsClick\nreply 210 {1: 4, 2: 49}",
        // Binh eats my K clubs, the round's last card; discards 10 hearts. I draw 6 diamonds and discard it.
        "reply 210 {1: 2, 2: 8, 3: false, 4: 20}\nreply 210 {1: 5, 2: 20000L, 3: 50000L, 4: 2000L, 5: -2000L, 6: true}\nwait 1\nreply 210 {1: 4, 2: 39}"
            + "\nreply 210 {1: 2, 2: 7, 3: false, 4: 20}\ncall " + B + " onNewCardClick\nreply 210 {1: 6, 2: 22}\nclick " + C + "19\ncall " + B + " onGambleCardsClick\nreply 210 {1: 4, 2: 22}",
        // Binh draws, discards 2 spades, shows his kings.
        "reply 210 {1: 2, 2: 8, 3: false, 4: 20}\nreply 210 {1: 6, 2: -1}\nreply 210 {1: 4, 2: 4}\nreply 210 {1: 8, 2: 8, 4: [[48, 49, 50]]}",
        // I draw 8 diamonds, discard 2 clubs, show the suggested meld (with 8 hearts too: refused).
        "reply 210 {1: 2, 2: 7, 3: false, 4: 20}\ncall " + B + " onNewCardClick\nreply 210 {1: 6, 2: 30}\nclick " + C + "6\ncall " + B + " onGambleCardsClick\nreply 210 {1: 4, 2: 5}"
            + "\nreply 210 {1: 7, 2: 20, 3: [[28, 32, 36]]}\nclick " + C + "2\ncall " + B + " onShowMeldsClick\nclick " + C + "2\ncall " + B + " onShowMeldsClick\nreply 210 {1: 8, 2: 7, 4: [[28, 32, 36]]}",
        // K hearts fits Binh's kings, J clubs does not: refused until J clubs is dropped.
        "reply 210 {1: 9, 2: 20, 3: [[51, 8, 0], [41, 8, 0]]}\ncall " + B + " onSendCardClick\nclick " + C + "4\ncall " + B + " onSendCardClick\nreply 210 {1: 10, 2: [[51, 8, 0]]}"
            + "\nreply 210 {1: 2, 2: 8, 3: false, 4: 20}\nreply 210 {1: 6, 2: -1}\nreply 210 {1: 10, 2: [[40, 7, 0]]}\nreply 210 {1: 4, 2: 12}\nwait 0.5",
    };

    /// <summary>
    /// Reassigned by every Sit call and shared by all tests in the class; each one points into the
    /// scene that was loaded last.
    /// </summary>
    static PhomBoardController board;
    static PhomPlayerController me, binh;

    /// <summary>
    /// status fills BOARD and also picks MINE: 0 gives "2", any other value gives "1". The phom
    /// argument becomes the tail of the 206 reply, so it must be key: value pairs with no trailing
    /// comma. steps is how many Round entries are run, in order, from the first.
    /// </summary>
    static void Sit(int status, string phom, int steps = 0)
    {
        // Clears preferences saved by an earlier test so that each sitting starts from the same
        // state.
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        // For example, Sit(1, ...) sends 3: 1 and 12: 1, and sets both entries of key 9 to 1.
        Scene.Run(Login.Replace("BOARD", status.ToString()).Replace("MINE", status == 0 ? "2" : "1") + phom + "}\nwait 0.6");
        board = GameController.Instance.PhomBoardController;
        // Players are looked up by the ids sent in the login: 7 is my own id, and 8 is Binh's.
        me = (PhomPlayerController)board.getPlayerById(7);
        binh = (PhomPlayerController)board.getPlayerById(8);
        // Sit(0, "21: 0", 2) runs Round[0] and Round[1] joined by newlines, so a test starts just
        // after the step its comment describes.
        Scene.Run(string.Join("\n", Round.Take(steps)));
    }

    /// <summary>
    /// back counts from the newest 210 message: 0 is the last one sent and 1 is the one before it.
    /// A missing key gives null, and that null is what the cancel test checks for. Asking further
    /// back than the number of messages sent throws.
    /// </summary>
    static object Sent(int back, byte key)
    {
        List<Dictionary<byte, object>> sent = Scene.Sent(210);
        return sent[sent.Count - 1 - back].GetValueOrDefault(key);
    }

    /// <summary>
    /// Reads the first UILabel under the seat's end-game effect; the tests compare it with text
    /// keys such as "PHOM_MOM".
    /// </summary>
    static string Result(PhomPlayerController seat)
    {
        return seat.EndGameEffect.GetComponentInChildren<UILabel>().text;
    }

    /// <summary>
    /// Gives each card its list position as the third constructor argument, so Cards(28, 32) makes
    /// Phom cards at positions 0 and 1.
    /// </summary>
    static List<CCard> Cards(params int[] values)
    {
        return values.Select((value, i) => new CCard(GameCode.PHOM, value, i)).ToList();
    }

    /// <summary>
    /// Turns cards into their values, so that lists can be compared with plain int arrays.
    /// </summary>
    static int[] Values(IEnumerable<CCard> cards)
    {
        return cards.Select(c => c.Value).ToArray();
    }

    [Fact]
    public void SittingGivesFourSeatsOf26Cards()
    {
        Sit(0, "21: 0");
        // Only two players are seated, yet all four seats exist, and each seat holds 26 card
        // items.
        Assert.Equal(4, board.ListPlayers.Count);
        Assert.All(board.ListPlayers, seat => Assert.Equal(26, seat.ListCardItems.Count));
        Assert.Equal("Binh", binh.lblName.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARestoreOnMyTurnShowsDiscardsEatenCardsAndEat()
    {
        // The restore sends the per-seat lists in player order, Binh first. The asserts expect 39
        // and 49 as the discards and 36 as my eaten card.
        Sit(1, "21: 4, 22: 7, 29: false, 23: 2, 31: 15, 24: [28, 32, 36, 31, 35, 41, 43, 5, 51], 25: [[-1], [36]], 26: [[39], [49]], 27: [[[]], [[]]], 28: [-1, -1]");
        Assert.Equal(new[] { 39 }, Values(binh.ListGambleCards));
        Assert.Equal(new[] { 49 }, Values(me.ListGambleCards));
        Assert.Equal(new[] { 36 }, Values(me.ListKilledCards));
        // Finds the eaten card's item through its Index; that item must be tinted with
        // KilledCardColor.
        Assert.Equal(GameConfigs.KilledCardColor, me.ListCardItems[me.ListKilledCards[0].Index].Background.color);
        // All but one of Binh's 26 items show the card back.
        Assert.Equal(25, binh.ListCardItems.Count(c => c.Background.spriteName == "Back"));
        // On my restored turn, the eat and draw buttons are both shown at once.
        Assert.True(board.btnKillCard.activeSelf && board.btnNewCard.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ARestoreWithMeldsLetsBinhSendToMine()
    {
        Sit(1, "21: 4, 22: 8, 29: false, 23: 9, 31: 15, 24: [31, 35, 41, 43, 51, 30], 25: [[49], [36]], 26: [[39, 4], [49, 5]], 27: [[[48, 49, 50]], [[28, 32, 36]]], 28: [8, 7]");
        // Binh sends card 40 to my meld, and 102 expects it appended after 28 32 36.
        Scene.Run("reply 210 {1: 10, 2: [[40, 7, 0]]}");
        Assert.Equal(new[] { 28, 32, 36, 40 }, Values(me.ListMelds[0]));
        Assert.Equal(new[] { 48, 49, 50 }, Values(binh.ListMelds[0]));
        Assert.Equal(new[] { 39, 4 }, Values(binh.ListGambleCards));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDealGivesTenToTheFirstAndSortPutsMeldsFirst()
    {
        Sit(0, "21: 0");
        // Clicking a card during the deal and then waiting 3 seconds must leave no card selected
        // and every sprite in step with its card.
        Scene.Run("reply 215 {}\nreply 210 {1: 1, 2: 8, 3: [28, 32, 31, 35, 41, 43, 5, 51, 49]}\nwait 0.3\nclick " + C + "0\nwait 3");
        Assert.Equal(10, binh.NumCard);
        Assert.Equal(9, me.NumCard);
        Assert.DoesNotContain(me.ListCards, c => c.Selected);
        Assert.All(me.ListCards, c => Assert.Equal(c.SpriteName, me.ListCardItems[c.Index].Background.spriteName));
        // Round[1] makes me eat 36, then sorts. The eaten meld 28 32 36 must lead the hand, and
        // the lone 5 must come last.
        Scene.Run(Round[1] + "\ncall " + B + " onSortCardClick");
        Assert.Equal(new[] { 28, 32, 36 }, Values(me.ListCards.Take(3)));
        Assert.Equal(5, me.ListCards.Last().Value);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnMyTurnIEatDiscardOnlyAFreeCardAndDraw()
    {
        Sit(0, "21: 0", 2);
        // Round[1] clicks three cards for discard. Exactly two 210 messages are sent, the eat and
        // then the discard of 49, because the two refused discards send nothing.
        Assert.Equal(PhomStatus.KILL_CARD, Sent(1, 1));
        Assert.Equal(new object[] { PhomStatus.GAMBLE_CARD, 49 }, new[] { Sent(0, 1), Sent(0, 2) });
        Assert.Equal(2, Scene.Sent(210).Count);
        Assert.Contains(36, Values(me.ListKilledCards));
        Assert.Equal(new[] { 49 }, Values(me.ListGambleCards));
        // The balance stays at the 50000 set by the login.
        Assert.Equal(50000L, Mine.Zen);
        Scene.Run(Round[2]);
        // Sent(1) is used because the discard of 22 was sent after the draw.
        Assert.Equal(PhomStatus.GET_NEW_CARD, Sent(1, 1));
        // Binh ate my 49, so only 22, drawn and then discarded, is left among my discards.
        Assert.Equal(new[] { 22 }, Values(me.ListGambleCards));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OthersDrawFaceDownDiscardFaceUpAndEatMyDiscard()
    {
        Sit(0, "21: 0", 3);
        Assert.Equal(new[] { 49 }, Values(binh.ListKilledCards));
        // Binh ate the round's last card, which shows PHOM_AN_CHOT over his seat.
        Assert.Equal("PHOM_AN_CHOT", Result(binh));
        // The amount uses a dot as the thousands separator.
        Assert.Equal("-2.000", me.lblLoseBalance.text);
        Scene.Run(Round[3]);
        Assert.Equal(new[] { 39, 4 }, Values(binh.ListGambleCards));
        // After Binh draws face down, that card item still shows the back.
        Assert.Equal("Back", binh.ListCardItems[18 + 2].Background.spriteName);
        // His newest discard item shows the 2 of spades face up.
        Assert.Equal("2_bich", binh.ListGambleCardItems.Last().Background.spriteName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void IShowMyMeldsOnlyWhenEverySelectedCardMeldsAndAMomIsShown()
    {
        Sit(0, "21: 0", 5);
        // The last message is the meld and the one before it is the discard, so the refused meld
        // attempt sent nothing.
        Assert.Equal(PhomStatus.SHOW_MELD, Sent(0, 1));
        Assert.Equal(new[] { new[] { 28, 32, 36 } }, Sent(0, 2));
        Assert.Equal(PhomStatus.GAMBLE_CARD, Sent(1, 1));
        Assert.Equal(new[] { 28, 32, 36 }, Values(me.ListMelds.Single()));
        Assert.Equal(new[] { 48, 49, 50 }, Values(binh.ListMelds.Single()));
        // My discard item is greyed to 100, 100, 100.
        Assert.Equal(new Color32(100, 100, 100, 255), me.ListGambleCardItems[0].Background.color);
        // A meld reply for Binh that carries no key 4 gives the PHOM_MOM result.
        Scene.Run("reply 210 {1: 8, 2: 8}");
        Assert.Equal("PHOM_MOM", Result(binh));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ISendOnlyCardsThatKeepTheMeldAndCancelSendsNone()
    {
        Sit(0, "21: 0", 6);
        // Only the K hearts offer is sent. The first click, with J clubs selected, sent nothing,
        // so Sent(1) is still the meld.
        Assert.Equal(new[] { new[] { 51, 8, 0 } }, Sent(0, 2));
        Assert.Equal(PhomStatus.SHOW_MELD, Sent(1, 1));
        // Both melds grew by one card: Binh's kings took 51, and mine took the 40 that Binh sent.
        Assert.Equal(new[] { 48, 49, 50, 51 }, Values(binh.ListMelds[0]));
        Assert.Equal(new[] { 28, 32, 36, 40 }, Values(me.ListMelds[0]));
        // Cancelling sends SEND_CARD with no key 2, so Sent(0, 2) is null.
        Scene.Run("call " + B + " onCancelSendCardsClick");
        Assert.Equal(PhomStatus.SEND_CARD, Sent(0, 1));
        Assert.Null(Sent(0, 2));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("onCancelSendCardsClick")]
    [InlineData("onSendCardClick\nreply 210 {1: 10, 2: [[16, 8, 0]]}")]
    public void AfterTheSendStepTheTappedCardIsDiscarded(string send)
    {
        // 5 spades offered to Binh's three fives; I keep J diamonds.
        Sit(1, "21: 4, 22: 7, 29: false, 23: 9, 31: 15, 24: [16, 42], 25: [[-1], [-1]], 26: [[39], [49]], 27: [[[17, 18, 19]], [[]]], 28: [8, -1], 30: [[16, 8, 0]]");
        // Both ways of closing the send step are followed by the same discard click, and each must
        // lead to 42 being sent.
        Scene.Run("call " + B + " " + send + "\nreply 210 {1: 3}\nclick " + C + "1\ncall " + B + " onGambleCardsClick");
        Assert.Equal(new object[] { PhomStatus.GAMBLE_CARD, 42 }, new[] { Sent(0, 1), Sent(0, 2) });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheFinishPlacesOpensHandsAndTheEndPays()
    {
        Sit(0, "21: 0", 6);
        // The finish reply sets the places and opens the hands.
        Scene.Run("reply 210 {1: 11, 2: [[0, 16, 20], [31, 35, 41, 43, 30]], 3: 0, 4: [0, 1], 5: false}\nwait 0.5");
        Assert.Equal("PHOM_NHAT", Result(binh));
        Assert.Equal("PHOM_NHI", Result(me));
        // Binh's point total is shown with the TXT_POINT key.
        Assert.Equal("12 TXT_POINT", binh.lblCardPoint.text);
        Assert.True(binh.CardPoint.activeSelf);
        // The item three places before CardsUsedCount must show the ace of spades face up.
        Assert.Equal("1_bich", binh.ListCardItems[binh.CardsUsedCount - 3].Background.spriteName);
        // The end reply lists me second, so my balance becomes that list's 48000.
        Scene.Run("reply 216 {1: [0, 1], 2: [22000L, 48000L], 3: [2000L, -2000L], 4: [0L, 0L]}\nwait 0.5");
        Assert.Equal(48000L, Mine.Zen);
        // The hand area is hidden at the end, and 207 waits 5 seconds for the board to return to
        // WAITING.
        Assert.False(board.ListCardsArea.activeSelf);
        Scene.Run("wait 5");
        Assert.Equal(BoardStatus.WAITING, board.Status);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(new[] { 28, 32, 31, 35 }, new int[0], 36, true)]
    [InlineData(new[] { 28, 32, 31, 35 }, new int[0], 40, false)]
    [InlineData(new[] { 28, 32, 36, 31, 35 }, new[] { 36 }, 39, true)]
    [InlineData(new[] { 28, 32, 36, 30 }, new[] { 36 }, 31, false)]
    public void AnEatNeedsAMeldForEveryEatenCard(int[] hand, int[] eaten, int card, bool can)
    {
        // Eating 36 fits with 28 32 in hand but eating 40 does not. Once 36 is eaten, 39 may still
        // be eaten with 31 35, but 31 is refused.
        Assert.Equal(can, PhomRule.canKillCard(new CCard(GameCode.PHOM, card, 0), Cards(hand), Cards(eaten)));
    }

    [Theory]
    [InlineData(36, false)]
    [InlineData(28, false)]
    [InlineData(5, true)]
    public void ADiscardKeepsTheEatenCardsMelded(int card, bool can)
    {
        List<CCard> hand = Cards(28, 32, 36, 31, 35, 5);
        // With 36 eaten, neither 36 nor 28 from its meld may be discarded; only the free 5 may.
        Assert.Equal(can, PhomRule.canGambleCard(hand.First(c => c.Value == card), hand, Cards(36)));
    }

    [Theory]
    [InlineData(new[] { 28, 32, 36, 5 }, new int[0], "28 32 36")]
    [InlineData(new[] { 40, 41, 43, 48, 49, 50, 51, 5 }, new int[0], "40 41 43|48 49 50 51")]
    [InlineData(new[] { 28, 29, 30, 32, 36 }, new[] { 29 }, "28 29 30")]
    [InlineData(new[] { 28, 31, 32, 35, 36, 39, 40, 41, 43, 44 }, new[] { 28, 41, 39 }, "28 32 36|31 35 39|40 41 43")]
    public void TheBestMeldsHoldEveryEatenCardOnePerMeld(int[] hand, int[] eaten, string melds)
    {
        List<List<CCard>> best = PhomRule.getBestMelds(Cards(hand), Cards(eaten));
        // Compares melds in any order: values are sorted inside each meld, then the melds are
        // sorted and joined with "|". For example, the second case gives "40 41 43|48 49 50 51".
        Assert.Equal(melds, string.Join("|", best.Select(m => string.Join(" ", Values(m).OrderBy(v => v))).OrderBy(m => m)));
    }

    [Theory]
    [InlineData(new[] { 48, 49, 50, 51 }, true)]
    [InlineData(new[] { 28, 32, 36, 40 }, true)]
    [InlineData(new[] { 48, 49, 50, 41 }, false)]
    public void ASentCardMustKeepTheMeld(int[] meld, bool fits)
    {
        // The same check decides whether a sent card keeps a meld, so 41 added to 48 49 50 must
        // fail.
        Assert.Equal(fits, PhomRule.checkCardsIsMeld(Cards(meld)));
    }

    [Fact]
    public void SortPutsEatenMeldsThenNearMeldsThenTheRest()
    {
        List<CCard> hand = Cards(5, 49, 31, 36, 35, 28, 41, 32, 43, 51);
        // The list is passed by ref and holds the sorted order after the call. The order inside
        // each group is not checked, hence the OrderBy below.
        PhomRule.sortCards(ref hand, Cards(36));
        Assert.Equal(new[] { 28, 32, 36 }, Values(hand.Take(3)).OrderBy(v => v));
        Assert.Equal(5, hand.Last().Value);
        Assert.Equal(new[] { 31, 35, 41, 43, 49, 51 }, Values(hand.Skip(3).Take(6)).OrderBy(v => v));
    }
}
