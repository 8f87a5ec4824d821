using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using Holder;
using System.Linq;
using UnityEngine;

public class CotuongBoardController : BaseBoardController
{
    /// <summary>
    /// Not read by any code in this class; the per-turn timer uses CO_TUONG_TURN_TIME.
    /// </summary>
    public const int COTUONG_TURN_TIME = 1200;
    public const int CO_TUONG_TURN_TIME = 30; // thoi gian moi luot
    public UILabel lblStatus;
    public GameObject sprSelected;
    public GameObject sprBoardSelected;
    public GameObject ListPieces;
    public GameObject AnchorListPieces;
    public GameObject btnDraw;
    public GameObject btnReGamble;
    public GameObject btnLoser;
    public UISprite bgEndGame;
    public UISprite lblEndGame;
    public GameObject imgEffectEndGame;
    /// <summary>
    /// Awake gives this collider a reference back to the board. Without it, input on the collider
    /// has no board to report to.
    /// </summary>
    public BoardCollider Collider;
    /// <summary>
    /// 256 cells addressed as column + (row &lt;&lt; 4). Each cell holds a piece index 0..31, or -1
    /// when the cell is empty. It is created by initPieces, so it is null until a game has started
    /// or been restored.
    /// </summary>
    int[] boardPos;
    /// <summary>
    /// Indices 0..15 are red and 16..31 are black, laid out in the same order within each colour.
    /// That order is general, two bishops, two elephants, two knights, two rooks, two canons, then
    /// five pawns.
    /// </summary>
    public Piece[] mPieces;
    /// <summary>
    /// Compared with Piece.mColor in canSelect. Assigned at the same points as m_Color: red for the
    /// player who moves first, black otherwise.
    /// </summary>
    public int userColor = -1; // -1 -> ko chi dinh ; 0,1 -> dc chi dinh theo turn
    /// <summary>
    /// The opponent's colour is computed as 1 - m_Color, so the two colour constants must be 0 and
    /// 1.
    /// </summary>
    public int m_Color = -1;   // mau quan cua me
    bool isMainPlayerTurn = false;
    /// <summary>
    /// Set true in onEndGame and false in onStartGame. While it is true, the surrender, draw and
    /// undo request popups are not shown.
    /// </summary>
    private bool LockButton = false;
    public CoTuongStatus SubStatus;
    /// <summary>
    /// Id of the player whose turn it is. Moves and selection are refused unless this equals
    /// Mine.Id.
    /// </summary>
    public int nextId;
    private int currentId;
    /// <summary>
    /// Last move as reported by the server, kept in server coordinates. onBoardInfosResponse
    /// compares against these to decide whether the reported move is new. onEndGame resets both to
    /// -1.
    /// </summary>
    private int srcPos = -1;
    private int dstPos = -1;
    /// <summary>
    /// Sets the game code, links the collider, hides the action buttons and hides the general board
    /// before any game data arrives.
    /// </summary>
    private void Awake()
    {
        GameId = GameCode.CO_TUONG;
        Collider.CurrentBoard = this;
        btnDraw.SetActive(false);
        btnLoser.SetActive(false);
        GameController.Instance.GeneralBoardController.hiddenBoard();
    }

    protected override void init()
    {
        base.init();

        // Index 0 is the main player's seat at the bottom of the screen and index 1 is the
        // opponent's seat at the top. chatPos and chatSprite follow the same seat order.
        localPos = new Vector3[2];
        localPos[0] = new Vector3(0, -420, 0);
        localPos[1] = new Vector3(0, 470, 0);

        chatPos = new Vector3[2];
        chatPos[0] = new Vector3(-215, 5, 0);
        chatPos[1] = new Vector3(-80, -145, 0);

        chatSprite = new string[2];
        chatSprite[0] = "talk_cloud2";
        chatSprite[1] = "talk_cloud3";

        // -1 means no turn is known yet, so checkAndMoving and onPieceClick refuse input until a
        // server message sets nextId.
        nextId = -1;
        currentId = -1;
    }

    /// <summary>
    /// Rebuilds the table from a snapshot when the player joins or returns. Key 23 is the
    /// sub-status, 21 the id of the player to move, 22 the seconds already used this turn, and
    /// 24/25 the last move's source and destination.
    /// </summary>
    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        // A table left before the end's 10 s passed still holds that game's pieces and buttons.
        clearAllPiece();
        mPieces = null;
        btnDraw.SetActive(false);
        btnLoser.SetActive(false);

        // The base response has already filled ListPlayers. Every turn indicator is stopped here
        // so that only the player named by the snapshot gets one restarted.
        int count_player1 = ListPlayers.Count;
        for (int i = 0; i < count_player1; i++)
        {
            ListPlayers[i].onEndTurn();
        }

        SubStatus = (CoTuongStatus)(int)operation_response[(byte)23];
        if (SubStatus == CoTuongStatus.PLAYING_GAME)
        {
            nextId = (int)operation_response[(byte)21];
            int passedTimeTurn = (int)operation_response[(byte)22];

            BasePlayerController player = getPlayerById(nextId);
            if (player != null)
            {
                // Remaining time is the full turn minus what has already passed. For example, 12
                // seconds passed gives a 30-second turn with 18 seconds left.
                player.onStartTurn(CO_TUONG_TURN_TIME, (CO_TUONG_TURN_TIME - passedTimeTurn), true);
            }

            if (nextId == Mine.Id)
            {
                isMainPlayerTurn = true;
            }
            else
            {
                isMainPlayerTurn = false;
            }
            // Spectators (VIEWING) never get the draw or surrender buttons.
            btnDraw.SetActive(Mine.Status != PlayerStatus.VIEWING);
            btnLoser.SetActive(Mine.Status != PlayerStatus.VIEWING);
        }

