using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The table jobs with TLMN, through the scene as the player builds it: I am An (7).
public class TableTests
{
    /// <summary>
    /// The 204 reply offers games 2 and 3; Sit's game argument picks which one the 203 reply lists,
    /// and game 3 is the one the tournament test sits at. The closing newline lets Sit append the
    /// 203 reply as its own line.
    /// </summary>
    public const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [2,3], 2: [""tlmn"",""tlmn2""], 3: [""Tiến lên"",""Tiến lên đấu trường""], 4: [""TL"",""TLDT""], 5: [4,4], 6: [true,true], 7: [1,2]}
";
    // A waiting table: Binh (8, owner, ready) at server seat 0, me at seat 1; key 12 my status if not listed.
    const string Table = @"reply 206 {1: 11L, 2: 8, 3: BOARD, 4: 1000L, 12: MINE, 17: 4, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [2,2], 11: [true,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], 21: 0}
wait 0.2";
    /// <summary>
    /// Adds Chi (id 9) to the table, and this comes after the seat list that Table sets up.
    /// </summary>
    const string Chi = @"reply 207 {1: 9, 2: ""chi"", 15: ""Chi"", 3: 30000L, 4: 2, 5: 2, 6: 0, 7: 0, 8: ""2021"", 9: """", 10: ""android"", 11: ""DN"", 12: 1, 13: 0L, 40: 30000L, 41: 0L, 42: [8,7,9]}
wait 0.2";

    /// <summary>
    /// BOARD and MINE are placeholders in Table, and ids replaces the seat list. For example,
    /// Sit(board: 1, mine: 1) yields "3: 1" and "12: 1", while ids "[8,5]" leaves id 7 out of the
    /// seats.
    /// </summary>
    static TlmnBoardController Sit(int game = 2, int board = 0, int mine = 2, string ids = "[8,7]")
    {
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login + "reply 203 {1: " + game + ", 2: [11L], 3: [\"B\"], 4: [1000L], 5: [4], 6: [1]}\n"
            + Table.Replace("BOARD", board.ToString()).Replace("MINE", mine.ToString()).Replace("5: [8,7]", "5: " + ids));
        // The cast assumes the table opened as TLMN; it throws if another board controller is
        // current.
        return (TlmnBoardController)GameController.CurrentBoard;
    }

    static GeneralBoardController Hud { get { return GameController.Instance.GeneralBoardController; } }

    /// <summary>
    /// Finds path below the seat's transform; a wrong path makes Find return null and the call
    /// throw.
    /// </summary>
    static string Label(Component seat, string path)
    {
        return seat.transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Reads key from the most recent op sent with tag; LINQ's Last throws if no op with that tag
    /// was sent.
    /// </summary>
    static object Last(int tag, byte key)
    {
        return Scene.Sent(tag).Last()[key];
    }

    /// <summary>
    /// Hides nothing itself: it filters seat 0's card items down to the active ones, so hidden
    /// slots are not counted.
    /// </summary>
    static List<CardItemController> MyCards(TlmnBoardController board)
    {
        return board.ListPlayers[0].ListCardItems.Where(c => c.gameObject.activeSelf).ToList();
    }

    [Fact]
    public void SittingPlacesTheSeatsAroundMeWithNamesBalancesOwnerAndReady()
    {
        TlmnBoardController board = Sit();
        BasePlayerController me = board.ListPlayers[0], binh = board.ListPlayers[3];
        // My 50000 balance from the 201 reply is shown abbreviated as "50K".
        Assert.Equal("An", Label(me, "InfosArea/lblName"));
        Assert.Equal("50K", Label(me, "InfosArea/lblBalance"));
        Assert.Equal("Binh", Label(binh, "InfosArea/lblName"));
        Assert.True(binh.iconOwner.activeSelf && binh.iconReady.activeSelf && !me.iconOwner.activeSelf);
        // Local seat 1 is empty, so it shows the add avatar instead of player infos.
        Assert.True(board.ListPlayers[1].AvatarPlus.activeSelf && !board.ListPlayers[1].InfosArea.activeSelf);
        // Joins the game name from the 204 reply, the board name and id from the 203 reply, and
        // the room id set in Sit.
        Assert.Equal("Tiến lên, B11, BINH_DAN", Hud.lblInfor.text);
        Assert.True(Hud.btnReady.activeSelf);
        Assert.Equal(BoardStatus.WAITING, board.Status);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SittingAtAPlayingTableRestoresTheHandAndTheRemainingCounts()
    {
        Sit(board: 1, mine: 1);
        TlmnBoardController board = (TlmnBoardController)GameController.CurrentBoard;
        // The table reply is run again as a playing table, now carrying the extra restore keys:
        // key 24 is my hand of ten values and key 26 holds the board's three cards.
        Scene.Run(Table.Replace("3: BOARD", "3: 1").Replace("MINE", "1").Replace("9: [2,2]", "9: [1,1]").Replace("21: 0",
            "21: 4, 22: [9, 10], 27: [0, 0], 23: 7, 31: 15, 24: [0, 1, 20, 21, 30, 33, 40, 45, 48, 51], 25: 8, 26: [9, 13, 17]"));
        TlmnPlayerController binh = (TlmnPlayerController)board.ListPlayers[3];
        // Traced through the sprites: values 0, 1 and 20 of key 24 show as "3_bich", "3_chuon" and
        // "8_bich".
        Assert.Equal(new[] { "3_bich", "3_chuon", "8_bich" }, MyCards(board).Take(3).Select(c => c.Background.spriteName));
        Assert.Equal(10, MyCards(board).Count);
        Assert.Equal(new[] { 9, 13, 17 }, board.BoardCards.Select(c => c.Value));
        Assert.Equal("9", Label(binh, "iconOneCard/lblCount"));
        Assert.False(board.btnGambleCards.isEnabled);
        // Binh plays a pair: 9 - 2 cards left, from the restored count.
        Scene.Run("reply 210 {1: 3, 2: 8, 3: 20}\nreply 210 {1: 4, 2: 2, 3: [24, 25], 4: 7}");
        // Binh's count drops from the restored 9 to 7 after the two-card play.
        Assert.Equal("7", binh.lblRemainCards.text);
        // The hand ends: Binh's 7 cards open face up where his face-down hand was, none left behind.
        Scene.Run("reply 210 {1: 9, 2: [[2, 3, 6, 7, 10, 11, 14], [0, 1, 20, 21, 30, 33, 40, 45, 48, 51]], 3: [], 4: [false, false], 5: [0, 0]}\nwait 0.5");
        Assert.Equal(7, binh.ListCardItems.Count(c => c.gameObject.activeSelf && c.Background.spriteName != "Back"));
        Assert.DoesNotContain(binh.ListCardItems, c => c.gameObject.activeSelf && c.Background.spriteName == "Back");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OthersJoinReadyLeaveAndPassTheOwnership()
    {
        TlmnBoardController board = Sit();
        Scene.Run(Chi + "\nreply 208 {1: 9, 2: true}\nreply 223 {1: 8}\nreply 225 {1: 7}");
        // Chi takes the first free local seat, 1, and his ready reply lights that seat's ready
        // icon.
        Assert.Equal("Chi", Label(board.ListPlayers[1], "InfosArea/lblName"));
        Assert.True(board.ListPlayers[1].iconReady.activeSelf);
        // The 223 reply for id 8 removes Binh both from the screen and from the lookup by id.
        Assert.False(board.ListPlayers[3].InfosArea.activeSelf);
        Assert.Null(board.getPlayerById(8));
        // The 225 reply naming id 7 moves the ownership to me.
        Assert.True(board.ListPlayers[0].iconOwner.activeSelf && Mine.IsBoardOwner);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReadySendsAndHidesAndEditBetUnreadies()
    {
        Sit();
        Scene.Run("call GameController/GeneralBoardController onReadyClick\nreply 208 {1: 7, 2: true}");
        // Ready sends 208 with true under key 1; editing the bet sends false and brings the ready
        // button back.
        Assert.Equal(true, Last(208, 1));
        Assert.False(Hud.btnReady.activeSelf);
        Scene.Run("call GameController/GeneralBoardController onEditBetClick");
        Assert.Equal(false, Last(208, 1));
        Assert.True(Hud.btnReady.activeSelf);
    }

    /// <summary>
    /// status is the table's state (0 waiting, 1 playing) and mine is my own status as Sit
    /// substitutes it; for the viewer case, the ids leave me off the seat list.
    /// </summary>
    [Theory]
    // A seated player on a waiting table is un-readied and asked; Escape asks the same.
    [InlineData(0, 2, "call GameController/GeneralBoardController onBackClick", true)]
    [InlineData(0, 2, "key Escape", true)]
    [InlineData(0, 2, "call GameController/GeneralBoardController onBackClick\ncall GameController/PopupConfirm onCancelClick\nkey Escape", true)]
    // A viewer, or a player while the table plays, leaves at once.
    [InlineData(0, 3, "call GameController/GeneralBoardController onBackClick", false)]
    [InlineData(1, 1, "call GameController/GeneralBoardController onBackClick", false)]
    public void LeavingAsksWhereTheCodeDoesAndSendsTheExit(int status, int mine, string back, bool asks)
    {
        Sit(board: status, mine: mine, ids: mine == 3 ? "[8,5]" : "[8,7]");
        Scene.Run(back);
        Assert.Equal(asks, Scene.Shown("GameController/PopupConfirm"));
        if (asks)
        {
            // A seated player on a waiting table is un-readied before the confirmation is
            // accepted.
            Assert.Equal(false, Last(208, 1));
            Scene.Run("call GameController/PopupConfirm onAcceptClick");
        }
        // The exit op's key 1 mirrors whether a confirmation was shown: true after accepting,
        // false for an immediate leave.
        Assert.Equal(asks, Last(221, 1));
        // A true reply to the exit sets waitToQuit and zeroes the back button's green channel; a
        // false reply clears waitToQuit again.
        Scene.Run("reply 221 {1: true}");
        Assert.True(Hud.waitToQuit);
        Assert.Equal(0f, Hud.btnBackBg.color.g);
        Scene.Run("reply 221 {1: false}");
        Assert.False(Hud.waitToQuit);
        // Only the board-list reply actually returns to LIST_BOARDS and hides the table.
        Scene.Run("reply 203 {1: 2, 2: [11L], 3: [\"B\"], 4: [1000L], 5: [4], 6: [1]}");
        Assert.Equal(ScreenCode.LIST_BOARDS, GameController.CurrentScreen);
        Assert.False(Scene.Shown("GameController/TlmnBoardController"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Login sets TimeReady to "10". An idle player on game 2 is sent out between 9.5 and 10.5
    /// seconds of waiting, while being ready or sitting at game 3 avoids it.
    /// </summary>
    [Theory]
    [InlineData(2, "", true)]
    [InlineData(2, "call GameController/GeneralBoardController onReadyClick\nreply 208 {1: 7, 2: true}", false)]
    [InlineData(3, "", false)]
    public void AnIdleSeatedPlayerIsSentOutAfterTimeReady(int game, string action, bool kicked)
    {
        Sit(game);
        Scene.Run(action + "\nwait 9.5");
        Assert.Empty(Scene.Sent(221));
        Scene.Run("wait 1");
        Assert.Equal(kicked ? 1 : 0, Scene.Sent(221).Count);
        if (kicked)
            Assert.Equal(new object[] { true, true }, new[] { Last(221, 1), Last(221, 2) });
    }

    [Fact]
    public void TheOwnerChangesTheBoardSettings()
    {
        TlmnBoardController board = Sit();
        // The 225 reply makes me owner, which is needed to edit the bet.
        Scene.Run(@"reply 225 {1: 7}
call GameController/GeneralBoardController/PopupBoardSetting show
input GameController/GeneralBoardController/PopupBoardSetting/inputBoardBet 2k
call GameController/GeneralBoardController/PopupBoardSetting onAcceptClick");
        // "2k" is rejected before any 230 is sent; a toast explains why and the popup stays open.
        Assert.Empty(Scene.Sent(230));
        Assert.Equal("Mức cược không hợp lệ", Commands.Find("GameController/PopupToast/lblContent").GetComponent<UILabel>().text);
        Assert.True(Scene.Shown("GameController/GeneralBoardController/PopupBoardSetting"));
        Scene.Run(@"input GameController/GeneralBoardController/PopupBoardSetting/inputBoardBet 2000
call GameController/GeneralBoardController/PopupBoardSetting onAcceptClick
call GameController/GeneralBoardController onReadyClick
reply 230 {1: 0, 2: 2000L}
reply 230 {1: 1, 2: 3}");
        // A plain 2000 is sent as setting kind 0 with the value. The replies then apply kind 0 to
        // Bet and kind 1 to MaxPlayer.
        Assert.Equal(new object[] { 0, 2000 }, new[] { Last(230, 1), Last(230, 2) });
        Assert.Equal(2000, board.Bet);
        Assert.Equal(3, board.MaxPlayer);
        Assert.False(board.ListPlayers[3].iconReady.activeSelf);
        Assert.True(Hud.btnReady.activeSelf);
    }

    [Fact]
    public void ASeatOpensThePlayerInfosToKickAndAddFriend()
    {
        Sit();
        string seat = "click GameController/TlmnBoardController/ListPlayerArea/TlmnPlayer#3";
        Scene.Run(seat + "\ncall GameController/PopupPlayerInfosInboard onMakeFriendClick");
        Assert.Equal("Binh", Commands.Find("GameController/PopupPlayerInfosInboard/lblName").GetComponent<UILabel>().text);
        Assert.False(GameController.Instance.PopupPlayerInfosInboard.btnKickOut.activeSelf);
        Assert.Equal(8, Last(411, 1));
        Scene.Run("reply 225 {1: 7}\n" + seat + "\ncall GameController/PopupPlayerInfosInboard onKickOutClick");
        // Kicking asks first: no 231 is sent until the confirmation is accepted.
        Assert.Empty(Scene.Sent(231));
        Scene.Run("call GameController/PopupConfirm onAcceptClick");
        Assert.Equal(8, Last(231, 1));
    }

    [Fact]
    public void AnEmptySeatInvitesAndAnInvitationJoinsOnAccept()
    {
        Sit();
        Scene.Run(@"click GameController/TlmnBoardController/ListPlayerArea/TlmnPlayer#1
reply 226 {1: 0, 2: [20, 21], 3: [""Dung"", ""Em""], 4: [5000L, 6000L]}");
        // Clicking the empty seat requests the list of kind 0; the reply fills two items.
        Assert.Equal(0, Last(226, 1));
        Assert.Equal(2, Commands.Find("GameController/PopupInviteToPlay/listAll").transform.childCount);
        Scene.Run("call GameController/PopupInviteToPlay/listAll/InviteToPlayItem#1 onCheckedClick\ncall GameController/PopupInviteToPlay onInviteClick");
        // Only the checked item #1, id 21, is invited; check all then invites both ids.
        Assert.Equal(new[] { 21 }, Last(227, 1));
        Assert.False(Scene.Shown("GameController/PopupInviteToPlay"));
        Scene.Run("click GameController/TlmnBoardController/ListPlayerArea/TlmnPlayer#1\nreply 226 {1: 0, 2: [20, 21], 3: [\"Dung\", \"Em\"], 4: [5000L, 6000L]}"
            + "\ncall GameController/PopupInviteToPlay onCheckAllClick\ncall GameController/PopupInviteToPlay onInviteClick");
        Assert.Equal(new[] { 20, 21 }, Last(227, 1));
        // Invited from the board list: accepting joins that board.
        Scene.Run("reply 203 {1: 2, 2: [11L], 3: [\"B\"], 4: [1000L], 5: [4], 6: [1]}\nreply 227 {1: 15L, 2: \"Binh\", 3: 2, 4: 1000L}\ncall GameController/PopupConfirm onAcceptClick");
        Assert.Equal(15L, Last(206, 1));
    }

    [Fact]
    public void SwitchingTheInviteTabDropsTheSelectionAndShowsCheckAll()
    {
        Sit();
        const string Friends = "click GameController/PopupInviteToPlay/tabFriends\nreply 226 {1: 1, 2: [21, 22], 3: [\"Em\", \"Giang\"], 4: [6000L, 7000L]}";
        // Check all is used on the first tab, then the friends tab is opened and one friend is
        // checked there.
        Scene.Run("click GameController/TlmnBoardController/ListPlayerArea/TlmnPlayer#1\nreply 226 {1: 0, 2: [20, 21], 3: [\"Dung\", \"Em\"], 4: [5000L, 6000L]}"
            + "\ncall GameController/PopupInviteToPlay onCheckAllClick\n" + Friends
            + "\ncall GameController/PopupInviteToPlay/listFriends/InviteToPlayItem#0 onCheckedClick");
        PopupInviteToPlay invite = GameController.Instance.PopupInviteToPlay;
        // Switching tabs drops the earlier selection, so check all is offered again and only the
        // friend checked afterwards, id 21, is invited.
        Assert.True(invite.btnCheckAll.activeSelf && !invite.btnUncheckAll.activeSelf);
        Assert.True(Commands.Find("GameController/PopupInviteToPlay/listFriends/InviteToPlayItem#0").GetComponent<InviteToPlayItem>().iconChecked.activeSelf);
        Scene.Run("call GameController/PopupInviteToPlay onInviteClick");
        Assert.Equal(new[] { 21 }, Last(227, 1));
    }

    [Fact]
    public void ChatSendsAndShowsTheBubbleOnTheSpeakersSeat()
    {
        TlmnBoardController board = Sit();
        // The text goes out as key 2 of a 242 op, and the reply carries a JSON string whose UserId
        // selects the seat for the bubble.
        Scene.Run("input GameController/PopupChatLobby/mInputLobby xin chao\ncall GameController/PopupChatLobby OnSubmitText"
            + "\nreply 242 {1: 0, 2: \"{\\\"UserId\\\":\\\"8\\\",\\\"UserName\\\":\\\"Binh\\\",\\\"Content\\\":\\\"chao ban\\\"}\"}");
        Assert.Equal("xin chao", Last(242, 2));
        Assert.Equal("chao ban", board.ListPlayers[3].lblChat[0].text);
        Assert.True(board.ListPlayers[3].PanelChat[0].activeSelf);
        // The bubble is still shown before this wait and must be hidden after 8.1 seconds.
        Scene.Run("wait 8.1");
        Assert.False(board.ListPlayers[3].PanelChat[0].activeSelf);
    }

    [Fact]
    public void ATlmnRoundDealsPlaysCutsFinishesAndPays()
    {
        TlmnBoardController board = Sit();
        TlmnPlayerController chi = null, binh = (TlmnPlayerController)board.ListPlayers[3];
        // Chi joins, the 215 and 210 kind 1 replies deal my thirteen values, and the five-second
        // wait lets the dealing finish.
        Scene.Run(Chi + "\nreply 215 {}\nreply 210 {1: 1, 3: [51, 0, 4, 8, 12, 1, 20, 21, 30, 33, 40, 45, 48]}\nwait 5");
        chi = (TlmnPlayerController)board.ListPlayers[1];
        // 13 cards dealt face up, then sorted by value.
        Assert.True(board.btnSortCards.activeSelf);
        Scene.Run("call GameController/TlmnBoardController onSortCardClick\nwait 0.5");
        List<int> hand = board.ListPlayers[0].ListCards.Select(c => c.Value).ToList();
        // After sorting, my card values must already be in ascending order.
        Assert.Equal(hand.OrderBy(v => v), hand);
        Assert.Equal(13, MyCards(board).Count(c => c.Background.spriteName != "Back"));
        // The assertion requires that after sorting, card item 1 sits to the left of card item 0.
        Assert.True(board.ListPlayers[0].ListCardItems[1].transform.position.x < board.ListPlayers[0].ListCardItems[0].transform.position.x);
        // I lead: tapping 4 and 6 selects the straight 4-5-6, which is sent with its type.
        Scene.Run("reply 210 {1: 2, 2: 7, 3: 20}\nclick GameController/TlmnBoardController/ListCardsArea/CardItem#2"
            + "\nclick GameController/TlmnBoardController/ListCardsArea/CardItem#4\ncall GameController/TlmnBoardController onGambleCardsClick");
        // The selection goes out with its type under key 1 and the values 4, 8 and 12 under key 2.
        Assert.Equal(TlmnCardType.STRAIGHT, Last(210, 1));
        Assert.Equal(new[] { 4, 8, 12 }, Last(210, 2));
        // Chi beats it; Binh passes; I cannot beat 5-6-7: play disabled, a lone 3 is refused, I pass.
        Scene.Run(@"reply 210 {1: 4, 2: 5, 3: [4, 8, 12], 4: 10}
reply 210 {1: 3, 2: 9, 3: 20}
reply 210 {1: 4, 2: 5, 3: [9, 13, 17], 4: 10}
reply 210 {1: 3, 2: 8, 3: 20}
reply 210 {1: 6}
reply 210 {1: 3, 2: 7, 3: 20}
click GameController/TlmnBoardController/ListCardsArea/CardItem#1
call GameController/TlmnBoardController onGambleCardsClick");
        // My hand drops from 13 to 10 after the straight, and Chi's count shows 10 after his play.
        Assert.Equal(10, board.ListPlayers[0].ListCards.Count);
        Assert.Equal("10", chi.lblRemainCards.text);
        Assert.True(binh.iconSkipTurn.activeSelf);
        Assert.False(board.btnGambleCards.isEnabled);
        Assert.Single(Scene.Sent(210));
        Scene.Run("call GameController/TlmnBoardController onSkipTurnClick");
        // Passing sends the NONE type.
        Assert.Equal(TlmnCardType.NONE, Last(210, 1));
        // Chi leads a 2, Binh cuts it with four queens and is paid.
        Scene.Run(@"reply 210 {1: 2, 2: 9, 3: 20}
reply 210 {1: 4, 2: 1, 3: [50], 4: 9}
reply 210 {1: 3, 2: 8, 3: 20}
reply 210 {1: 4, 2: 4, 3: [36, 37, 38, 39], 4: 9}
reply 210 {1: 8, 2: 8, 3: 9, 4: 25000L, 5: 25000L, 6: 5000L, 7: -5000L}");
        Assert.True(board.lblCardType.gameObject.activeSelf);
        Assert.Equal("+5.000", binh.lblWinBalance.text);
        Assert.Equal("PHOM_THUA", Label(chi, "EndGameEffect/lblResult"));
        // Each result's fade plays on the label it shows: Chi's first is a loss, the next a win.
        Assert.True(chi.lblLoseBalance.GetComponent<TweenAlpha>().enabled);
        // Chi empties the hand first; the finish opens Binh's hand face up.
        Scene.Run(@"reply 210 {1: 7, 2: 9, 3: 0, 4: false}
reply 210 {1: 9, 2: [[3, 7], [51, 0, 1, 20, 21, 30, 33, 40, 45, 48], []], 3: [], 4: [false, false, true], 5: [0, 1, 0]}
wait 0.5");
        Assert.Equal("TLMN_NHAT", Label(chi, "EndGameEffect/lblResult"));
        Assert.Equal("TLMN_THOI_2", Label(board.ListPlayers[0], "EndGameEffect/lblResult"));
        // CardsUsedCount locates the end of Binh's opened cards, and the last two of them must
        // show as "3_co" and "4_co".
        Assert.Equal(new[] { "3_co", "4_co" }, binh.ListCardItems.Skip(binh.CardsUsedCount - 2).Take(2).Select(c => c.Background.spriteName));
        // The end pays and the table waits again.
        Scene.Run("reply 216 {1: [1, 2, 0], 2: [24000L, 45000L, 31000L], 3: [-1000L, -5000L, 6000L], 4: [0L, 0L, 0L]}\nwait 0.5");
        Assert.Equal("+6.000", chi.lblWinBalance.text);
        Assert.True(chi.lblWinBalance.GetComponent<TweenAlpha>().enabled);
        // My Zen becomes the second balance in the 216 reply, 45000.
        Assert.Equal(45000L, Mine.Zen);
        // Five seconds after the end, the board is back to WAITING with the ready button shown.
        Scene.Run("wait 5");
        Assert.Equal(BoardStatus.WAITING, board.Status);
        Assert.True(Hud.btnReady.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATournamentTableHasItsOwnLeaveRuleAndNoIdleKick()
    {
        // Game 3 is the tournament table: on a waiting table the back button leaves at once,
        // sending false without asking.
        Sit(3);
        Scene.Run("call GameController/GeneralBoardController onBackClick");
        Assert.Equal(false, Last(221, 1));
        Assert.False(Scene.Shown("GameController/PopupConfirm"));
        Scene.Run(@"reply 215 {}
reply 210 {1: 1, 3: [0, 1, 4, 8, 12, 20, 21, 30, 33, 40, 45, 48, 51]}
wait 4
reply 216 {1: [0, 1], 2: [21000L, 49000L], 3: [1000L, -1000L], 4: [0L, 0L]}
wait 20");
        // After the round ends and 20 seconds pass, no ready button is offered and no idle exit
        // has been sent beyond the first one.
        Assert.False(Hud.btnReady.activeSelf);
        Assert.Single(Scene.Sent(221));
        Scene.Run("call GameController/GeneralBoardController onBackClick");
        Assert.Equal("quit_lose_money_confirm", GameController.Instance.PopupConfirm.lblContent.text);
        // Leaving after the round asks with the lose-money text; the accepted exit and another
        // back after the true reply both send true.
        Scene.Run("call GameController/PopupConfirm onAcceptClick\nreply 221 {1: true}\ncall GameController/GeneralBoardController onBackClick");
        Assert.Equal(new object[] { true, true }, Scene.Sent(221).Skip(1).Select(s => s[1]));
        Assert.Empty(Engine.Errors);
    }
}
