/*
 * Drives the Poker table end to end through the scene, with me, Binh and Chi seated. Sit loads the
 * main scene, runs Login, then runs Table with its tokens replaced, so one helper covers an empty
 * hand, no chips and a restored hand in play. The tests then play scripted server replies and
 * clicks, and check the seats, the action bar, the tutorial and the 210 messages the client sent.
 * The last test calls PokerRule directly on seven cards. Board and ListButton read the singleton
 * on each use, so they always follow the scene loaded most recently.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The Poker jobs, through the scene as the player builds it: I am An (7) at server seat 1,
// Binh (8, owner) at 0, Chi (9) at 2; small blind 500, big blind 1000.
public class PokerTests
{
    /// <summary>
    /// Ends with a newline so that Table can follow it directly in one script.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [6], 2: [""poker""], 3: [""Poker""], 4: [""PK""], 5: [9], 6: [true], 7: [1]}
reply 203 {1: 6, 2: [11L], 3: [""B""], 4: [1000L], 5: [9], 6: [1]}
";
    /// <summary>
    /// The tokens BOARD, STATUS, CHIPS and HAND are replaced by Sit. CHIPS is my own entry in key
    /// 40, between Binh's 5000 and Chi's 6000. HAND follows key 21 and may carry further keys, as
    /// the restore test shows.
    /// </summary>
    const string Table = @"reply 206 {1: 11L, 2: 8, 3: BOARD, 4: 1000L, 12: 2, 17: 9, 41: 2, 5: [8,7,9], 6: [""binh"",""an"",""chi""], 42: [""Binh"",""An"",""Chi""], 7: [20000L,50000L,30000L], 8: [0,1,2], 9: [STATUS], 11: [false,false,false], 13: [1,2,0], 14: [3,4,0], 15: [""2019"",""2020"",""2021""], 16: ["""","""",""""], 19: [""HN"",""HCM"",""DN""], 20: [5,3,1], 40: [5000L,CHIPS,6000L], 43: [20000L,50000L,30000L], 44: [10L,100L,0L], 21: HAND, 22: 2000L, 23: 20000L}
wait 0.2";
    /// <summary>
    /// Cancels the tutorial, sends 215 with the ids 8, 7, 9, and deals me 48 and 49, which the
    /// tests expect as the aces of spades and clubs.
    /// </summary>
    const string Deal = "call GameController/PokerBoardController/Tutorial Cancel\nreply 215 {1: 8, 2: 7, 3: 9}\nreply 210 {1: 1, 2: [48, 49]}";
    const string Bar = "GameController/PokerBoardController/listButton/";

    /// <summary>
    /// Read on every use, so the board is never held from a scene that has since been reloaded.
    /// </summary>
    static PokerBoardController Board { get { return PokerBoardController.Instance; } }
    static listButtonController ListButton { get { return Board.listButton; } }

    static PokerBoardController Sit(string chips = "8000L", string hand = "0", int board = 0, string statuses = "2,2,2")
    {
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login + Table.Replace("BOARD", board.ToString()).Replace("STATUS", statuses).Replace("CHIPS", chips).Replace("HAND", hand));
        return Board;
    }

    static PokerPlayerController Seat(int id)
    {
        return (PokerPlayerController)Board.getPlayerById(id);
    }

    /// <summary>
    /// Hidden items are skipped, so a seat that folded gives an empty array.
    /// </summary>
    static string[] Cards(IEnumerable<CardItemController> cards)
    {
        return cards.Where(c => c.gameObject.activeSelf).Select(c => c.Background.spriteName).ToArray();
    }

    /// <summary>
    /// Takes keys 1 and 2, the action and the amount, from the newest 210 message. It throws if
    /// either key is missing.
    /// </summary>
    static object[] LastTurn()
    {
        Dictionary<byte, object> sent = Scene.Sent(210).Last();
        return new[] { sent[1], sent[2] };
    }

    [Fact]
    public void SittingShowsNineSeatsWithChipsNoReadyNoIdleExitAndBackLeavesAtOnce()
    {
        Sit();
        // There are nine seats. Seat 0 shows my 8000 as "8K" and seat 8 shows Binh's 5000 as "5K".
        Assert.Equal(9, Board.ListPlayers.Count);
        Assert.Equal("8K", Board.ListPlayers[0].lblChip.text);
        Assert.Equal("5K", Board.ListPlayers[8].lblChip.text);
        Assert.False(GameController.Instance.GeneralBoardController.btnReady.activeSelf);
        // After 25 seconds at the table, no 221 message has been sent.
        Scene.Run("wait 25");
        Assert.Empty(Scene.Sent(221));
        // Back sends a single 221 message with true and opens no confirm popup.
        Scene.Run("call GameController/GeneralBoardController onBackClick");
        Assert.Equal(true, Scene.Sent(221).Single()[1]);
        Assert.False(Scene.Shown("GameController/PopupConfirm"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SittingWithoutChipsOpensTheBuyInWhoseOkSendsTheAmount()
    {
        // With 0 chips, the buy-in opens, and its maximum shows the 20000 sent under key 23.
        Sit("0L");
        Assert.True(Scene.Shown("GameController/PokerBoardController/PopupBuyIn"));
        Assert.Equal("20.000", Board.PopupBuyIn.BuyMax.text);
        // The slider is set to its midpoint and auto-buy is ticked before OK is clicked.
        Scene.Run("call GameController/PokerBoardController/PopupBuyIn/Slider/Slider Set 0.5 true\ntoggle GameController/PokerBoardController/PopupBuyIn/AutoBuyChip"
            + "\nclick GameController/PokerBoardController/PopupBuyIn/btOk\nreply 600 {1: 40000L, 2: 90L}");
        Dictionary<byte, object> sent = Scene.Sent(137).Single();
        // 11000 is halfway between the 2000 and the 20000 that Table sends under keys 22 and 23.
        // The message also carries the room id 11, the game code, the room type and the auto-buy
        // flag.
        Assert.Equal(new object[] { 11000L, 11L, GameCode.POKER, RoomType.BINH_DAN, true }, new[] { sent[1], sent[2], sent[3], sent[4], sent[5] });
        Assert.False(Scene.Shown("GameController/PokerBoardController/PopupBuyIn"));
        // The 600 reply sets the balance to 40000 and closes the popup.
        Assert.Equal(40000L, Mine.Zen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AHandClearsTheLastOnePostsTheBlindsAndDealsTwoCardsASeat()
    {
        Sit();
        // A hand is played with Chi as dealer, then Deal starts a new one. The asserts that follow
        // check that Chi's old status and dealer mark are cleared.
        Scene.Run("reply 215 {1: 9, 2: 8, 3: 7}\nreply 210 {1: 3, 2: 9, 3: 0L, 4: 6000L}\n" + Deal);
        Assert.False(Seat(9).lblStatusPlayer.gameObject.activeSelf || Seat(9).iconDealer.activeSelf || Seat(7).iconBB.activeSelf);
        // The asserts read the 215 ids as dealer, small blind and big blind, and the blinds post
        // 500 and 1000.
        Assert.True(Seat(8).iconDealer.activeSelf && Seat(7).iconSB.activeSelf && Seat(9).iconBB.activeSelf);
        Assert.Equal(new[] { "500", "1.000" }, new[] { Seat(7).ChipEffect.lblValue.text, Seat(9).ChipEffect.lblValue.text });
        Assert.Equal(new[] { "1_bich", "1_chuon" }, Cards(Seat(7).ListCardItems));
        Assert.Equal(new[] { "Back", "Back" }, Cards(Seat(8).ListCardItems));
        Assert.Equal("TXT_POKER_ONE_PAIR", Seat(7).lblCardType.text);
        // After the deal, auto_none is the ticked auto option.
        Assert.True(ListButton.auto_none.value);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("0L", "click " + Bar + "bt_xem_bai", PokerStatus.CHECK, 0L)]
    [InlineData("500L", "click " + Bar + "bt_theo", PokerStatus.CALL, 500L)]
    [InlineData("500L", "call " + Bar + "slider_them_cuoc Set 0 true\nclick " + Bar + "bt_them_cuoc", PokerStatus.RAISE, 1000L)]
    [InlineData("500L", "call " + Bar + "slider_them_cuoc Set 1 true\nclick " + Bar + "bt_them_cuoc", PokerStatus.RAISE, 7500L)]
    [InlineData("500L", "click " + Bar + "bt_tat_tay", PokerStatus.ALL_IN, 8000L)]
    [InlineData("500L", "click " + Bar + "bt_bo_bai", PokerStatus.FOLD, 0L)]
    public void MyTurnShowsTheBarWhoseButtonsSendTheAction(string toCall, string click, PokerStatus action, long amount)
    {
        Sit();
        // On Binh's turn, the auto bar is shown at full scale; on my turn it shrinks to zero and
        // the action bar appears instead.
        Scene.Run(Deal + "\nreply 210 {1: 2, 2: 8, 3: 20, 4: 1000L, 5: 2000L, 6: 5000L}");
        Assert.Equal(Vector3.one, ListButton.auto_bo_bai.transform.localScale);
        Scene.Run("reply 210 {1: 2, 2: 7, 3: 20, 4: " + toCall + ", 5: 1000L, 6: 7500L}");
        Assert.Equal(Vector3.zero, ListButton.auto_bo_bai.transform.localScale);
        // Check is shown only when nothing is owed, and call only when something is.
        Assert.Equal(toCall == "0L", ListButton.bt_xem_bai.gameObject.activeSelf);
        Assert.Equal(toCall != "0L", ListButton.bt_theo.gameObject.activeSelf);
        // valueBetPlus takes the 1000 that is key 5 of my turn reply.
        Assert.Equal(1000L, Board.valueBetPlus);
        Scene.Run(click);
        // The slider at 0 raises by 1000 and the slider at 1 raises by the 7500 of key 6. All-in
        // sends all of my 8000 chips.
        Assert.Equal(new object[] { action, amount }, LastTurn());
        // The bar hides once the action is sent.
        Assert.False(ListButton.bt_bo_bai.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("auto_theo", "500L", PokerStatus.CALL, 500L)]
    [InlineData("auto_theo_moi_cuoc", "500L", PokerStatus.CALL, 500L)]
    [InlineData("auto_theo", "0L", PokerStatus.CHECK, 0L)]
    [InlineData("auto_bo_bai", "0L", PokerStatus.FOLD, 0L)]
    [InlineData("auto_xem_bai_bo_bai", "0L", PokerStatus.CHECK, 0L)]
    [InlineData("auto_xem_bai_bo_bai", "500L", PokerStatus.FOLD, 0L)]
    public void ATickedAutoToggleActsOnMyTurn(string toggle, string toCall, PokerStatus action, long amount)
    {
        Sit();
        // The toggle is ticked before my turn, so my turn reply alone must send the action.
        Scene.Run(Deal + "\ntoggle " + Bar + toggle + "\nreply 210 {1: 2, 2: 7, 3: 20, 4: " + toCall + ", 5: 1000L, 6: 7500L}");
        Assert.False(ListButton.auto_none.value);
        // The auto-call toggles check when nothing is owed and call 500 otherwise. The
        // check-or-fold toggle folds only when something is owed.
        Assert.Equal(new object[] { action, amount }, LastTurn());
        Assert.False(ListButton.bt_bo_bai.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OthersActionsShowTheirBetChipsAndStatusAndAFoldDropsTheHand()
    {
        Sit();
        Scene.Run(Deal + "\nreply 210 {1: 5, 2: 8, 3: 3000L, 4: 2000L}\nreply 210 {1: 7, 2: 9, 3: 1000L, 4: 5000L}\nwait 1");
        Assert.Equal("3.000", Seat(8).ChipEffect.lblValue.text);
        Assert.Equal("2.000", Seat(8).lblChip.text);
        // The status labels show the server's texts for raise and fold.
        Assert.Equal("Thêm cược", Seat(8).lblStatusPlayer.text);
        Assert.Equal("Bỏ bài", Seat(9).lblStatusPlayer.text);
        // Chi folded, so none of Chi's card items stays active.
        Assert.Empty(Cards(Seat(9).ListCardItems));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BoardCardsOpenTheBetsGoToThePotAndMyHandTypeFollows()
    {
        Sit();
        Scene.Run(Deal + "\nreply 210 {1: 8, 2: [0, 20, 50], 3: 3000L}\nwait 1");
        // The three board cards open face up. Their bets move to the pot of 3000, and Chi's bet
        // chip is hidden.
        Assert.Equal(new[] { "2_bich", "7_bich", "1_ro" }, Cards(Board.BoardCardsArea.GetComponentsInChildren<CardItemController>()));
        Assert.Equal("3.000", Board.GroupChip.lbValue.text);
        Assert.False(Seat(9).ChipEffect.gameObject.activeSelf);
        // My pair of aces and the ace on the board make three of a kind.
        Assert.Equal("TXT_POKER_THREE_OF_KIND", Seat(7).lblCardType.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheShowdownOpensTheHandsAndTheEndPaysTheWinnerThenWaits()
    {
        Sit();
        // Chi's cards come as an empty list at the showdown, while Binh's 30 31 open.
        Scene.Run(Deal + "\nreply 210 {1: 7, 2: 9, 3: 1000L, 4: 5000L}\nreply 210 {1: 8, 2: [0, 20, 50, 21, 5], 3: 14000L}"
            + "\nreply 210 {1: 9, 2: [[30, 31], [48, 49], []]}\nreply 216 {1: [1, 0, 1], 2: [20000L, 50000L, 30000L], 3: [-5000L, 6000L, -1000L], 4: [0L, 14000L, 5000L]}\nwait 1");
        Assert.Equal(new[] { "9_ro", "9_co" }, Cards(Seat(8).ListCardItems));
        Assert.Equal("TXT_POKER_TWO_PAIR", Seat(8).lblCardType.text);
        Assert.Equal("POKER_THUA", Seat(8).EndGameEffect.GetComponentInChildren<UILabel>().text);
        Assert.Equal("POKER_THANG", Seat(7).EndGameEffect.GetComponentInChildren<UILabel>().text);
        // My win of 6000 from key 3 floats as "+6.000", and my chips become the 14000 of key 4.
        Assert.Equal("+6.000", Seat(7).listItemTextPlus[0].GetComponent<UILabel>().text);
        Assert.Equal("-1.000", Seat(9).lblLoseBalance.text);
        Assert.Equal("14.000", Seat(7).lblChip.text);
        // My balance stays 50000.
        Assert.Equal(50000L, Mine.Zen);
        // After 5 seconds, the board is WAITING again and still shows no ready button.
        Scene.Run("wait 5");
        Assert.Equal(BoardStatus.WAITING, Board.Status);
        Assert.False(GameController.Instance.GeneralBoardController.btnReady.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SittingAtAHandInPlayRestoresIt()
    {
        // The hand string closes key 21 and then adds the in-play keys. Board status 1 and
        // statuses 1 seat all three players inside the hand.
        Sit(hand: "8, 24: 8, 25: 7, 26: 9, 27: [0L, 2000L, 1000L], 28: [false, false, true], 29: [0, 20, 50], 30: 3000L, 31: [48, 49], 32: 7, 33: 15, 34: 2000L, 35: 4000L, 36: 5000L",
            board: 1, statuses: "1,1,1");
        Assert.True(Seat(8).iconDealer.activeSelf && Seat(7).iconSB.activeSelf && Seat(9).iconBB.activeSelf);
        Assert.Equal("2.000", Seat(7).ChipEffect.lblValue.text);
        Assert.Equal(new[] { "1_bich", "1_chuon" }, Cards(Seat(7).ListCardItems));
        Assert.Equal(new[] { "Back", "Back" }, Cards(Seat(8).ListCardItems));
        // Chi's seat shows no cards.
        Assert.Empty(Cards(Seat(9).ListCardItems));
        Assert.Equal(3, Cards(Board.BoardCardsArea.GetComponentsInChildren<CardItemController>()).Length);
        Assert.Equal("3.000", Board.GroupChip.lbValue.text);
        Assert.Equal("TXT_POKER_THREE_OF_KIND", Seat(7).lblCardType.text);
        Assert.True(ListButton.bt_theo.gameObject.activeSelf);
        // valueBetPlus is restored as 4000.
        Assert.Equal(4000L, Board.valueBetPlus);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheLobbyShowsTheBalanceChangedAtTheTable()
    {
        Sit();
        // After the 600 reply and leaving the table, the lobby shows the new 40000 and 90.
        Scene.Run("reply 600 {1: 40000L, 2: 90L}\ncall GameController/GeneralBoardController onBackClick\nreply 221 {1: false}\nreply 203 {1: 6, 2: [11L], 3: [\"B\"], 4: [1000L], 5: [9], 6: [1]}");
        Assert.Equal(new[] { "40.000", "90" }, new[] { GameController.Instance.PanelGeneral.lblBalanceZen.text, GameController.Instance.PanelGeneral.lblBalanceCoin.text });
    }

    [Fact]
    public void TheTutorialPlaysAtTheFirstSittingThenHintsAndCancelEndsIt()
    {
        Sit();
        // The first step of the tutorial shows at the first sitting.
        Assert.True(Board.Tutorial.Tutorials[0].activeSelf);
        // After its 11-second intro and a deal, step 2 is hidden and the card hint appears; 4
        // seconds later the hint and its flag are cleared.
        Scene.Run("wait 11\nreply 215 {1: 8, 2: 7, 3: 9}\nreply 210 {1: 1, 2: [48, 49]}");
        Assert.False(Board.Tutorial.Tutorials[2].activeSelf);
        Assert.True(Board.Tutorial.TutorialPlayerCard.activeSelf);
        Scene.Run("wait 4");
        Assert.False(Board.Tutorial.TutorialPlayerCard.activeSelf || Board.Tutorial.statusPlayerCard);
        // Cancelled during the intro, it stops.
        Sit();
        // Cancelling during the intro hides both intro steps, and CanPlayTutorial returns false
        // for Poker afterwards.
        Scene.Run("click GameController/PokerBoardController/Tutorial/CancelTut\nwait 4");
        Assert.False(Board.Tutorial.Tutorials[0].activeSelf || Board.Tutorial.Tutorials[1].activeSelf);
        Assert.False(Tutorial.CanPlayTutorial(GameCode.POKER));
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(new[] { 48, 45, 2, 15, 29, 20, 38 }, PokerCardType.HIGH_CARD, new[] { 48, 45, 38, 29, 20 })]
    [InlineData(new[] { 48, 49, 2, 15, 29, 20, 38 }, PokerCardType.ONE_PAIR, new[] { 48, 49, 38, 29, 20 })]
    [InlineData(new[] { 28, 29, 12, 13, 46, 47, 2 }, PokerCardType.TWO_PAIR, new[] { 46, 47, 28, 29, 13 })]
    [InlineData(new[] { 20, 21, 22, 48, 45, 2, 11 }, PokerCardType.THREE_OF_KIND, new[] { 20, 21, 22, 48, 45 })]
    [InlineData(new[] { 12, 17, 22, 27, 28, 45, 2 }, PokerCardType.STRAIGHT, new[] { 12, 17, 22, 27, 28 })]
    [InlineData(new[] { 48, 1, 6, 11, 12, 45, 30 }, PokerCardType.STRAIGHT, new[] { 48, 1, 6, 11, 12 })]
    [InlineData(new[] { 48, 45, 42, 39, 32, 2, 5 }, PokerCardType.STRAIGHT, new[] { 48, 45, 42, 39, 32 })]
    [InlineData(new[] { 3, 15, 31, 39, 47, 48, 9 }, PokerCardType.FLUSH, new[] { 3, 15, 31, 39, 47 })]
    [InlineData(new[] { 24, 25, 26, 8, 11, 48, 45 }, PokerCardType.FULL_HOUSE, new[] { 24, 25, 26, 8, 11 })]
    [InlineData(new[] { 40, 41, 42, 43, 48, 2, 5 }, PokerCardType.FOUR_OF_KIND, new[] { 40, 41, 42, 43, 48 })]
    [InlineData(new[] { 3, 7, 11, 15, 19, 47, 29 }, PokerCardType.STRAIGHT_FLUSH, new[] { 3, 7, 11, 15, 19 })]
    [InlineData(new[] { 7, 11, 15, 19, 23, 47, 2 }, PokerCardType.STRAIGHT_FLUSH, new[] { 7, 11, 15, 19, 23 })]
    [InlineData(new[] { 51, 3, 7, 11, 15, 47, 29 }, PokerCardType.STRAIGHT_FLUSH, new[] { 51, 3, 7, 11, 15 })]
    public void PokerRuleFindsTheBestHand(int[] values, PokerCardType type, int[] best)
    {
        List<CCard> cards = values.Select((v, i) => new CCard(GameCode.POKER, v, i)).ToList();
        // The first two values are the hole cards and the other five are the board.
        PokerValue value = PokerRule.getBestCardsValue(cards.Take(2).ToList(), cards.Skip(2).ToList());
        Assert.Equal(type, value.Type);
        // The best five cards are compared as a set, whatever order the rule returns them in.
        Assert.Equal(best.OrderBy(v => v), value.BestCards.Select(c => c.Value).OrderBy(v => v));
    }
}
