/*
 * Drives the Co Tuong table end to end with scripted server replies and clicks, then reads back
 * the scene's labels, pieces and sent operations. Sit reloads the main scene, logs in and joins a
 * table built from the Table template. Start adds the start reply. The small helpers look up
 * seats, clocks, the last operation 110 sent and squares. Every test begins by clearing
 * PlayerPrefs and reloading the scene through Sit or Start, and most end by asserting that the
 * engine logged no errors.
 */
using System.Collections.Generic;
using System.Linq;
using Holder;
using UnityEngine;
using Xunit;

// The Co Tuong table, through the scene as the player builds it: I am An (7), Binh (8) sits at server seat 0.
public class CoTuongTests
{
    /// <summary>
    /// Replies that log player 7 (An) in with 50000 and list one game with its table 11 at stake
    /// 1000; Sit runs them before the Table reply.
    /// </summary>
    const string Login = @"wait 0.5
reply 432 {1: ""{\""TimeReady\"": \""10\""}""}
reply 209 {1: [2], 2: [0], 3: [[1,2]]}
reply 427 {}
reply 201 {1: 7, 2: ""an"", 3: ""An"", 4: 50000L, 5: 100L, 6: 3, 7: ""hi"", 8: ""HN"", 9: ""09"", 10: ""2020"", 11: true, 12: 0}
reply 204 {1: [8], 2: [""cotuong""], 3: [""Cờ tướng""], 4: [""CT""], 5: [2], 6: [true], 7: [1]}
reply 203 {1: 8, 2: [11L], 3: [""B""], 4: [1000L], 5: [2], 6: [1]}
";
    /// <summary>
    /// BOARD, MINE and SUB are filled in by Sit. The seat arrays list Binh (8) first and An (7)
    /// second. Because SUB is the last value, text appended after it adds further keys, such as 21,
    /// 22, 24 and 25, to the same reply.
    /// </summary>
    const string Table = @"reply 206 {1: 11L, 2: 8, 3: BOARD, 4: 1000L, 12: MINE, 17: 2, 41: 2, 5: [8,7], 6: [""binh"",""an""], 42: [""Binh"",""An""], 7: [20000L,50000L], 8: [0,1], 9: [2,MINE], 11: [true,false], 13: [1,2], 14: [3,4], 15: [""2019"",""2020""], 16: ["""",""""], 19: [""HN"",""HCM""], 20: [5,3], 40: [0L,0L], 43: [20000L,50000L], 44: [10L,100L], 23: SUB}
wait 0.2";
    const string Board = "GameController/CotuongBoardController";

    /// <summary>
    /// With extra, Sit(1, 1, 0, ", 21: 7") turns "23: SUB" into "23: 0, 21: 7". The cast at the end
    /// fails if the current board is not a Co Tuong board.
    /// </summary>
    static CotuongBoardController Sit(int board = 0, int mine = 2, int sub = 2, string extra = "")
    {
        PlayerPrefs.DeleteAll();
        GameController.CurrentRoomId = RoomType.BINH_DAN;
        MainScene.Load();
        Scene.Run(Login + Table.Replace("BOARD", board.ToString()).Replace("MINE", mine.ToString()).Replace("SUB", sub + extra));
        return (CotuongBoardController)GameController.CurrentBoard;
    }

    // A started game: the first mover is red.
    static CotuongBoardController Start(int first = 7, int mine = 2)
    {
        CotuongBoardController board = Sit(mine: mine);
        // Key 21 names the first mover and key 24 gives 600 s; the 0.5 s waited here counts in the
        // later clock numbers.
        Scene.Run("reply 215 {21: " + first + ", 23: 0, 24: 600}\nwait 0.5");
        return board;
    }

    static CotuongPlayer Seat(CotuongBoardController board, int id) { return (CotuongPlayer)board.getPlayerById(id); }
    static string Clock(CotuongBoardController board, int id) { return Seat(board, id).mTotalTimerScript.lblTime.text; }
    /// <summary>
    /// Operation 110 carries moves and answers; key 1 is the status, and in a move keys 2 and 3 are
    /// the from and to squares.
    /// </summary>
    static Dictionary<byte, object> Last() { return Scene.Sent(110).Last(); }
    static int Sq(int x, int y) { return Position.toSquare(x, y); }