        if (SubStatus == CoTuongStatus.START_GAME)
        {
            // xac dinh mau cho client
            nextId = (int)operation_response[(byte)21];
            // The player who moves first at the start is red and sits at the bottom. Both colour
            // fields must be set before initPieces and resetBoard, because resetBoard chooses its
            // layout from userColor.
            if (nextId == Mine.Id)
            {
                m_Color = CtConst.COLOR_RED;
                userColor = CtConst.COLOR_RED;
            }
            else
            {
                m_Color = CtConst.COLOR_BLACK;
                userColor = CtConst.COLOR_BLACK;
            }
            initPieces();
            resetBoard();
            clearCanMove();
        }
        else if (SubStatus == CoTuongStatus.PLAYING_GAME)
        {
            // These locals hide the fields of the same name. The comparison on the next line is
            // made against the fields, which hold the last move this client applied.
            int srcPos = (int)operation_response[(byte)24];
            int dstPos = (int)operation_response[(byte)25];
            // The reported move is replayed only when both its source and destination differ from
            // the cached ones. After onEndGame resets the cache to -1, any real move passes this
            // test.
            if (srcPos != this.srcPos && dstPos != this.dstPos) // vua khoi tao, chua co lan danh nao
            {
                // Snapshot positions are always converted with Position.rotate before use. Live
                // moves in onTurn are converted only when the mover sits at ClientPosition 1.
                srcPos = Position.rotate(srcPos);
                dstPos = Position.rotate(dstPos);
                // No pieces exist yet, so a fresh starting layout is built with colours taken from
                // nextId, and the single reported move is then applied on top of it.
                if (mPieces == null || mPieces.Length == 0)
                {
                    if (nextId == Mine.Id)
                    {
                        m_Color = CtConst.COLOR_RED;
                        userColor = CtConst.COLOR_RED;
                    }
                    else
                    {
                        m_Color = CtConst.COLOR_BLACK;
                        userColor = CtConst.COLOR_BLACK;
                    }
                    initPieces();
                    resetBoard();
                    clearCanMove();
                }
                // The view animation must run before doMoveLogic. After doMoveLogic,
                // getPieceAt2(srcPos) would return null because the source square is already
                // cleared.
                Position.doMoveView(getPieceAt2(srcPos), srcPos, dstPos);
                doMoveLogic(srcPos, dstPos);
            }
        }
        else if (SubStatus == CoTuongStatus.END_GAME)
        {
            int count = ListPlayers.Count;
            for (int i = 0; i < count; i++)
            {
                ListPlayers[i].onEndTurn();
            }
        }
    }
    /// <summary>
    /// Starts a new game. Key 21 is the player who moves first (red), 23 the optional spectator
    /// count, and 24 the elapsed time handed to the total-game timers.
    /// </summary>
    public override void onStartGame(OperationResponse opResponse)
    {
        base.onStartGame(opResponse);

        nextId = (int)opResponse[(byte)21];
        // The cast and the Id access assume the first mover is seated at this table. A missing
        // player would throw here.
        CotuongPlayer player = (CotuongPlayer)getPlayerById(nextId);

        if (player.Id == Mine.Id)
        {
            m_Color = CtConst.COLOR_RED;
            userColor = CtConst.COLOR_RED;
        }
        else
        {
            m_Color = CtConst.COLOR_BLACK;
            userColor = CtConst.COLOR_BLACK;
        }

        // Unlocks the request buttons that onEndGame locked for the previous game.
        LockButton = false;
        // Pieces are rebuilt from scratch each game. resetBoard then places them according to
        // userColor, which is why the colour is set first.
        initPieces();
        resetBoard();
        clearCanMove();

        if (Mine.Status != PlayerStatus.VIEWING)
        {
            btnDraw.SetActive(true);
            btnLoser.SetActive(true);
        }
        else
        {
            btnDraw.SetActive(false);
            btnLoser.SetActive(false);
        }

        int number_player_viewing = 0;
        if (opResponse[(byte)23] != null)
        {
            number_player_viewing = (int)opResponse[(byte)23];
        }
        
        currentId = (int)opResponse[(byte)21];
        int timePass = (int)opResponse[(byte)24];

        // Timer slot 0 belongs to this client's own player and slot 1 to everyone else. A
        // spectator has no own player, so the two seated players are assigned by list order
        // instead.
        if (Mine.Status != PlayerStatus.VIEWING)
        {
            for (int i = 0; i < ListPlayers.Count; ++i)
            {
                var tmp = (CotuongPlayer)ListPlayers[i];
                if (tmp.Id == Mine.Id) tmp.mTotalTimerScript.initObjectTimer(0);
                else tmp.mTotalTimerScript.initObjectTimer(1);
            }
        }
        else
        {
            if (ListPlayers.Count == 2)
            {
                ((CotuongPlayer)ListPlayers[0]).mTotalTimerScript.initObjectTimer(0);
                ((CotuongPlayer)ListPlayers[1]).mTotalTimerScript.initObjectTimer(1);
            }
            
        }
        var current = (CotuongPlayer)getPlayerById(currentId);
        current.mTotalTimerScript.setup(1, timePass);
        // Picks the first player whose id differs from the mover. With two players this is the
        // opponent.
        var other = (CotuongPlayer)ListPlayers.FirstOrDefault(x => x.Id != currentId);
        current.mTotalTimerScript.gameObject.SetActive(true);
        other.mTotalTimerScript.gameObject.SetActive(true);

        current.mTotalTimerScript.setup(1, timePass);
        current.mTotalTimerScript.startTimer();

        // Both total timers start from the same elapsed value, but only the mover's timer runs.
        other.mTotalTimerScript.setup(1, timePass);
        other.mTotalTimerScript.stopTimer();

        // Clears the waiting player's turn countdown before starting the mover's 30-second one.
        doStartTurnTimer(other, 0);
        doStartTurnTimer(current, CO_TUONG_TURN_TIME);
    }
    /// <summary>
    /// Handles every in-game server event. Key 5, when present, holds a sub-status. Draw and undo
    /// requests, and an accepted undo, are fully handled by the branches below and return early.
    /// Any other message is a completed move from player key 1 to square key 3 through key 4, after
    /// which player key 2 is to move.
    /// </summary>
    public override void onTurn(OperationResponse opResponse)
    {
        if (opResponse[(byte)5] != null)
        {
            CoTuongStatus subState = (CoTuongStatus)(int)opResponse[(byte)5];

            if (subState == CoTuongStatus.TURN_CAU_HOA)
            {
                // The answer to a draw request is sent back as TURN_HOA, with key 6 set to true or
                // false.
                GameController.Instance.PopupConfirm.show(false, "Đối thủ xin cầu hòa, bạn có đồng ý ?",
                   delegate ()
                   {
                       Dictionary<byte, object> data = new Dictionary<byte, object>();
                       data[(byte)1] = CoTuongStatus.TURN_HOA;
                       data[(byte)6] = true; // dong y
                       NetworkController.sendMessage(110, data);
                   },
                   delegate ()
                   {
                       Dictionary<byte, object> data = new Dictionary<byte, object>();
                       data[(byte)1] = CoTuongStatus.TURN_HOA;
                       data[(byte)6] = false; // ko dong y
                       NetworkController.sendMessage(110, data);
                   }
                   );
                return;
            }
            else if (subState == CoTuongStatus.TURN_DI_LAI)
            {
                // The answer to an undo request is sent back as TURN_DONG_Y_DANH_LAI, with key 2
                // set to true or false. When the server later sends that same sub-status, the
                // branch below applies the undo.
                GameController.Instance.PopupConfirm.show(false, "Đối thủ xin đi lại, bạn có đồng ý ?",
                   delegate ()
                   {
                       Dictionary<byte, object> data = new Dictionary<byte, object>();
                       data[(byte)1] = CoTuongStatus.TURN_DONG_Y_DANH_LAI;
                       data[(byte)2] = true; // dong y
                       NetworkController.sendMessage(110, data);
                   },
                   delegate ()
                   {
                       Dictionary<byte, object> data = new Dictionary<byte, object>();
                       data[(byte)1] = CoTuongStatus.TURN_DONG_Y_DANH_LAI;
                       data[(byte)2] = false; // ko dong y
                       NetworkController.sendMessage(110, data);
                   }
                   );
                return;
            }
            else if (subState == CoTuongStatus.TURN_DONG_Y_DANH_LAI)
            {
                // The arrays are parallel, one entry per piece being moved back. Each piece is
                // animated from its current square to its earlier square. rotates[i] marks entries
                // that must go through Position.rotate first.
                int[] original_positions = (int[])opResponse[(byte)1];
                int[] backup_current_positons = (int[])opResponse[(byte)2];
                int[] final_backup_old_positions = (int[])opResponse[(byte)3];
                int[] id_pieces = (int[])opResponse[(byte)6];
                int current_pos = (int)opResponse[(byte)7];
                bool[] rotates = (bool[])opResponse[(byte)8];


                for (int i = 0; i < id_pieces.Length; ++i)
                {
                    Piece p = mPieces.FirstOrDefault(x => x.IdPiece == id_pieces[i]);
                    if (p != null)
                    {
                        if(rotates[i] == true)
                        {
                            backup_current_positons[i] = Position.rotate(backup_current_positons[i]);
                            final_backup_old_positions[i] = Position.rotate(final_backup_old_positions[i]);
                        }
                        Position.doMoveView(p, backup_current_positons[i], final_backup_old_positions[i]);
                        // setLocation keeps the Piece's own position in step with the animation.
                        // boardPos itself is restored afterwards by turnBackLogic.
                        p.setLocation(final_backup_old_positions[i]);
                    }
                }
                turnBackLogic(id_pieces.Length);
                // turnBackLogic revives captured pieces only in the model. Pieces that are alive
                // but whose view object is inactive are the ones it brought back, so they are
                // drawn again here.
                foreach (Piece taken in mPieces.Where(x => !x.isDead && !x.View.activeSelf)) taken.render();
                return;
            }
        }

        currentId = (int)opResponse[(byte)1]; // ID nguoi choi toi
        nextId = (int)opResponse[(byte)2]; // ID nguoi choi ke tiep
        srcPos = (int)opResponse[(byte)3];  // vi tri bat dau
        dstPos = (int)opResponse[(byte)4]; // vi tri ket thuc

        // Elapsed game time, used to set up the next mover's total timer.
        int time_game = (int)opResponse[(byte)24];

        var cur = (CotuongPlayer)getPlayerById(currentId);
        var nex = (CotuongPlayer)getPlayerById(nextId);

        if (opResponse[(byte)5] != null)
        {
            CoTuongStatus subState = (CoTuongStatus)(int)opResponse[(byte)5];
            if (subState == CoTuongStatus.STATUS_CHIEU_TUONG)
            {
                effectGame(StatusResult.CHIEU_TUONG);
            }
        }

        // This client's own move was already applied locally by checkAndMoving before it was sent,
        // so only moves by other players are replayed here.
        if (currentId != Mine.Id)
        {
            // A mover seated at ClientPosition 1 reports squares in its own orientation. They are
            // converted with Position.rotate before being looked up in this client's board.
            if (cur.ClientPosition == 1)
            {
                srcPos = Position.rotate(srcPos);
                dstPos = Position.rotate(dstPos);
            }

            Piece srcPiece = getPieceAt2(srcPos);
            // An empty source square means the local board no longer matches the server. The move
            // is abandoned after the toast, and turn timers and isMainPlayerTurn are left as they
            // were.
            if (srcPiece == null)
            {
                GameController.showToast("Đã có lỗi xảy ra");
                return;
            }
            Position.doMoveView(srcPiece, srcPos, dstPos);
            doMoveLogic(srcPos, dstPos);
        }

        // Hands both clocks over. The next player's total timer runs from the server's elapsed
        // value, and the player who just moved gets their clock stopped and turn countdown
        // cleared.
        nex.mTotalTimerScript.setup(1, time_game);
        nex.mTotalTimerScript.startTimer();
        cur.mTotalTimerScript.stopTimer();

        doStartTurnTimer(cur, 0);
        doStartTurnTimer(nex, CO_TUONG_TURN_TIME);

        int number_player_viewing = 0;
        if (opResponse[(byte)23] != null)
        {
            number_player_viewing = (int)opResponse[(byte)23];
        }

        if (nextId == Mine.Id)
        {
            isMainPlayerTurn = true;
        }
        else
        {
            isMainPlayerTurn = false;
        }
    }

    /// <summary>
    /// Allocates a fresh board and 32 new pieces, all parented under ListPieces. Positions are not
    /// set here, so resetBoard or setBoard must follow before any lookup.
    /// </summary>
    void initPieces()
    {
        boardPos = new int[16 * 16];
        mPieces = new Piece[2 * 16];
        mPieces[0] = new General(this, ListPieces, CtConst.COLOR_RED, TypePiece.GENERAL, 0);
        mPieces[1] = new Bishop(this, ListPieces, CtConst.COLOR_RED, TypePiece.BISHOP, 0);
        mPieces[2] = new Bishop(this, ListPieces, CtConst.COLOR_RED, TypePiece.BISHOP, 1);
        mPieces[3] = new Elephant(this, ListPieces, CtConst.COLOR_RED, TypePiece.ELEPHANT, 0);
        mPieces[4] = new Elephant(this, ListPieces, CtConst.COLOR_RED, TypePiece.ELEPHANT, 1);
        mPieces[5] = new Knight(this, ListPieces, CtConst.COLOR_RED, TypePiece.KNIGHT, 0);
        mPieces[6] = new Knight(this, ListPieces, CtConst.COLOR_RED, TypePiece.KNIGHT, 1);
        mPieces[7] = new Rook(this, ListPieces, CtConst.COLOR_RED, TypePiece.ROOK, 0);
        mPieces[8] = new Rook(this, ListPieces, CtConst.COLOR_RED, TypePiece.ROOK, 1);
        mPieces[9] = new Canon(this, ListPieces, CtConst.COLOR_RED, TypePiece.CANON, 0);
        mPieces[10] = new Canon(this, ListPieces, CtConst.COLOR_RED, TypePiece.CANON, 1);
        for (int i = 0; i < 5; i++)
        {
            mPieces[11 + i] = new Pawn(this, ListPieces, CtConst.COLOR_RED, TypePiece.PAWN, i);
        }

        mPieces[16] = new General(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.GENERAL, 0);
        mPieces[17] = new Bishop(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.BISHOP, 0);
        mPieces[18] = new Bishop(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.BISHOP, 1);
        mPieces[19] = new Elephant(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.ELEPHANT, 0);
        mPieces[20] = new Elephant(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.ELEPHANT, 1);
        mPieces[21] = new Knight(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.KNIGHT, 0);
        mPieces[22] = new Knight(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.KNIGHT, 1);
        mPieces[23] = new Rook(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.ROOK, 0);
        mPieces[24] = new Rook(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.ROOK, 1);
        mPieces[25] = new Canon(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.CANON, 0);
        mPieces[26] = new Canon(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.CANON, 1);
        for (int i = 0; i < 5; i++)
        {
            mPieces[27 + i] = new Pawn(this, ListPieces, CtConst.COLOR_BLACK, TypePiece.PAWN, i);
        }

        // IdPiece equals the array index. Lookups by IdPiece in onTurn and the piece id sent in
        // checkAndMoving rely on this.
        for (int i = 0; i < mPieces.Length; i++)
        {
            mPieces[i].IdPiece = i;
        }
    }

    /// <summary>
    /// Clears move history and places the starting layout with this client's colour at the bottom.
    /// The bottom back rank is row 12, with cannons on row 10 and pawns on row 9. The top back rank
    /// is row 3, with cannons on row 5 and pawns on row 6. Columns run from 3 to 11. Both colour
    /// branches use the same squares and differ only in which half of mPieces goes where.
    /// </summary>
    public void resetBoard()
    {
        sourcePosBackup = -1;
        sourceValueBackup = -1;
        destPosBackup = -1;
        destValueBackup = -1;

        sourcePosCurrent = -1;
        sourceValueCurrent = -1;
        destPosCurrent = -1;
        destValueCurrent = -1;
        #region init setup
        // Row 12, column 3, the bottom-left corner of the play area. _336 is row 10, column 3, the
        // row of the bottom cannons.
        int _352 = 195; // 12 << 4 | 3
        int _336 = 163; // 10 << 4 | 3

        int boardLength = boardPos.Length;
        for (int i = 0; i < boardLength; i++)
        {
            // Every square, including those outside the 9x10 play area, starts empty (-1).
            boardPos[i] = -1;
        }

        if (userColor == CtConst.COLOR_RED)
        {
            boardPos[_352 + 4] = 0;
            mPieces[0].setLocation(_352 + 4);
            boardPos[_352 + 3] = 1;
            mPieces[1].setLocation(_352 + 3);
            boardPos[_352 + 5] = 2;
            mPieces[2].setLocation(_352 + 5);
            boardPos[_352 + 2] = 3;
            mPieces[3].setLocation(_352 + 2);
            boardPos[_352 + 6] = 4;
            mPieces[4].setLocation(_352 + 6);
            boardPos[_352 + 1] = 5;
            mPieces[5].setLocation(_352 + 1);
            boardPos[_352 + 7] = 6;
            mPieces[6].setLocation(_352 + 7);
            boardPos[_352] = 7;
            mPieces[7].setLocation(_352);
            boardPos[_352 + 8] = 8;
            mPieces[8].setLocation(_352 + 8);
            boardPos[_336 + 1] = 9;
            mPieces[9].setLocation(_336 + 1);
            boardPos[_336 + 7] = 10;
            mPieces[10].setLocation(_336 + 7);
            for (int i = 0; i < 5; i++)
            {
                // Pawns stand on every second column of row 9. For i = 2 this gives 3 + 144 + 4 =
                // 151, which is column 7.
                boardPos[3 + (9 << 4) + i * 2] = i + 11;
                mPieces[i + 11].setLocation(3 + (9 << 4) + i * 2);
            }
            boardPos[7 + (3 << 4)] = 16;
            mPieces[16].setLocation(7 + (3 << 4));
            boardPos[6 + (3 << 4)] = 17;
            mPieces[17].setLocation(6 + (3 << 4));
            boardPos[8 + (3 << 4)] = 18;
            mPieces[18].setLocation(8 + (3 << 4));
            boardPos[5 + (3 << 4)] = 19;
            mPieces[19].setLocation(5 + (3 << 4));
            boardPos[9 + (3 << 4)] = 20;
            mPieces[20].setLocation(9 + (3 << 4));
            boardPos[4 + (3 << 4)] = 21;
            mPieces[21].setLocation(4 + (3 << 4));
            boardPos[10 + (3 << 4)] = 22;
            mPieces[22].setLocation(10 + (3 << 4));
            boardPos[3 + (3 << 4)] = 23;
            mPieces[23].setLocation(3 + (3 << 4));
            boardPos[11 + (3 << 4)] = 24;
            mPieces[24].setLocation(11 + (3 << 4));
            boardPos[4 + (5 << 4)] = 25;
            mPieces[25].setLocation(4 + (5 << 4));
            boardPos[10 + (5 << 4)] = 26;
            mPieces[26].setLocation(10 + (5 << 4));
            for (int i = 0; i < 5; i++)
            {
                boardPos[3 + (6 << 4) + i * 2] = i + 16 + 11;
                mPieces[i + 16 + 11].setLocation(3 + (6 << 4) + i * 2);
            }
            for (int i = 0; i < 16; i++)
            {
                mPieces[i].setSide(CtConst.FIELD_BOTTOM);
                mPieces[i + 16].setSide(CtConst.FIELD_TOP);
            }
        }
        else
        {
            // danh den
            boardPos[_352 + 4] = 16;
            // The same squares as the red branch, but black pieces (16..31) take the bottom and
            // red pieces take the top.
            mPieces[16].setLocation(_352 + 4);
            boardPos[_352 + 3] = 17;
            mPieces[17].setLocation(_352 + 3);
            boardPos[_352 + 5] = 18;
            mPieces[18].setLocation(_352 + 5);
            boardPos[_352 + 2] = 19;
            mPieces[19].setLocation(_352 + 2);
            boardPos[_352 + 6] = 20;
            mPieces[20].setLocation(_352 + 6);
            boardPos[_352 + 1] = 21;
            mPieces[21].setLocation(_352 + 1);
            boardPos[_352 + 7] = 22;
            mPieces[22].setLocation(_352 + 7);
            boardPos[_352] = 23;
            mPieces[23].setLocation(_352);
            boardPos[_352 + 8] = 24;
            mPieces[24].setLocation(_352 + 8);
            boardPos[_336 + 1] = 25;
            mPieces[25].setLocation(_336 + 1);
            boardPos[_336 + 7] = 26;
            mPieces[26].setLocation(_336 + 7);
            for (int i = 0; i < 5; i++)
            {
                boardPos[3 + (9 << 4) + i * 2] = i + 16 + 11;
                mPieces[i + 16 + 11].setLocation(3 + (9 << 4) + i * 2);
            }
            boardPos[7 + (3 << 4)] = 0;
            mPieces[0].setLocation(7 + (3 << 4));
            boardPos[6 + (3 << 4)] = 1;
            mPieces[1].setLocation(6 + (3 << 4));
            boardPos[8 + (3 << 4)] = 2;
            mPieces[2].setLocation(8 + (3 << 4));
            boardPos[5 + (3 << 4)] = 3;
            mPieces[3].setLocation(5 + (3 << 4));
            boardPos[9 + (3 << 4)] = 4;
            mPieces[4].setLocation(9 + (3 << 4));
            boardPos[4 + (3 << 4)] = 5;
            mPieces[5].setLocation(4 + (3 << 4));
            boardPos[10 + (3 << 4)] = 6;
            mPieces[6].setLocation(10 + (3 << 4));
            boardPos[3 + (3 << 4)] = 7;
            mPieces[7].setLocation(3 + (3 << 4));
            boardPos[11 + (3 << 4)] = 8;
            mPieces[8].setLocation(11 + (3 << 4));
            boardPos[4 + (5 << 4)] = 9;
            mPieces[9].setLocation(4 + (5 << 4));
            boardPos[10 + (5 << 4)] = 10;
            mPieces[10].setLocation(10 + (5 << 4));
            for (int i = 0; i < 5; i++)
            {
                boardPos[3 + (6 << 4) + i * 2] = i + 11;
                mPieces[i + 11].setLocation(3 + (6 << 4) + i * 2);
            }

            for (int i = 0; i < 16; i++)
            {
                mPieces[i].setSide(CtConst.FIELD_TOP);
                mPieces[i + 16].setSide(CtConst.FIELD_BOTTOM);
            }
        }
        // Revives every piece and redraws it. This undoes the dead flags and removed views left
        // over from the previous game.
        for (int i = 0, n = mPieces.Length; i < n; i++)
        {
            mPieces[i].isDead = false;
            mPieces[i].render();
        }
        #endregion
    }

    /// <summary>
    /// Rebuilds the model from a flat array. Entries 0..7 are four (square, piece index) pairs:
    /// last move source, last move destination, the move before it source, and the move before it
    /// destination. From entry 8 onward, entry 8 + i holds the occupant of square i, or -1.
    /// isRotate passes every square through Position.rotate.
    /// </summary>
    public void setBoard(int[] boardData, bool isRotate)
    {
        for (int i = 0, n = mPieces.Length; i < n; i++)

        {
            // Every piece starts dead, and only pieces found in boardData are revived. Pieces
            // absent from the data stay captured. This method does not render anything.
            mPieces[i].isDead = true;
        }
        for (int i = 0; i < boardPos.Length; i++)
        {
            boardPos[i] = -1;
        }
        int[] pos = { -1, -1, -1, -1 };
        for (int i = 0; i < 4; i++)
        {
            // Only even entries are squares. The odd entries, 1, 3, 5 and 7, are the piece indices
            // and are copied unrotated below.
            pos[i] = boardData[2 * i];
            if (isRotate)
            {
                pos[i] = Position.rotate(pos[i]);
            }
        }

        sourcePosCurrent = pos[0];
        sourceValueCurrent = boardData[1];
        destPosCurrent = pos[1];
        destValueCurrent = boardData[3];

        sourcePosBackup = pos[2];
        sourceValueBackup = boardData[5];
        destPosBackup = pos[3];
        destValueBackup = boardData[7];

        int boardLength = boardData.Length;
        // Cell i is read from boardData[i + 8], so the loop stops eight entries before the end.
        for (int i = 0; i < boardLength - 8; i++)
        {
            if (boardData[i + 8] != -1)
            {
                if (isRotate)
                {
                    int rotate = Position.rotate(i);
                    boardPos[rotate] = boardData[i + 8];
                    mPieces[boardPos[rotate]].setLocation(rotate);
                    mPieces[boardPos[rotate]].isDead = false;
                }
                else
                {
                    boardPos[i] = boardData[i + 8];
                    mPieces[boardPos[i]].setLocation(i);
                    mPieces[boardPos[i]].isDead = false;
                }
            }
        }
    }

    /// <summary>
    /// Converts board coordinates to a square with Position.toSquare, then looks the square up.
    /// </summary>
    public Piece getPieceAt(int x, int y)
    {
        return getPieceAt2(Position.toSquare(x, y));
    }

    /// <summary>
    /// Returns null for squares outside the 256-cell array and for empty cells, so callers only
    /// need a null check.
    /// </summary>
    public Piece getPieceAt2(int pos)
    {
        if (pos < 0 || pos >= boardPos.Length)
        {
            return null;
        }

        int id = boardPos[pos];
        if (id >= 0 && id < 32)
        {
            return mPieces[id];
        }
        return null;
    }

    /// <summary>
    /// Only pieces of this client's colour can be selected. Empty squares and opponent pieces
    /// return false.
    /// </summary>
    public bool canSelect(int x, int y)
    {
        Piece p = getPieceAt(x, y);
        if (p == null)
        {
            return false;
        }
        return p.mColor == this.userColor;
    }

    /// <summary>
    /// Returns true when the general of _color can be reached by some living piece of the other
    /// colour. The general is found by checking whether slot PIECE_GENERAL in the red half has that
    /// colour, and otherwise using the same slot in the black half. Callers use this both to reject
    /// moves that leave their own general exposed and to detect check on the opponent.
    /// </summary>
    public bool isCheckMate(int _color)
    {
        Piece g = null;
        if (mPieces[CtConst.PIECE_GENERAL].mColor == _color)
        {
            g = mPieces[CtConst.PIECE_GENERAL];
        }
        else
        {
            g = mPieces[16 + CtConst.PIECE_GENERAL];
        }

        for (int i = 0; i < mPieces.Length; i++)
        {
            if (!mPieces[i].isDead && mPieces[i].mColor != _color)
            {
                // Both conditions are required: the general's square must be among the candidate
                // moves, and canMoveTo must accept it for the current board.
                int[] moves = mPieces[i].getAvailableMove(this);
                for (int j = 0; j < moves.Length; j++)
                {
                    if (moves[j] == g.getLocation() && mPieces[i].canMoveTo(this, moves[j]))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when no living piece of the given colour has a single legal move. Each
    /// candidate is confirmed through isValidMove, so moves that would leave that side's general
    /// exposed do not count.
    /// </summary>
    public bool isEnd(int color)
    {
        for (int i = 0; i < mPieces.Length; i++)
        {
            if (!mPieces[i].isDead && mPieces[i].mColor == color)
            {
                int[] moves = mPieces[i].getAvailableMove(this);
                for (int j = 0; j < moves.Length; j++)
                {
                    // Entries of -1 in the move list are placeholders and are skipped.
                    if (moves[j] != -1 && isValidMove(mPieces[i].getLocation(), moves[j]))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Decides legality without leaving any trace. The board and the moving piece are temporarily
    /// changed twice and put back each time. The first change checks that the two generals do not
    /// end up facing each other. The second, after canMoveTo accepts the move, applies the capture
    /// and asks isCheckMate whether the mover's own general would be attacked.
    /// </summary>
    public bool isValidMove(int source, int dst)
    {
        Piece src = getPieceAt2(source);
        if (src == null)
        {
            UnityEngine.Debug.Log("khong ton tai quan co o nguon");
            return false;
        }
        if (src.mColor != userColor && src.mColor == userColor)
        {
            UnityEngine.Debug.Log("quan co o nguon khac mau, quan co o dich cung mau");
            return false;
        }
        Piece dp = getPieceAt2(dst);
        // A move onto a piece of the same colour is never allowed.
        if (dp != null && src.mColor == dp.mColor)
        {
            UnityEngine.Debug.Log("quan co o dich va nguon giong mau");
            return false;
        }
        // temp is the moving piece and temp2 is whatever stood on dst. Both are needed to restore
        // the two cells exactly, including an empty dst (-1).
        int temp = boardPos[source];
        int temp2 = boardPos[dst];
        src.setLocation(dst);
        boardPos[source] = -1;
        boardPos[dst] = temp;
        if (hoMatTuong())
        {
            UnityEngine.Debug.Log("hai tuong dap mat nhau");
            boardPos[source] = temp;
            boardPos[dst] = temp2;
            src.setLocation(source);
            return false;
        }

        // The board is restored before canMoveTo, so the piece's own movement rules are judged on
        // the real position.
        boardPos[source] = temp;
        boardPos[dst] = temp2;
        src.setLocation(source);
        if (src.canMoveTo(this, dst))
        {
            src.setLocation(dst);
            // boardPos still shows the captured piece on dst at this point. Marking it dead makes
            // isCheckMate skip its attacks for the simulated position.
            if (getPieceAt2(dst) != null)
            {
                getPieceAt2(dst).isDead = true;
            }
            int temp3 = boardPos[dst];
            boardPos[dst] = boardPos[source];
            boardPos[source] = -1;
            bool checked_ = isCheckMate(src.mColor);
            boardPos[source] = boardPos[dst];
            boardPos[dst] = temp3;
            src.setLocation(source);
            // After the restore, dst again returns the captured piece, which is revived. If dst
            // was empty, both lookups return null and nothing changes.
            if (getPieceAt2(dst) != null)
            {
                getPieceAt2(dst).isDead = false;
            }

            return !checked_;
        }
        return false;
    }

    /// <summary>
    /// Applies a move to the model, shifting the previous move into the *Backup fields first, so
    /// only the last two moves are remembered. Occupants are recorded before boardPos changes. For
    /// example, a rook (7) taking piece 23 from square 195 to square 147 records source 195 with 7
    /// and destination 147 with 23. Callers must run Position.doMoveView beforehand, while the
    /// source square still holds the piece.
    /// </summary>
    void doMoveLogic(int sourcePos, int destPos)
    {
        // backup
        sourcePosBackup = sourcePosCurrent;
        sourceValueBackup = sourceValueCurrent;
        destPosBackup = destPosCurrent;
        destValueBackup = destValueCurrent;

        // current
        sourcePosCurrent = sourcePos;
        destPosCurrent = destPos;
        sourceValueCurrent = boardPos[sourcePos];
        destValueCurrent = boardPos[destPos];

        // A captured piece is marked dead and its view removed. Its Piece object stays in mPieces
        // so that an undo can revive it.
        if (getPieceAt2(destPos) != null)
        {
            getPieceAt2(destPos).isDead = true;
            getPieceAt2(destPos).renderRemove();
        }
        getPieceAt2(sourcePos).setLocation(destPos);
        boardPos[destPos] = boardPos[sourcePos];
        boardPos[sourcePos] = -1;
    }

    /// <summary>
    /// Returns true when both generals share a column with no piece between them. Adding 16 moves
    /// one row, so the scan starts one row past the lower square and stops before the higher one.
    /// For example, generals at 55 (row 3) and 199 (row 12) check squares 71, 87 and so on up to
    /// 183.
    /// </summary>
    public bool hoMatTuong()
    {
        Piece tuongDen = mPieces[16 + CtConst.PIECE_GENERAL];
        Piece tuongDo = mPieces[CtConst.PIECE_GENERAL];
        int pos1 = tuongDen.getLocation();
        int pos2 = tuongDo.getLocation();
        if (Position.POS_X(pos1) == Position.POS_X(pos2))
        {
            int min = Math.Min(pos1, pos2) + 16;
            int max = Math.Max(pos1, pos2);
            for (int i = min; i < max; i += 16)
            {
                if (boardPos[i] != -1)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public void clearSelectedFlag()
    {
        for (int i = 0, n = mPieces.Length; i < n; i++)
        {
            mPieces[i].setSelected(false);
        }
    }

    public Piece getSelectedPiece()
    {
        for (int i = 0, n = mPieces.Length; i < n; i++)
        {
            Piece piece = mPieces[i];
            if (piece.isSelected())
            {
                return piece;
            }
        }
        return null;
    }

    /// <summary>
    /// Called when the selected piece is sent to square dst, either by clicking an empty square or
    /// by clicking an opponent's piece. The move is validated, shown and applied locally. The
    /// result is then classified against the opponent in a fixed order: no legal reply
    /// (TURN_HET_CO), otherwise check (TURN_CHIEU_TUONG), otherwise a plain move. Because the move
    /// has already been applied, both tests see the new position. The squares sent are in this
    /// client's coordinates.
    /// </summary>
    public void checkAndMoving(int dst)
    {
        if (this.getSelectedPiece() == null)
        {
            return;
        }
        // Outside this client's turn, the click only clears the selection.
        if (nextId != Mine.Id)
        {
            clearSelectedFlag();
            return;
        }

        Piece me = getSelectedPiece();
        int src = me.mSquarePos;
        if (!isValidMove(src, dst))
        {
            // An illegal move keeps the piece selected and the move markers visible, so another
            // square can be tried.
            GameController.showToast(Config.GetText("TXT_NUOC_CO_KHONG_HOP_LE"));
            return;
        }
        Position.doMoveView(me, src, dst);
        doMoveLogic(me.mSquarePos, dst);

        this.clearSelectedFlag();
        this.sprSelected.SetActive(false);
        clearCanMove();

        Dictionary<byte, object> data = new Dictionary<byte, object>();

        if (isEnd(1 - this.m_Color))
        {
            data[(byte)1] = CoTuongStatus.TURN_HET_CO;
        }
        else if (isCheckMate(1 - this.m_Color))
        {
            data[(byte)1] = CoTuongStatus.TURN_CHIEU_TUONG;
        }
        else
        {
            data[(byte)1] = CoTuongStatus.TURN_DANH_CO;
        }
        data[(byte)2] = src;
        data[(byte)3] = dst;
        data[(byte)4] = me.IdPiece;
        NetworkController.sendMessage(110, data);
    }

    /// <summary>
    /// Marker objects created by showCanMove. They are destroyed by clearCanMove and are null until
    /// the first selection.
    /// </summary>
    public List<GameObject> mCanMove;

    /// <summary>
    /// Places a marker on every square the selected piece may legally move to. It runs isValidMove
    /// for each of the 10 x 11 coordinates that Position.toSquare is given, so 110 trial moves per
    /// selection. Old markers are cleared first, so repeated selections do not stack.
    /// </summary>
    public void showCanMove()
    {
        clearCanMove();
        if (this.getSelectedPiece() == null)
        {
            return;
        }
        Piece me = getSelectedPiece();
        int src = me.mSquarePos;
        mCanMove = new List<GameObject>();

        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 11; y++)
            {
                if (isValidMove(src, Position.toSquare(x, y)))
                {
                    GameObject tmp = Utils.createGO(ResourceControllers.prefabCotuongCanMove, ListPieces);
                    mCanMove.Add(tmp);
                    tmp.transform.localPosition = Piece.toRealPos(x, y);
                    NGUITools.SetActive(tmp, true);
                }
            }
        }
    }

    public void clearCanMove()
    {
        if (mCanMove == null)
        {
            return;
        }
        foreach (GameObject go in mCanMove)
        {
            NGUITools.Destroy(go);
        }
        mCanMove.Clear();
    }


    public void clickXinHoa()//draw
    {
    }

    public void clickDiLai()
    {
    }



    /// <summary>
    /// Two levels of move history, written by doMoveLogic and setBoard and read by turnBackLogic.
    /// Each pair is a square and the piece index that stood there before the move, or -1 when it
    /// was empty.
    /// </summary>
    int sourcePosBackup = -1, sourceValueBackup = -1;
    int destPosBackup = -1, destValueBackup = -1;
    int sourcePosCurrent = -1, sourceValueCurrent = -1;
    int destPosCurrent = -1, destValueCurrent = -1;

    /// <summary>
    /// Restores boardPos and revives pieces using the recorded occupants. The latest move is undone
    /// first. When turnBackCount is not 1, the move before it is undone as well, which leaves the
    /// position from two moves back. Views are not updated here; onTurn animates and renders them.
    /// The history fields are not shifted afterwards.
    /// </summary>
    void turnBackLogic(int turnBackCount)
    {
        if (turnBackCount == 1)
        {
            // Destination is written before source, so the restored occupant of each square is
            // exactly what was recorded, including -1 for a square that was empty.
            boardPos[destPosCurrent] = destValueCurrent;
            boardPos[sourcePosCurrent] = sourceValueCurrent;
            if (destValueCurrent != -1)
            {
                mPieces[destValueCurrent].isDead = false;
                mPieces[destValueCurrent].setLocation(destPosCurrent);
            }
            if (sourceValueCurrent != -1)
            {
                mPieces[sourceValueCurrent].isDead = false;
                mPieces[sourceValueCurrent].setLocation(sourcePosCurrent);
            }
        }
        else
        {
            boardPos[destPosCurrent] = destValueCurrent;
            boardPos[sourcePosCurrent] = sourceValueCurrent;
            if (destValueCurrent != -1)
            {
                mPieces[destValueCurrent].isDead = false;
                mPieces[destValueCurrent].setLocation(destPosCurrent);
            }
            if (sourceValueCurrent != -1)
            {
                mPieces[sourceValueCurrent].isDead = false;
                mPieces[sourceValueCurrent].setLocation(sourcePosCurrent);
            }

            boardPos[destPosBackup] = destValueBackup;
            boardPos[sourcePosBackup] = sourceValueBackup;

            if (destValueBackup != -1)
            {
                mPieces[destValueBackup].isDead = false;
                mPieces[destValueBackup].setLocation(destPosBackup);
            }
            if (sourceValueBackup != -1)
            {
                mPieces[sourceValueBackup].isDead = false;
                mPieces[sourceValueBackup].setLocation(sourcePosBackup);
            }
        }
    }


    /// <summary>
    /// Input entry point for a tapped piece. It does nothing unless the board is playing and it is
    /// this client's turn. When is_main_player is true, the piece becomes the selection and its
    /// legal targets are shown. Otherwise the tap is treated as a move of the current selection
    /// onto that piece's square.
    /// </summary>
    public void onPieceClick(Piece piece, bool is_main_player)
    {
        if (Status != BoardStatus.PLAYING || nextId != Mine.Id) return;
        if (is_main_player)
        {
            this.clearSelectedFlag();
            piece.setSelected(true);
            sprSelected.SetActive(true);
            sprSelected.transform.localPosition = piece.getUIPos();
            showCanMove();
        }
        else
        {
            checkAndMoving(piece.mSquarePos);
        }
    }

    /// <summary>
    /// Coroutine run when a game ends. Each of the four arrays has one entry per id in
    /// ListPlayerIds, in the same order. In rank_in_boards, 0 marks the winner, -1 a draw, and any
    /// other value a loss. Results and balances are shown at once, and pieces are cleared after a
    /// 10-second pause.
    /// </summary>
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        int[] rank_in_boards = (int[])operation_response[(byte)1];
        long[] balances = (long[])operation_response[(byte)2];
        long[] result_balances = (long[])operation_response[(byte)3];
        long[] chips = (long[])operation_response[(byte)4];
        
        // Resetting the cached last move means the next board snapshot's move passes the
        // comparison in onBoardInfosResponse.
        srcPos = -1;
        dstPos = -1;

        // Blocks further draw, undo and surrender requests until onStartGame unlocks them.
        LockButton = true;

        foreach (var item in ListPlayers)
        {
            ((CotuongPlayer)item).mTotalTimerScript.stopTimer();
        }
        for (int i = 0; i < rank_in_boards.Length; i++)
        {
            CotuongPlayer player = (CotuongPlayer)getPlayerById(ListPlayerIds[i]);
            player.setRankInBoard(rank_in_boards[i]);
            if (ListPlayerIds[i] == Mine.Id)
            {
                if (rank_in_boards[i] == 0)
                {
                    effectGame(StatusResult.THANG);
                }
                else if (rank_in_boards[i] == -1)
                {
                    effectGame(StatusResult.HOA);
                }
                else
                {
                    effectGame(StatusResult.THUA);
                }
            }
            // Every player except the table owner gets a money animation. It moves toward that
            // player's own position for the winner and toward the owner's position for everyone
            // else.
            if (ListPlayerIds[i] != Owner.Id)
            {
                if (rank_in_boards[i] == 0)
                {
                    player.MoneyEffect.onMove(player.gameObject.transform.position);
                }
                else
                {
                    player.MoneyEffect.onMove(Owner.gameObject.transform.position);
                }
            }
            player.setResult(rank_in_boards[i], result_balances[i]);
        }
        setPlayerBalances(balances, chips);

        // Spectator status is read before the wait, so the choice to call onWait reflects the
        // state when the game ended.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        yield return new WaitForSeconds(10);

        if (!viewing)
        {
            onWait();
        }

        clearAllPiece();
    }

    /// <summary>
    /// Shows the result banner and schedules it to hide after 2.5 seconds. onTurn also uses it for
    /// the check banner. Each call starts its own hide coroutine, so an earlier one can hide a
    /// newer banner early.
    /// </summary>
    public void effectGame(StatusResult status)
    {
        imgEffectEndGame.SetActive(true);
        bgEndGame.gameObject.SetActive(true);
        lblEndGame.gameObject.SetActive(true);
        StartCoroutine(closeEffectGame());
        switch (status)
        {
            case StatusResult.CHIEU_TUONG:
                bgEndGame.GetComponent<UISprite>().spriteName = "bg_thang";
                lblEndGame.GetComponent<UISprite>().spriteName = "text_chieutuong";
                break;
            case StatusResult.THANG:
                bgEndGame.GetComponent<UISprite>().spriteName = "bg_thang";
                lblEndGame.GetComponent<UISprite>().spriteName = "thang";
                break;
            case StatusResult.HOA:
                bgEndGame.GetComponent<UISprite>().spriteName = "bg_hoa_thua";
                lblEndGame.GetComponent<UISprite>().spriteName = "hoa";
                break;
            case StatusResult.THUA:
                bgEndGame.GetComponent<UISprite>().spriteName = "bg_hoa_thua";
                lblEndGame.GetComponent<UISprite>().spriteName = "thua";
                break;
        }
    }

    public IEnumerator closeEffectGame()
    {
        yield return new WaitForSeconds(2.5f);
        imgEffectEndGame.SetActive(false);
        bgEndGame.gameObject.SetActive(false);
        lblEndGame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every child of ListPieces. This removes both the piece views and any move markers.
    /// </summary>
    public void clearAllPiece()
    {
        Utils.cleanAllChilds(ListPieces);
    }

    /// <summary>
    /// Asks for confirmation and then sends a TURN_XIN_THUA request. Nothing is sent if the player
    /// cancels or while LockButton is set.
    /// </summary>
    public void onLoser()
    {
        if (!LockButton)
        {
            GameController.Instance.PopupConfirm.show(false, "Bạn muốn xin thua ?",
               delegate ()
               {
                   Dictionary<byte, object> data = new Dictionary<byte, object>();
                   data[(byte)1] = CoTuongStatus.TURN_XIN_THUA;
                   NetworkController.sendMessage(110, data);
               }, null);
        }
    }

    /// <summary>
    /// Sends a TURN_CAU_HOA request after confirmation. The opponent receives it through onTurn and
    /// answers with TURN_HOA.
    /// </summary>
    public void onDraw()
    {
        if (!LockButton)
        {
            GameController.Instance.PopupConfirm.show(false, "Bạn muốn cầu hòa ?",
               delegate ()
               {
                   Dictionary<byte, object> data = new Dictionary<byte, object>();
                   data[(byte)1] = CoTuongStatus.TURN_CAU_HOA;
                   NetworkController.sendMessage(110, data);
               }, null);
        }
    }
    /// <summary>
    /// Sends a TURN_DI_LAI request after confirmation. If the opponent agrees, the server replies
    /// with TURN_DONG_Y_DANH_LAI, which onTurn uses to roll back the board.
    /// </summary>
    public void onReplay()
    {
        if (!LockButton)
        {
            GameController.Instance.PopupConfirm.show(false, "Bạn muốn đánh lại ?",
               delegate ()
               {
                   Dictionary<byte, object> data = new Dictionary<byte, object>();
                   data[(byte)1] = CoTuongStatus.TURN_DI_LAI;
                   NetworkController.sendMessage(110, data);
               }, null);
        }
    }
}