    // Pieces as "id:x,y ..." on a board set by setBoard, the rest taken.
    static void Place(CotuongBoardController board, string pieces)
    {
        // The first eight entries stay -1 and each listed id goes at 8 plus its square; for
        // "7:0,1" the id 7 lands at index 8 + Sq(0, 1).
        int[] data = Enumerable.Repeat(-1, 8 + 256).ToArray();
        foreach (string piece in pieces.Split(' '))
        {
            int[] v = piece.Split(':', ',').Select(int.Parse).ToArray();
            data[8 + Sq(v[1], v[2])] = v[0];
        }
        board.setBoard(data, false);
    }

    [Fact]
    public void SittingShowsTwoSeatsAndAWaitingTableHasNoPieces()
    {
        CotuongBoardController board = Sit();
        Assert.Equal("An", Seat(board, 7).lblName.text);
        // Binh's 20000 balance is shown shortened as 20K.
        Assert.Equal("20K", Seat(board, 8).lblBalance.text);
        Assert.Equal(new[] { 0, 1 }, new[] { Seat(board, 7).ClientPosition, Seat(board, 8).ClientPosition });
        Assert.Equal(0, Commands.Find(Board + "/ListPieces").transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(7, 2, CtConst.COLOR_RED)]
    [InlineData(8, 2, CtConst.COLOR_BLACK)]
    [InlineData(8, 3, CtConst.COLOR_BLACK)]
    public void StartMakesTheFirstMoverRedMineAtTheBottomAndRunsHisClocks(int first, int mine, int color)
    {
        CotuongBoardController board = Start(first, mine);
        Assert.Equal(color, board.userColor);
        Assert.Equal(32, board.mPieces.Count(p => p.View.activeSelf));
        // Pieces are indexed as colour times 16 plus kind, so whichever colour is mine, my general
        // starts at (4, 9), the bottom row.
        Assert.Equal(Sq(4, 9), board.mPieces[color * 16 + CtConst.PIECE_GENERAL].getLocation());
        // With MINE 3 in the seat array neither the draw nor the resign button shows; with 2 both
        // do.
        Assert.Equal(mine != 3, board.btnDraw.activeSelf && board.btnLoser.activeSelf);
        Scene.Run("wait 3");
        // Start's 0.5 s plus 3 s gives 600 − 3.5 = 596.5 s, shown as 9:57, while the other clock
        // stays at 10:00; 15 - first swaps 7 and 8.
        Assert.Equal("9:57", Clock(board, first));
        Assert.Equal("10:00", Clock(board, 15 - first));
        // The turn bar counts down from 30 s: 30 − 3.5 = 26.5 left, a fill of 26.5/30.
        Assert.Equal(26.5f / 30, Seat(board, first).FillTimer.sprFill.fillAmount, 2);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MyMoveMarksTheLegalSquaresSendsTheMoveAndRefusesAnIllegalOne()
    {
        CotuongBoardController board = Start();
        Scene.Run("click red_canon0");
        // The red canon at (1, 7) has 12 legal squares in the opening.
        Assert.Equal(12, board.mCanMove.Count);
        Scene.Run("call " + Board + "/Collider onClickPoint 1 1");
        // (1, 1) is not among them, so nothing is sent and the toast reports an illegal move.
        Assert.Empty(Scene.Sent(110));
        Assert.Equal("TXT_NUOC_CO_KHONG_HOP_LE", GameController.Instance.PopupToast.lblContent.text);
        Scene.Run("call " + Board + "/Collider onClickPoint 4 7");
        // A legal click sends the status, the from and to squares and a fourth value, then clears
        // the marks.
        Assert.Equal(new object[] { CoTuongStatus.TURN_DANH_CO, Sq(1, 7), Sq(4, 7), 9 }, new[] { Last()[1], Last()[2], Last()[3], Last()[4] });
        Assert.Empty(board.mCanMove);
        // Off my turn nothing moves.
        Scene.Run("reply 210 {1: 7, 2: 8, 3: 164, 4: 167, 24: 600}\nclick red_canon1\ncall " + Board + "/Collider onClickPoint 7 3");
        // Only the earlier move is on 110, and piece 10 stays at (7, 7).
        Assert.Single(Scene.Sent(110));
        Assert.Equal(Sq(7, 7), board.mPieces[10].getLocation());
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("7:0,1 ", CoTuongStatus.TURN_HET_CO)]
    [InlineData("", CoTuongStatus.TURN_CHIEU_TUONG)]
    public void MyMoveSendsCheckOrNoMoveLeft(string rook, CoTuongStatus sent)
    {
        CotuongBoardController board = Start();
        // The generals stand at (3, 9) and (4, 0), on different files. Rook 8 moving from (8, 5)
        // to (8, 0) checks along row 0. With rook 7 also on row 1, black has no move and
        // TURN_HET_CO is sent; without it only TURN_CHIEU_TUONG is sent.
        Place(board, rook + "8:8,5 0:3,9 16:4,0");
        Scene.Run("click red_rook1\ncall " + Board + "/Collider onClickPoint 8 0");
        Assert.Equal(sent, Last()[1]);
    }

    [Fact]
    public void TheOpponentsMoveIsRotatedPlayedTakesShowsCheckAndPassesTheClocks()
    {
        CotuongBoardController board = Start(8);
        // Binh's central canon, then it takes my central pawn with check.
        Scene.Run("reply 210 {1: 8, 2: 7, 3: 164, 4: 167, 24: 600}\nreply 210 {1: 8, 2: 7, 3: 167, 4: 103, 24: 590, 5: 11}\nwait 2.5");
        Assert.Equal(Sq(4, 6), board.mPieces[10].getLocation());
        Assert.False(board.mPieces[29].View.activeSelf);
        Assert.Equal(board.mPieces[10], board.getPieceAt(4, 6));
        Assert.Equal("text_chieutuong", board.lblEndGame.spriteName);
        // My clock restarts from the 590 s in key 24 and loses 2.5 s: 587.5 shows as 9:48. Only my
        // turn bar is visible.
        Assert.Equal("9:48", Clock(board, 7));
        Assert.True(Seat(board, 7).FillTimer.gameObject.activeSelf && !Seat(board, 8).FillTimer.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("call " + Board + " onDraw", "call GameController/PopupConfirm onAcceptClick", CoTuongStatus.TURN_CAU_HOA, 6, null)]
    [InlineData("reply 210 {5: 7}", "call GameController/PopupConfirm onAcceptClick", CoTuongStatus.TURN_HOA, 6, true)]
    [InlineData("reply 210 {5: 7}", "call GameController/PopupConfirm onCancelClick", CoTuongStatus.TURN_HOA, 6, false)]
    [InlineData("call " + Board + " onLoser", "call GameController/PopupConfirm onAcceptClick", CoTuongStatus.TURN_XIN_THUA, 6, null)]
    [InlineData("call " + Board + " onReplay", "call GameController/PopupConfirm onAcceptClick", CoTuongStatus.TURN_DI_LAI, 2, null)]
    [InlineData("reply 210 {5: 9}", "call GameController/PopupConfirm onAcceptClick", CoTuongStatus.TURN_DONG_Y_DANH_LAI, 2, true)]
    [InlineData("reply 210 {5: 9}", "call GameController/PopupConfirm onCancelClick", CoTuongStatus.TURN_DONG_Y_DANH_LAI, 2, false)]
    public void DrawResignAndUndoAskAndAnswer(string ask, string answer, CoTuongStatus sent, byte key, object agreed)
    {
        Start();
        Scene.Run(ask);
        Assert.True(Scene.Shown("GameController/PopupConfirm"));
        Assert.Empty(Scene.Sent(110));
        Scene.Run(answer);
        Assert.Equal(sent, Last()[1]);
        Assert.Equal(agreed, Last().GetValueOrDefault(key));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnAgreedUndoPutsThePiecesAndTheTakenOneBackOnTheBoard()
    {
        CotuongBoardController board = Start();
        // My canon goes to (4, 7), Binh answers, and my canon takes the pawn on (4, 3). The last
        // reply, with array keys, undoes that capture.
        Scene.Run("click red_canon0\ncall " + Board + "/Collider onClickPoint 4 7\nreply 210 {1: 7, 2: 8, 3: 164, 4: 167, 24: 600}"
            + "\nreply 210 {1: 8, 2: 7, 3: 196, 4: 165, 24: 600}\nclick red_canon0\ncall " + Board + "/Collider onClickPoint 4 3"
            + "\nreply 210 {1: 7, 2: 8, 3: 167, 4: 103, 24: 590}\nreply 210 {5: 10, 1: [0], 2: [103], 3: [167], 6: [9], 7: 0, 8: [false]}\nwait 0.5");
        Assert.Equal(board.mPieces[29], board.getPieceAt(4, 3));
        Assert.Equal(board.mPieces[9], board.getPieceAt(4, 7));
        Assert.True(board.mPieces[29].View.activeSelf && !board.mPieces[29].isDead);
        // The view moves back too, to the local position toRealPos gives for (4, 3).
        Assert.Equal(Piece.toRealPos(4, 3), board.mPieces[29].View.transform.localPosition);
        // The canon takes again from the restored board.
        Scene.Run("reply 210 {1: 8, 2: 7, 3: 165, 4: 196, 24: 600}\nclick red_canon0\ncall " + Board + "/Collider onClickPoint 4 3");
        // Three moves on 110 show the restored pawn is really on the board again: the canon can
        // take at (4, 3) a second time.
        Assert.Equal(3, Scene.Sent(110).Count);
        Assert.Equal(Sq(4, 3), Last()[3]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JoiningAPlayingTableRestoresThePiecesMyColourAndTheTurn()
    {
        // Extra keys give first mover 7, key 22 with 10, and in 24 and 25 the last move's squares.
        // The asserts expect me red, piece 26 at (4, 2), and both buttons shown.
        CotuongBoardController board = Sit(1, 1, 1, ", 21: 7, 22: 10, 24: 164, 25: 167");
        Assert.Equal(CtConst.COLOR_RED, board.userColor);
        Assert.Equal(board.mPieces[26], board.getPieceAt(4, 2));
        Assert.True(board.btnDraw.activeSelf && board.btnLoser.activeSelf);
        Scene.Run("wait 5");
        // The expected 14.8 of 30 equals 30 less key 22's 10 and the 5.2 s waited since the join
        // reply.
        Assert.Equal(14.8f / 30, Seat(board, 7).FillTimer.sprFill.fillAmount, 2);
        Assert.Empty(Engine.Errors);
    }

    // Before the first move (key 21 the first mover): my canon moves.
    [Fact]
    public void JoiningAStartedTableLetsTheFirstMoverMove()
    {
        // With sub 0, first mover 7 and no last move, all 32 pieces stand, and after half a second
        // my opening canon move is sent.
        CotuongBoardController board = Sit(1, 1, 0, ", 21: 7");
        Assert.Equal(CtConst.COLOR_RED, board.userColor);
        Assert.Equal(32, board.mPieces.Count(p => p.View.activeSelf));
        Scene.Run("wait 0.5\nclick red_canon0\ncall " + Board + "/Collider onClickPoint 4 7");
        Assert.Equal(new object[] { Sq(1, 7), Sq(4, 7) }, new[] { Last()[2], Last()[3] });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheEndStopsTheClocksShowsTheResultsAndThenTheTableWaits()
    {
        CotuongBoardController board = Start();
        // The end reply arrives 2.5 s after the start, so my clock stops at 597.5 s, shown as
        // 9:58, and the following second does not change it.
        Scene.Run("wait 2\nreply 216 {1: [1, 0], 2: [19000L, 51000L], 3: [-1000L, 1000L], 4: [0L, 0L]}\nwait 1");
        Assert.Equal("9:58", Clock(board, 7));
        Assert.Equal("CO_TUONG_THANG", Seat(board, 7).EndGameEffect.GetComponentInChildren<UILabel>().text);
        Assert.Equal("CO_TUONG_THUA", Seat(board, 8).EndGameEffect.GetComponentInChildren<UILabel>().text);
        Assert.Equal("thang", board.lblEndGame.spriteName);
        // Results follow seat order, Binh then me: my 1000 shows as +1.000 with dot grouping, and
        // my balance becomes 51000.
        Assert.Equal("+1.000", Seat(board, 7).lblWinBalance.text);
        Assert.Equal(51000L, Mine.Zen);
        Scene.Run("call " + Board + " onReplay");
        // After an end the replay button asks nothing; 10 s later the table is waiting again with
        // its pieces cleared.
        Assert.False(Scene.Shown("GameController/PopupConfirm"));
        Scene.Run("wait 10");
        Assert.Equal(BoardStatus.WAITING, board.Status);
        Assert.Equal(0, Commands.Find(Board + "/ListPieces").transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    // Left 2 s after an end, then a waiting table, or a playing one whose last move (Binh's canon) took my knight.
    [Theory]
    [InlineData(0, 2, "2", 0, false)]
    [InlineData(1, 1, "1, 21: 7, 22: 10, 24: 164, 25: 52", 31, true)]
    public void AJoinSoonAfterLeavingAnEndedGameShowsOnlyTheNewTablesBoard(int status, int mine, string sub, int pieces, bool buttons)
    {
        CotuongBoardController board = Start(8);
        Scene.Run("reply 210 {1: 8, 2: 7, 3: 164, 4: 167, 24: 600}\nreply 216 {1: [1, 0], 2: [19000L, 51000L], 3: [-1000L, 1000L], 4: [0L, 0L]}\nwait 2"
            + "\ncall GameController/GeneralBoardController onBackClick\nreply 203 {1: 8, 2: [11L], 3: [\"B\"], 4: [1000L], 5: [2], 6: [1]}\n"
            + Table.Replace("BOARD", status.ToString()).Replace("MINE", mine.ToString()).Replace("SUB", sub));
        // Only the new table's pieces are counted: none when waiting, and 31 when playing, where
        // the last move on key 25 took my knight.
        Assert.Equal(pieces, Commands.Find(Board + "/ListPieces").GetComponentsInChildren<UISprite>().Length);
        Assert.Equal(new[] { buttons, buttons }, new[] { board.btnDraw.activeSelf, board.btnLoser.activeSelf });
        Assert.Empty(Engine.Errors);
    }

    // Rules on positions set by setBoard, me red at the bottom; both generals placed off each other's file.
    [Theory]
    [InlineData("0:4,9", 4, 9, 4, 8, true)]
    [InlineData("0:3,7", 3, 7, 2, 7, false)]
    [InlineData("0:3,7", 3, 7, 3, 6, false)]
    [InlineData("1:4,8", 4, 8, 3, 7, true)]
    [InlineData("1:3,7", 3, 7, 2, 6, false)]
    [InlineData("1:4,8", 4, 8, 4, 7, false)]
    [InlineData("3:2,9", 2, 9, 4, 7, true)]
    [InlineData("3:2,9 11:3,8", 2, 9, 4, 7, false)]
    [InlineData("3:2,5", 2, 5, 4, 3, false)]
    [InlineData("5:1,9", 1, 9, 2, 7, true)]
    [InlineData("5:1,9 11:1,8", 1, 9, 2, 7, false)]
    [InlineData("7:0,9 27:0,0", 0, 9, 0, 0, true)]
    [InlineData("7:0,9 11:0,5", 0, 9, 0, 3, false)]
    [InlineData("9:1,7 25:1,2 21:1,0", 1, 7, 1, 0, true)]
    [InlineData("9:1,7 21:1,0", 1, 7, 1, 0, false)]
    [InlineData("9:1,7 25:1,2", 1, 7, 1, 1, false)]
    [InlineData("11:0,6", 0, 6, 1, 6, false)]
    [InlineData("11:0,4", 0, 4, 1, 4, true)]
    [InlineData("11:0,4", 0, 4, 0, 5, false)]
    // Facing generals, and leaving my general in check, are refused.
    [InlineData("0:3,9 7:3,5 16:3,0", 3, 5, 2, 5, false)]
    [InlineData("7:4,5 23:4,0", 4, 5, 3, 5, false)]
    [InlineData("7:4,5 23:4,0", 4, 5, 4, 1, true)]
    public void EachKindMovesByItsRules(string pieces, int fx, int fy, int tx, int ty, bool valid)
    {
        CotuongBoardController board = Start();
        // A red general at (4, 9) and a black general at (5, 0) are added unless the row places
        // them, keeping them on different files.
        Place(board, pieces + (pieces.StartsWith("0:") ? "" : " 0:4,9") + (pieces.Contains("16:") ? "" : " 16:5,0"));
        // Paired rows show a blocker at (3, 8) or (1, 8) turning a valid move invalid. The last
        // three rows cover facing generals and a rook that must stay on file 4 to shield its
        // general.
        Assert.Equal(valid, board.isValidMove(Sq(fx, fy), Sq(tx, ty)));
        // A move isValidMove accepts must also be listed by that piece's own getAvailableMove.
        if (valid)
            Assert.Contains(Sq(tx, ty), board.getPieceAt(fx, fy).getAvailableMove(board));
    }

    [Theory]
    [InlineData("7:0,1 8:8,0", true, true)]
    [InlineData("8:8,0", true, false)]
    [InlineData("8:8,1", false, false)]
    public void CheckAndNoMoveLeft(string rooks, bool check, bool end)
    {
        CotuongBoardController board = Start();
        // With the black general at (4, 0) and the red one at (3, 9), a rook on row 0 gives check,
        // one on row 1 only takes squares away, and both together leave black no move.
        Place(board, rooks + " 0:3,9 16:4,0");
        Assert.Equal(check, board.isCheckMate(CtConst.COLOR_BLACK));
        Assert.Equal(end, board.isEnd(CtConst.COLOR_BLACK));
    }
}
