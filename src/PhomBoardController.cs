/*
 * Drives the client side of a Phom card table: it turns server responses into card layouts,
 * animations and button states, and turns button clicks into turn messages. onBoardInfosResponse
 * rebuilds a table that is already in play, onStartGame resets it, and onTurn dispatches each
 * server sub-status to handlers for dealing, gambling, killing, drawing, showing melds and sending
 * cards. All handlers share TurnPlayer, PrevTurnPlayer, SubStatus and ReshowMeld, so TurnPlayer
 * must be set by a DEAL_CARDS, NEW_TURN or board-info response before the other sub-statuses
 * arrive. Each player's card items are a fixed pool made once in init and reused by slot index.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using ExitGames.Client.Photon;

/// <summary>
/// Board controller for Phom; the base class supplies players, ids and the shared card area, and
/// this class adds the Phom turn flow.
/// </summary>
public class PhomBoardController : BaseBoardController {
    /// <summary>
    /// Action buttons shown or hidden per sub-status; each handler hides the ones that no longer
    /// apply before it shows new ones.
    /// </summary>
    public GameObject btnSortCards,
    btnGambleCards, btnKillCard, btnNewCard, btnShowMelds, btnSendCards, btnCancelSendCards;
    /// <summary>
    /// Board anchors used instead of a player's CardsArea2 and CardsArea3 when that player sits at
    /// client position 0 (index 0 in ListPlayers).
    /// </summary>
    public GameObject MainPlayerCardArea2,
        MainPlayerCardArea3;

    /// <summary>
    /// Phase of the board as last set by the server or by the local player's show-meld and
    /// send-card flows; onPlayerClickCard passes it to the player so a click can act by phase.
    /// </summary>
    [HideInInspector]
    public PhomStatus SubStatus { get; set; } // NONE, SET_GAMBLE_CARD, GAMBLE_CARD, KILL_CARD, GET_NEW_CARD, SET_SHOW_MELD, SHOW_MELD
    /// <summary>
    /// Player whose turn the server last announced; most handlers read it without a null check.
    /// </summary>
    PhomPlayerController TurnPlayer { get; set; }
    /// <summary>
    /// Nearest PLAYING seat before TurnPlayer; its last gamble card is the one TurnPlayer may kill.
    /// </summary>
    PhomPlayerController PrevTurnPlayer { get; set; }

    /// <summary>
    /// Walks the seats backwards from turn_player and returns the first one whose Status is
    /// PLAYING. It returns turn_player when that is null, not in ListPlayers, or the only PLAYING
    /// seat.
    /// </summary>
    PhomPlayerController getPrevTurnPlayer(PhomPlayerController turn_player) {
        if (turn_player == null)
            return turn_player;

        int player_index = ListPlayers.IndexOf(turn_player);
        if (player_index == -1)
            return turn_player;
        int start_player_index = player_index;

        while (true) {
            // Adding MaxPlayerInBoard - 1 instead of subtracting 1 keeps the operand non-negative,
            // because C# % keeps the sign of a negative left side. With 4 seats, index 0 goes to
            // (0 + 3) % 4 = 3.
            player_index = (player_index + Game.MaxPlayerInBoard - 1) % Game.MaxPlayerInBoard;
            if (ListPlayers[player_index].Status == PlayerStatus.PLAYING)
                return (PhomPlayerController)ListPlayers[player_index];

            // Stops after a full lap so the loop cannot spin forever when no other seat is
            // PLAYING.
            if (player_index == start_player_index)
                return turn_player;
        }
    }

    /// <summary>
    /// Mirror of getPrevTurnPlayer going forwards; unlike it, a null turn_player yields null.
    /// </summary>
    PhomPlayerController getNextTurnPlayer(PhomPlayerController turn_player) {
        if (turn_player == null)
            return null;

        int player_index = ListPlayers.IndexOf(turn_player);
        if (player_index == -1)
            return turn_player;
        int start_player_index = player_index;

        while (true) {
            // With 4 seats, index 3 goes to (3 + 1) % 4 = 0.
            player_index = (player_index + 1) % Game.MaxPlayerInBoard;
            if (ListPlayers[player_index].Status == PlayerStatus.PLAYING)
                return (PhomPlayerController)ListPlayers[player_index];

            if (player_index == start_player_index)
                return turn_player;
        }
    }

    /// <summary>
    /// True when the server marks the round as one where melds are shown again; it makes the kill
    /// and meld checks ignore the turn player's killed cards and changes how other players' card
    /// slots are counted.
    /// </summary>
    bool ReshowMeld { get; set; }

    /// <summary>
    /// Every card item made in init, kept as one flat list across all players.
    /// </summary>
    List<CardItemController> createdCards = new List<CardItemController>();

    /// <summary>
    /// Sets the game id before init runs, since init sizes each pool from
    /// GameConfigs.NumCardsPerPlayer[GameId].
    /// </summary>
    void Awake() {
        GameId = GameCode.PHOM;
    }

    /// <summary>
    /// Builds each player's pool of card items once. The Inited flag stops a second call from
    /// adding duplicate items, so later rounds reuse the same objects and only reset them.
    /// </summary>
    protected override void init() {
        base.init();

        for (int i = 0; i < Game.MaxPlayerInBoard; i++) {
            var player = (PhomPlayerController)ListPlayers[i];
            if (!Inited) {
                // Items start inactive under ListCardsArea; the slot in ListCardItems is the index
                // every handler uses, e.g. hand cards from 0 and killed or drawn cards from 18
                // upward.
                for (int j = 0; j < GameConfigs.NumCardsPerPlayer[GameId]; j++) {
                    var card_go = Utils.createGO(ResourceControllers.prefabCardItem, ListCardsArea,
                        Vector3.zero, Vector3.zero);
                    card_go.SetActive(false);
                    var card_item = card_go.GetComponent<CardItemController>();
                    player.ListCardItems.Add(card_item);

                    player.CardPoint.SetActive(false);
                    createdCards.Add(card_item);
                }
            }
        }

        Inited = true;
    }

    /// <summary>
    /// Rebuilds a hand already in play from one snapshot, for a client that joins or returns
    /// mid-game. Parameter keys: 21 board sub-status, 22 turn player id, 23 turn player sub-status,
    /// 24 own card values, 25 killed, 26 gamble and 27 meld card values per player index, 28 melded
    /// flags, 29 ReshowMeld, 30 pending meld or send data, 31 turn timeout.
    /// </summary>
    public override void onBoardInfosResponse(OperationResponse operation_response) {
        base.onBoardInfosResponse(operation_response);

        SubStatus = (PhomStatus)(int)operation_response[21];

        // Hides every action button and the card area first; only the DEAL_CARDS and GAMBLE_CARD
        // states below turn any of them back on.
        btnGambleCards.gameObject.SetActive(false);
        btnSortCards.SetActive(false);
        btnKillCard.SetActive(false);
        btnNewCard.SetActive(false);
        btnSendCards.SetActive(false);
        btnCancelSendCards.SetActive(false);
        btnShowMelds.SetActive(false);

        ListCardsArea.SetActive(false);

        if (SubStatus == PhomStatus.DEAL_CARDS || SubStatus == PhomStatus.GAMBLE_CARD) {
            ListCardsArea.SetActive(true);

            int turn_player_id = (int)operation_response[22];
            ReshowMeld = (bool)operation_response[29];
            TurnPlayer = (PhomPlayerController)getPlayerById(turn_player_id);
            PrevTurnPlayer = getPrevTurnPlayer(TurnPlayer);

            // The turn player's own sub-status decides which buttons PhomBoardInfos restores for
            // the local player.
            TurnPlayer.SubStatus = (PhomStatus)(int)operation_response[23];

            int turn_timeout = (int)operation_response[31];
            doStartTurnTimer(TurnPlayer, turn_timeout);

            // init card items
            for (int i = 0; i < GameConfigs.NumCardsPerPlayer[GameId]; i++) {
                for (int j = 0; j < ListPlayerIds.Count; j++) {
                    var player = getPlayerByIndex(j);
                    var card = player.ListCardItems[i];

                    card.init();
                    // Other players' items start stacked on their CardsArea so that later moves
                    // begin from there.
                    if (player.Id != Mine.Id)
                        card.transform.position = player.CardsArea.transform.position;
                }
            }

            // init
            int[][] killed_card_values = (int[][])operation_response[25];
            // [playerIndex] = [A, 1, 2], [9, 9, J], ...
            int[][] gamble_card_values = (int[][])operation_response[26];
            int[][][] meld_card_values = (int[][][])operation_response[27];
            int[] melded_player_ids = (int[])operation_response[28];
            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (PhomPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;

                // Clears per-round state on every player before it is rebuilt from the snapshot,
                // so data from an earlier round cannot leak in.
                player.CardsGambleCount = 0;
                player.CardsUsedCount = 0;
                player.ListKilledCards = new List<CCard>();
                player.ListGambleCards = new List<CCard>();
                player.ListKilledCardItems = new List<CardItemController>();
                player.ListGambleCardItems = new List<CardItemController>();
                player.ListSendCardDatas = null;
                player.ListMelds = new List<List<CCard>>();

                if (player.Id == Mine.Id) {
                    // Only the local player's values are sent; each card's Index links it to the
                    // item slot of the same number.
                    int[] card_values = (int[])operation_response[24];
                    player.setCards(card_values);
                    player.NumCard = card_values.Length;

                    player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];
                    foreach (var card in player.ListCards) {
                        var card_item = player.ListCardItems[card.Index];
                        int card_index = card.Index;

                        // The click closure captures copies of player_id and card_index, so each
                        // card reports its own slot and not the last value of the loop.
                        card_item.show(card.SpriteName, true,
                            () => { onPlayerClickCard(player_id, card_index); },
                            player.CardsArea.transform.position);
                        card_item.setDepth(card.Index);
                    }
                } else {
                    // Other hands are drawn as 9 face-down cards whatever their true count,
                    // because their values are not in the snapshot.
                    player.NumCard = 9;
                    foreach (var card_item in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.setDepth(card_index);
                        card_item.show(string.Empty, false, null);
                    }
                }
            }

            // Called with false, doDealCards places the cards at once with no animation and sorts
            // the local hand.
            StartCoroutine(doDealCards(false));

            // show main player buttons
            if (Mine.Status != PlayerStatus.VIEWING) {
                btnSortCards.SetActive(true);
            }

            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (PhomPlayerController)getPlayerByIndex(i);
                var gamble_card_value = gamble_card_values[i];
                var killed_card_values_i = killed_card_values[i];
                var meld_card_datas = meld_card_values[i];

                // Puts each player's face-up gamble cards back on the board, in a row offset by
                // CardOnBoardOffset per card.
                for (int j = 0; j < gamble_card_value.Length; j++) {
                    var gamble_card = new CCard(GameId, gamble_card_value[j], j);

                    // For the local player, gamble cards take the slots just after the hand
                    // (NumCard + j), because the hand fills slots 0 to NumCard - 1. For others
                    // they take slots from 0, since their face-down hand is only a display.
                    int gamble_card_index = player.Id == Mine.Id ? player.NumCard + j :
                        player.CardsGambleCount;
                    var gamble_card_item = player.ListCardItems[gamble_card_index];
                    gamble_card_item.show(gamble_card.SpriteName, true);
                    gamble_card_item.setDepth(j);
                    int client_position = ListPlayers.IndexOf(player);
                    // Client position 0 uses the board's own second area instead of the player's
                    // CardsArea2.
                    if (client_position == 0)
                        gamble_card_item.transform.position = MainPlayerCardArea2.transform.position +
                            GameConfigs.CardOnBoardOffset * j;
                    else
                        gamble_card_item.transform.position = player.CardsArea2.transform.position +
                            GameConfigs.CardOnBoardOffset * j;
                    player.ListGambleCards.Add(gamble_card);
                    player.ListGambleCardItems.Add(gamble_card_item);
                    player.CardsGambleCount++;
                }

                // A negative entry means the player has not shown melds yet, so their killed cards
                // are still shown as kills; otherwise the melds are restored instead.
                if (melded_player_ids[i] < 0) {
                    for (int j = 0; j < killed_card_values_i.Length; j++) {
                        // Negative values are skipped as empty entries.
                        if (killed_card_values_i[j] < 0) continue;

                        if (player.Id == Mine.Id) {
                            // For the local player a killed card is already among the hand values,
                            // so it is only tinted with KilledCardColor and not moved.
                            var killed_card = player.ListCards.FirstOrDefault(c => c.Value == killed_card_values_i[j]);
                            var killed_card_item = player.ListCardItems[killed_card.Index];
                            killed_card_item.Background.color = GameConfigs.KilledCardColor;
                            player.ListKilledCards.Add(killed_card);
                            player.ListKilledCardItems.Add(killed_card_item);
                        } else {
                            var killed_card = new CCard(GameId, killed_card_values_i[j], j);

                            // For others, killed cards use slots from 18 + CardsGambleCount
                            // upward, drawn over the hand (depth 26 + j) and offset one step more
                            // per card. With 2 gamble cards, the first killed card goes to slot
                            // 20.
                            var killed_card_item = player.ListCardItems[18 +
                                player.CardsGambleCount + j];
                            killed_card_item.show(killed_card.SpriteName, true);
                            killed_card_item.setDepth(26 + j);
                            killed_card_item.transform.position = player.CardsArea.transform.position +
                                GameConfigs.CardOnBoardOffset * (j + 1);
                            player.ListKilledCards.Add(killed_card);
                            player.ListKilledCardItems.Add(killed_card_item);
                        }
                    }
                } else {
                    // meld_count 0 and effect false place the restored melds at once on an empty
                    // meld area.
                    onPlayerShowMelds(player, 0, meld_card_datas, false);
                }
            }

            // Buttons are only restored when it is the local player's turn.
            if (TurnPlayer.Id != Mine.Id)
                return;
            StartCoroutine(PhomBoardInfos(operation_response));
        }
    }

    /// <summary>
    /// Waits 0.5 s so the deal above has run, then restores the action buttons that match the turn
    /// player's sub-status.
    /// </summary>
    System.Collections.IEnumerator PhomBoardInfos(OperationResponse operation_response) {
        yield return new WaitForSeconds(0.5f);

        if (TurnPlayer.SubStatus == PhomStatus.NEW_TURN) {
            // Killing is offered only when the previous player has a gamble card; its last card is
            // the one PhomRule.canKillCard checks against the hand and the killed cards.
            if (PrevTurnPlayer != null && PrevTurnPlayer.ListGambleCards.Count > 0) {
                var kill_card = PrevTurnPlayer.ListGambleCards[PrevTurnPlayer.ListGambleCards.Count - 1];
                // During a ReshowMeld round earlier kills do not count, so an empty list is
                // passed.
                var killed_cards = ReshowMeld ? new List<CCard>() : TurnPlayer.ListKilledCards;

                bool can_kill_card = PhomRule.canKillCard(kill_card, TurnPlayer.ListCards, killed_cards);
                btnKillCard.SetActive(can_kill_card);
                // The kill button sits over the card it would take, which is the previous player's
                // last gamble slot.
                btnKillCard.transform.position = PrevTurnPlayer.CardsArea2.transform.position +
                GameConfigs.CardOnBoardOffset * (PrevTurnPlayer.ListGambleCards.Count - 1);
                btnNewCard.SetActive(true);
            }
        } else if (TurnPlayer.SubStatus == PhomStatus.SET_GAMBLE_CARD) {
            btnGambleCards.gameObject.SetActive(true);
        } else if (TurnPlayer.SubStatus == PhomStatus.SET_SHOW_MELD) {
            // Key 30 holds server-suggested melds here, or send-card triples in the SET_SEND_CARD
            // case.
            int[][] meld_card_values = (int[][])(operation_response[30]);
            onSetPlayerShowMelds(meld_card_values);
        } else if (TurnPlayer.SubStatus == PhomStatus.SET_SEND_CARD) {
            int[][] send_card_datas = (int[][])(operation_response[30]);
            onSetPlayerSendCards(send_card_datas);
        }
    }

    /// <summary>
    /// Resets the board for a new round: clears ReshowMeld, moves a seated local player to the
    /// playing position and resets every card item of every player.
    /// </summary>
    public override void onStartGame(OperationResponse operation_response) {
        base.onStartGame(operation_response);

        ReshowMeld = false;

        if (Mine.Status != PlayerStatus.VIEWING) {
            var player = getPlayerById(Mine.Id);
            player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];
        }

        // init card items
        for (int i = 0; i < GameConfigs.NumCardsPerPlayer[GameId]; i++) {
            for (int j = 0; j < ListPlayerIds.Count; j++) {
                var player = getPlayerByIndex(j);
                var card = player.ListCardItems[i];

                card.init();
            }
        }
    }

    /// <summary>
    /// Handles one server turn step. Key 1 is the sub-status; the meaning of the other keys depends
    /// on it. Every step first hides the action buttons, and only some of them show new ones.
    /// </summary>
    public override void onTurn(OperationResponse operation_response) {
        base.onTurn(operation_response);

        PhomStatus status = (PhomStatus)(int)operation_response[1];

        // disable buttons
        btnGambleCards.gameObject.SetActive(false);
        btnKillCard.SetActive(false);
        btnNewCard.SetActive(false);         
        btnShowMelds.SetActive(false);
        btnSendCards.SetActive(false);
        btnCancelSendCards.SetActive(false);

        if (status == PhomStatus.DEAL_CARDS) {
            SubStatus = status;
            ListCardsArea.SetActive(true);

            // The player who starts gets 10 cards and all others 9.
            int turn_player_id = (int)operation_response[2];
            TurnPlayer = (PhomPlayerController)getPlayerById(turn_player_id);
            PrevTurnPlayer = getPrevTurnPlayer(TurnPlayer);

            
            for (int i = 0; i < ListPlayerIds.Count; i++) {
                PhomPlayerController player = (PhomPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;

                if (player.Id == TurnPlayer.Id) {
                    player.NumCard = 10;
                } else {
                    player.NumCard = 9;
                }

                // Same per-round reset as in onBoardInfosResponse, so nothing from the last round
                // remains.
                player.CardsGambleCount = 0;
                player.CardsUsedCount = 0;
                player.ListKilledCards = new List<CCard>();
                player.ListGambleCards = new List<CCard>();
                player.ListKilledCardItems = new List<CardItemController>();
                player.ListGambleCardItems = new List<CardItemController>();
                player.ListSendCardDatas = null;
                player.ListMelds = new List<List<CCard>>();

                if (player.Id == Mine.Id) {
                    int[] card_values = (int[])operation_response[3];
                    player.setCards(card_values);

                    foreach (var card_item in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.setDepth(card_index);
                        // Only slots below NumCard get a face and click handler; the other slots
                        // stay unused until cards are drawn or killed.
                        if (card_index < player.NumCard) {
                            card_item.show(player.ListCards[card_index].SpriteName, false,
                                () => { onPlayerClickCard(player_id, card_index); },
                                player.CardsArea.transform.position);
                        }
                    }
                } else {
                    foreach (var card_item in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.setDepth(card_index);
                        card_item.show(string.Empty, false);
                        if (card_index < player.NumCard) {
                            card_item.show(string.Empty, false);
                        }
                    }
                }
            }

            // Deals with animation; the sort button appears when the deal ends.
            StartCoroutine(doDealCards(true));
        } else if (status == PhomStatus.NEW_TURN) {
            // A new turn puts the board into GAMBLE_CARD even though the server step is NEW_TURN.
            SubStatus = PhomStatus.GAMBLE_CARD;
            int turn_player_id = (int)operation_response[2];
            ReshowMeld = (bool)operation_response[3];
            int turn_timeout = (int)operation_response[4];
            TurnPlayer = (PhomPlayerController)getPlayerById(turn_player_id);
            PrevTurnPlayer = getPrevTurnPlayer(TurnPlayer);

            // In a ReshowMeld round the sort button is shown again for the local player, because
            // it is hidden while melds are shown.
            if (ReshowMeld && TurnPlayer.Id == Mine.Id) {
                btnSortCards.SetActive(true);
            }

            doStartTurnTimer(TurnPlayer, turn_timeout);

            if (TurnPlayer.Id != Mine.Id)
                return;

            // With no gamble card on the previous player there is nothing to kill, so neither
            // button appears.
            if (PrevTurnPlayer == null || PrevTurnPlayer.ListGambleCards.Count == 0)
                return;           

            var kill_card = PrevTurnPlayer.ListGambleCards[PrevTurnPlayer.ListGambleCards.Count - 1];
            var killed_cards = ReshowMeld ? new List<CCard>() : TurnPlayer.ListKilledCards;

            bool can_kill_card = PhomRule.canKillCard(kill_card, TurnPlayer.ListCards, killed_cards);
            btnKillCard.SetActive(can_kill_card);
            btnKillCard.transform.position = PrevTurnPlayer.CardsArea2.transform.position +
                GameConfigs.CardOnBoardOffset * (PrevTurnPlayer.ListGambleCards.Count - 1);
            btnNewCard.SetActive(true);
        } else if (status == PhomStatus.SET_GAMBLE_CARD) {
            SubStatus = status;
            btnGambleCards.gameObject.SetActive(true);
        } else if (status == PhomStatus.GAMBLE_CARD) {
            SubStatus = status;
            // A null player and 0 timeout stop the turn timer while the card is played.
            doStartTurnTimer(null, 0);

            int card_value = (int)operation_response[2];
            onPlayerGambleCards(card_value);
        } else if (status == PhomStatus.KILL_CARD) {
            // Key 2 is the new balance of the killer (TurnPlayer) and key 3 that of the victim
            // (PrevTurnPlayer); keys 4 and 5 are the amounts shown in the animation.
            long balance = (long)operation_response[2];
            long balance2 = (long)operation_response[3];

            TurnPlayer.setBalance(balance);
            PrevTurnPlayer.setBalance(balance2); ;

            // show animation
            long win_balance = (long)operation_response[4];
            long lose_balance = (long)operation_response[5];
            bool killed_last_round_card = (bool)operation_response[6];
            StartCoroutine(onPlayerKillCard(win_balance, lose_balance, killed_last_round_card));

            // After a kill the local player must still play a card, so the gamble button comes
            // back.
            if (TurnPlayer.Id == Mine.Id) {
                btnGambleCards.gameObject.SetActive(true);
            }
        } else if (status == PhomStatus.GET_NEW_CARD) {
            int card_value = (int)operation_response[2];
            onPlayerGetNewCard(card_value);

            if (TurnPlayer.Id == Mine.Id) {
                btnGambleCards.gameObject.SetActive(true);
            }
        } else if (status == PhomStatus.SET_SHOW_MELD) {
            // Only the turn player's client gets the suggested melds; other clients only restart
            // the timer.
            int turn_timeout = (int)operation_response[2];
            doStartTurnTimer(TurnPlayer, turn_timeout);

            if (Mine.Id == TurnPlayer.Id) {
                btnSortCards.SetActive(false);

                int[][] meld_card_values = (int[][])(operation_response[3]);
                onSetPlayerShowMelds(meld_card_values);
            }
        } else if (status == PhomStatus.SHOW_MELD) {
            int player_id = (int)operation_response[2];
            // The server may name a player other than the current TurnPlayer; both turn references
            // move to that player first.
            if (player_id != TurnPlayer.Id) {
                TurnPlayer = (PhomPlayerController)getPlayerById(player_id);
                PrevTurnPlayer = getPrevTurnPlayer(TurnPlayer);
            }

            if (TurnPlayer.Id == Mine.Id) {
                btnSortCards.SetActive(false);
            }

            int[][] meld_card_value = null;
            // Key 4 is missing when the player has no meld; onPlayerShowMelds then receives null
            // and shows the no-meld state.
            if (operation_response.Parameters.ContainsKey(4)) {
                meld_card_value = (int[][])operation_response[4];
            }
            // In a ReshowMeld round new melds are added below the ones already shown; otherwise
            // they start at row 0.
            int meld_count = ReshowMeld ? TurnPlayer.ListMelds.Count : 0;
            onPlayerShowMelds(TurnPlayer, meld_count, meld_card_value, true);
        } else if (status == PhomStatus.SET_SEND_CARD) {
            int turn_timeout = (int)operation_response[2];
            doStartTurnTimer(TurnPlayer, turn_timeout);

            if (Mine.Id == TurnPlayer.Id) {
                int[][] send_card_datas = (int[][])(operation_response[3]);
                onSetPlayerSendCards(send_card_datas);
            }
        } else if (status == PhomStatus.SEND_CARD) {
            int[][] send_card_datas = (int[][])(operation_response[2]);
            onPlayerSendCards(send_card_datas);
        } else if (status == PhomStatus.FINISHED) {
            SubStatus = status;
            btnSortCards.SetActive(false);
            doStartTurnTimer(null, 0);

            // Key 2 holds each player's cards, key 3 the knock type, key 4 ranks and key 5 a flag,
            // all indexed in the same player order as getPlayerByIndex.
            int[][] player_cards = (int[][])operation_response[2];
            var knock_type = (PhomKnockType)(int)operation_response[3];
            var rank_in_boards = (int[])operation_response[4];
            bool phom = (bool)operation_response[5];


            // update rank, open all cards
            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (PhomPlayerController)getPlayerByIndex(i);
                player.onSetRankInBoard(knock_type, rank_in_boards[i], phom);
                player.Status = PlayerStatus.FINISHED;

                int client_position = ListPlayers.IndexOf(player);
                // The last argument is true when any knock type other than NONE was set.
                player.onOpenAllCards(player_cards[i], client_position, knock_type != PhomKnockType.NONE);
            }
        }
    }

    /// <summary>
    /// Places each player's first NumCard card items on their CardsArea. With effect it deals in
    /// rounds of one card per player, waiting 0.07 s per card; without it everything is placed at
    /// once and the local hand is sorted.
    /// </summary>
    System.Collections.IEnumerator doDealCards(bool effect) {
        if (effect) {
            // Ten rounds cover the largest hand; a player is skipped once the round passes their
            // NumCard, so a 9-card hand gets no card in round 10.
            for (int i = 0; i < 10; i++) {
                int card_index = i;

                for (int j = 0; j < ListPlayerIds.Count; j++) {
                    var player = (PhomPlayerController)getPlayerByIndex(j);
                    var card_item = player.ListCardItems[i];

                    if (i > player.NumCard - 1)
                        continue;

                    var position = player.CardsArea.transform.position;
                    card_item.init();
                    if (player.Id == Mine.Id) {
                        // Own cards fan out from the area by CardOnHandOffset per index, zoom in
                        // and flip face up; other players' cards only slide in face down.
                        position += GameConfigs.CardOnHandOffset * card_index;
                        card_item.onZoomIn(0.15f);
                        card_item.onMoveCard(Vector3.zero, position, 0.25f);
                        card_item.onOpenCard(0.15f, 0.2f);
                        card_item.Opened = false;
                        card_item.setDepth(card_index);

                        SoundController.play(SoundController.Instance.DealCard);
                    } else {
                        card_item.setDepth(card_index);
                        card_item.onMoveCard(Vector3.zero, position, 0.25f);
                    }

                    yield return new WaitForSeconds(0.07f);
                }
            }

            if (Mine.Status != PlayerStatus.VIEWING)
                btnSortCards.SetActive(true);
        } else {
            for (int j = 0; j < ListPlayerIds.Count; j++) {
                var player = (PhomPlayerController)getPlayerByIndex(j);
                for (int i = 0; i < player.NumCard; i++) {
                    CardItemController card_item = player.ListCardItems[i];
                    card_item.init();
                    var position = player.CardsArea.transform.position;
                    card_item.setDepth(i);

                    if (player.Id == Mine.Id) {
                        position += GameConfigs.CardOnHandOffset * i;
                        // Without animation the zoom is copied by setting the 1.2 scale used for
                        // the local hand directly.
                        card_item.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                        card_item.transform.position = position;
                        card_item.Opened = false;
                    } else {
                        card_item.transform.position = position;
                    }
                }

                // sort player cards
                if (player.Id == Mine.Id) {
                    player.onSortCards();
                }
            }
        }
    }

    /// <summary>
    /// Forwards a click on a card to the local player with the current phase, ignoring clicks while
    /// cards are dealt and clicks on other players' cards.
    /// </summary>
    void onPlayerClickCard(int player_id, int card_index) {
        if (SubStatus == PhomStatus.DEAL_CARDS)
            return;
        var player = (PhomPlayerController)getPlayerById(player_id);
        if (player.Id == Mine.Id) {
            player.onSelectCards(card_index, SubStatus);
        }
    }

    /// <summary>
    /// Sorts the local hand and plays the sort sound.
    /// </summary>
    public void onSortCardClick() {
        var player = (PhomPlayerController)getPlayerById(Mine.Id);
        player.onSortCards();
        SoundController.play(SoundController.Instance.SortCard);
    }

    /// <summary>
    /// Sends the selected card as the card to play. If several are selected, the last one in hand
    /// order is used; nothing is sent if none is selected or PhomRule.canGambleCard rejects it.
    /// </summary>
    public void onGambleCardsClick() {
        if (TurnPlayer.Id != Mine.Id)
            return;

        CCard card = null;
        foreach (var player_card in TurnPlayer.ListCards) {
            if (player_card.Selected) {
                card = player_card;
            }
        }

        if (card == null)
            return;

        if (!PhomRule.canGambleCard(card, TurnPlayer.ListCards, TurnPlayer.ListKilledCards))
            return;

        var data = new Dictionary<byte, object>();
        data[1] = PhomStatus.GAMBLE_CARD; // sub_turn_status
        data[2] = card.Value; // card_value
        MessageSender.MTurn(data);

        // The button is hidden right away to stop a double send; the board updates when the server
        // echoes GAMBLE_CARD.
        btnGambleCards.gameObject.SetActive(false);
    }

    /// <summary>
    /// Asks the server to take the previous player's last gamble card; both choice buttons are
    /// hidden because only one choice may be sent.
    /// </summary>
    public void onKillCardClick() {
        if (TurnPlayer.Id != Mine.Id)
            return;

        var data = new Dictionary<byte, object>();
        data[1] = PhomStatus.KILL_CARD;
        MessageSender.MTurn(data);

        btnKillCard.SetActive(false);
        btnNewCard.SetActive(false);
    }

    /// <summary>
    /// Asks the server for a new card instead of killing; hides both choice buttons as the kill
    /// click does.
    /// </summary>
    public void onNewCardClick() {
        if (TurnPlayer.Id != Mine.Id)
            return;

        var data = new Dictionary<byte, object>();
        data[1] = PhomStatus.GET_NEW_CARD;
        MessageSender.MTurn(data);

        btnKillCard.SetActive(false);
        btnNewCard.SetActive(false);
    }

    /// <summary>
    /// Moves a played card onto TurnPlayer's gamble row. The target is CardsArea2 plus one
    /// CardOnBoardOffset per gamble card already there, so the third card lands two offsets out.
    /// </summary>
    void onPlayerGambleCards(int card_value) {
        var card_position = TurnPlayer.CardsArea2.transform.position +
            GameConfigs.CardOnBoardOffset * TurnPlayer.ListGambleCards.Count;

        if (TurnPlayer.Id == Mine.Id) {
            // The local card is found by value; its item flies from the hand, shrinks, stops
            // reacting to clicks and leaves the hand list, and the rest of the hand is resorted.
            var card = TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);
            TurnPlayer.CardsGambleCount++;

            var card_item = TurnPlayer.ListCardItems[card.Index];
            card_item.onMoveCard(card_item.gameObject.transform.position, card_position, 0.25f);
            card_item.onZoomOut(0.25f);
            card_item.Opened = true;
            card_item.setDepth(TurnPlayer.ListGambleCards.Count);

            // Index is changed to the card's place in the gamble row, so from here on it names a
            // gamble slot and not a hand slot.
            card.Index = TurnPlayer.ListGambleCards.Count;
            TurnPlayer.ListGambleCards.Add(card);
            TurnPlayer.ListGambleCardItems.Add(card_item);
            card_item.ActionWhenClick = null;
            TurnPlayer.ListCards.Remove(card);
            TurnPlayer.onSortCards();
        } else {
            int card_index;
            // Other players have no real hand to take from, so a free item slot is chosen: after
            // shown melds in a ReshowMeld round the next CardsUsedCount slot, otherwise the next
            // gamble slot.
            if (ReshowMeld)
                card_index = TurnPlayer.CardsUsedCount++;
            else card_index = TurnPlayer.CardsGambleCount;
            TurnPlayer.CardsGambleCount++;
            var card = new CCard(GameId, card_value, card_index);
            var card_item = TurnPlayer.ListCardItems[card_index];

            card_item.show(card.SpriteName, true);
            int client_position = ListPlayers.IndexOf(TurnPlayer);
            if (client_position == 0)
                card_position = MainPlayerCardArea2.transform.position +
                    GameConfigs.CardOnBoardOffset * TurnPlayer.ListGambleCards.Count;

            card_item.onMoveCard(card_item.gameObject.transform.position, card_position, 0.25f);
            card_item.setDepth(TurnPlayer.CardsGambleCount);

            TurnPlayer.ListGambleCards.Add(card);
            TurnPlayer.ListGambleCardItems.Add(card_item);
        }

        SoundController.play(SoundController.Instance.DealCard);
    }

    /// <summary>
    /// Animates a kill: the previous player's last gamble card moves to TurnPlayer, one gamble card
    /// may shift to the previous player, and after 0.5 s the money results are shown.
    /// </summary>
    System.Collections.IEnumerator onPlayerKillCard(long win_balance, long lose_balance, bool killed_last_round_card) {
        var card = PrevTurnPlayer.ListGambleCards[PrevTurnPlayer.ListGambleCards.Count - 1];
        // The item is found through CardsGambleCount - 1, which is not lowered here, so the same
        // slot is reused further down.
        var card_item = PrevTurnPlayer.ListGambleCardItems[PrevTurnPlayer.CardsGambleCount - 1];
        PrevTurnPlayer.ListGambleCards.Remove(card);
        card_item.gameObject.SetActive(false);

        var from_position = card_item.gameObject.transform.position;
        // The killed card takes slot 18 + TurnPlayer.CardsGambleCount in TurnPlayer's pool, the
        // range kept for killed and drawn cards.
        int card_index = 18 + TurnPlayer.CardsGambleCount;
        card.Index = card_index;
        card_item = TurnPlayer.ListCardItems[card_index];
        var to_position = TurnPlayer.CardsArea.gameObject.transform.position;
        if (TurnPlayer.Id == Mine.Id) {
            // For the local player the card joins both the hand and the killed list, is tinted as
            // killed, stays clickable and is placed at the end of the hand before sorting.
            TurnPlayer.ListCards.Add(card);
            TurnPlayer.ListKilledCards.Add(card);
            card_item.show(card.SpriteName, true, () => {
                onPlayerClickCard(TurnPlayer.Id, card_index);
            }, TurnPlayer.CardsArea.transform.position);
            card_item.Background.color = GameConfigs.KilledCardColor;
            card_item.Opened = false;
            card_item.onZoomIn(0.2f);

            to_position += GameConfigs.CardOnHandOffset * (TurnPlayer.ListCards.Count - 1);
            card_item.onMoveCard(from_position, to_position, 0.25f);
            card_item.setDepth(card_index);

            TurnPlayer.onSortCards();
        } else {
            TurnPlayer.ListKilledCards.Add(card);
            TurnPlayer.ListKilledCardItems.Add(card_item);

            card_item.show(card.SpriteName, true);
            // For others it sits face up beside CardsArea, one offset further per killed card.
            card_item.onMoveCard(from_position, to_position + GameConfigs.CardOnBoardOffset * TurnPlayer.ListKilledCards.Count, 0.25f);
            card_item.setDepth(20 + card_index);
        }

        // move the last-round gamble card
        var move_card_player = TurnPlayer;
        while (move_card_player.Id != PrevTurnPlayer.Id) {
            if (move_card_player.ListGambleCards.Count > PrevTurnPlayer.ListGambleCards.Count) {
                // move last gamble card
                card = move_card_player.ListGambleCards[move_card_player.ListGambleCards.Count - 1];
                card_item = move_card_player.ListGambleCardItems[move_card_player.CardsGambleCount - 1];
                card_item.gameObject.SetActive(false);
                from_position = card_item.gameObject.transform.position;

                move_card_player.ListGambleCards.Remove(card);
                PrevTurnPlayer.ListGambleCards.Add(card);

                card_index = PrevTurnPlayer.CardsGambleCount - 1;
                // Reuses PrevTurnPlayer's last gamble item, hidden at the start, to show the moved
                // card in the gap the kill left.
                card_item = PrevTurnPlayer.ListGambleCardItems[card_index];

                card_item.show(card.SpriteName, true);
                card_item.setDepth(card_index);

                int prev_turn_player_client_position = ListPlayers.IndexOf(PrevTurnPlayer);
                if (prev_turn_player_client_position == 0)
                    to_position = MainPlayerCardArea2.gameObject.transform.position +
                        GameConfigs.CardOnBoardOffset * (PrevTurnPlayer.ListGambleCards.Count - 1);
                else
                    to_position = PrevTurnPlayer.CardsArea2.gameObject.transform.position +
                        GameConfigs.CardOnBoardOffset * (PrevTurnPlayer.ListGambleCards.Count - 1);
                card_item.onMoveCard(from_position, to_position, 0.25f);

                break;
            }
            move_card_player = getNextTurnPlayer(move_card_player);
        }

        SoundController.play(SoundController.Instance.DealCard);

        // The result text and money effect start 0.5 s later, after the card has finished moving.
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(TurnPlayer.setResultKilledCard(win_balance, killed_last_round_card));
        PrevTurnPlayer.MoneyEffect.onPay(TurnPlayer.gameObject.transform.position);
        StartCoroutine(PrevTurnPlayer.setResultSpecialTurn(lose_balance));
    }

    /// <summary>
    /// Puts a drawn card into slot 18 + CardsGambleCount. The local player gets it face down, added
    /// to the hand and then flipped; others see a face-down card.
    /// </summary>
    void onPlayerGetNewCard(int card_value) {
        int card_index = 18 + TurnPlayer.CardsGambleCount;

        var card = new CCard(GameId, card_value, card_index);
        var card_item = TurnPlayer.ListCardItems[card_index];

        var card_position = TurnPlayer.CardsArea.gameObject.transform.position;

        if (TurnPlayer.Id == Mine.Id) {
            TurnPlayer.ListCards.Add(card);
            card_item.show(card.SpriteName, false, () => {
                onPlayerClickCard(TurnPlayer.Id, card_index);
            }, TurnPlayer.CardsArea.transform.position);
            card_item.onZoomIn(0.15f);
            card_item.setDepth(card_index);
            // The card goes to the end of the fanned hand, at position ListCards.Count - 1 after
            // it is added.
            card_position += GameConfigs.CardOnHandOffset * (TurnPlayer.ListCards.Count - 1);
            card_item.onMoveCard(Vector3.zero, card_position, 0.25f);
            card_item.onOpenCard(0.15f, 0.2f);
            card_item.Opened = false;
        } else {
            card_item.show(string.Empty, false);
            card_item.setDepth(card_index);
            card_item.onMoveCard(Vector3.zero, card_position, 0.25f);
        }
    }

    /// <summary>
    /// For the local turn player only: enters SET_SHOW_MELD, shows the button and selects the
    /// server-suggested meld cards, found in the hand by value.
    /// </summary>
    void onSetPlayerShowMelds(int[][] meld_card_values) {
        if (TurnPlayer.Id != Mine.Id)
            return;
        SubStatus = PhomStatus.SET_SHOW_MELD;
        btnShowMelds.SetActive(true);

        for (int i = 0; i < meld_card_values.Length; i++) {
            for (int j = 0; j < meld_card_values[i].Length; j++) {
                var card = TurnPlayer.ListCards.FirstOrDefault(c => c.Value == meld_card_values[i][j]);

                card.Selected = true;

                var card_item = TurnPlayer.ListCardItems[card.Index];
                card_item.onSelectCard(true);
            }
        }
    }

    /// <summary>
    /// Checks the selected cards and sends them as melds. Nothing is sent if none are selected, if
    /// PhomRule.getBestMelds finds none, or if the best melds hold fewer cards than were selected,
    /// so every selected card must belong to a meld.
    /// </summary>
    public void onShowMeldsClick() {
        var cards = new List<CCard>();
        foreach (var card in TurnPlayer.ListCards) {
            if (card.Selected) {
                cards.Add(card);
            }
        }

        if (cards.Count == 0)
            return;

        var killed_cards = ReshowMeld ? new List<CCard>() : TurnPlayer.ListKilledCards;
        var melds = PhomRule.getBestMelds(cards, killed_cards);

        if (melds == null || melds.Count == 0)
            return;

        var meld_cards = new List<CCard>();
        foreach (var meld in melds) {
            foreach (var meld_card in meld) {
                meld_cards.Add(meld_card);
            }
        }

        if (meld_cards.Count < cards.Count)
            return;

        var result = new List<int[]>();
        // The send is only allowed while the board is in SET_SHOW_MELD.
        if (SubStatus != PhomStatus.SET_SHOW_MELD)
            return;
        for (int i = 0; i < melds.Count; i++) {
            var meld_card_list = new List<int>();
            foreach (var card in melds[i]) {
                meld_card_list.Add(card.Value);
            }
            result.Add(meld_card_list.ToArray());
        }

        var data = new Dictionary<byte, object>();
        data[1] = PhomStatus.SHOW_MELD;
        // The melds go as a jagged array of card values, one inner array per meld.
        data[2] = result.ToArray();
        MessageSender.MTurn(data);

        btnShowMelds.SetActive(false);
    }

    /// <summary>
    /// Lays melds out as rows in CardsArea3. With effect the local player's cards move from the
    /// hand; without it they are placed at once. Row r = i + meld_count moves down r times
    /// CardOnBoardOffsetY and right (r + j) times CardOnBoardOffset, so rows are staggered.
    /// </summary>
    void onPlayerShowMelds(PhomPlayerController turn_player, int meld_count, int[][] meld_card_values, bool effect) {
        if (meld_card_values == null) {
            turn_player.onNotHaveAnyMeld();
            return;
        }

        var card_position = turn_player.CardsArea3.transform.position;

        if (turn_player.Id == Mine.Id) {
            // On a restore the local meld slots start right after the gamble slots, at NumCard +
            // CardsGambleCount.
            if (!effect)
                turn_player.CardsUsedCount = turn_player.CardsGambleCount;
            // Depth starts at 30 + 4 per earlier meld, rises by 1 per card and then 4 more per
            // meld, so later melds draw on top.
            int depth = 30 + 4 * meld_count;
            for (int i = 0; i < meld_card_values.Length; i++) {
                var meld_cards = new List<CCard>();
                for (int j = 0; j < meld_card_values[i].Length; j++) {
                    // A negative value ends the row as padding; the rest of that inner array is
                    // ignored.
                    if (meld_card_values[i][j] < 0)
                        break;

                    // For meld_count 0, row 1 and card 2, the card sits one CardOnBoardOffsetY
                    // down and three CardOnBoardOffset across from CardsArea3.
                    var position = card_position - GameConfigs.CardOnBoardOffsetY * (i + meld_count) +
                        GameConfigs.CardOnBoardOffset * (i + meld_count + j);
                    if (effect) {
                        var card = turn_player.ListCards.FirstOrDefault(c => c.Value == meld_card_values[i][j]);
                        var card_item = turn_player.ListCardItems[card.Index];
                        card_item.setDepth(depth++);
                        card_item.Opened = true;
                        card_item.onZoomOut(0.25f);
                        card_item.onMoveCard(card_item.transform.position, position, 0.25f);

                        turn_player.ListCards.Remove(card);
                        meld_cards.Add(card);
                    } else {
                        var card = new CCard(GameId, meld_card_values[i][j], 0);
                        var card_item = turn_player.ListCardItems[turn_player.NumCard + turn_player.CardsUsedCount];
                        turn_player.CardsUsedCount++;
                        card_item.show(card.SpriteName, true);
                        card_item.setDepth(depth++);

                        card_item.transform.localScale = Vector3.one;
                        card_item.transform.position = position;
                        meld_cards.Add(card);
                    }
                }
                turn_player.ListMelds.Add(meld_cards);

                depth += 4;
            }

            if (effect) {
                // Once shown, killed cards are part of melds, so the killed list is cleared and
                // the hand resorted.
                turn_player.ListKilledCards.Clear();
                turn_player.onSortCards();
            }
        } else {
            int depth = 30 + 4 * meld_count;
            var turn_player_client_position = ListPlayers.IndexOf(turn_player);
            // At client positions 1 and 3 the block is shifted by half its height; three melds
            // move it 1.5 CardOnBoardOffsetY.
            if (turn_player_client_position == 1 || turn_player_client_position == 3)
                card_position += GameConfigs.CardOnBoardOffsetY * (meld_card_values.Length / 2f);

            // Outside ReshowMeld, meld items start after the gamble items; in a ReshowMeld round
            // CardsUsedCount keeps counting from the melds already shown.
            if (!ReshowMeld)
                turn_player.CardsUsedCount = turn_player.CardsGambleCount;
            for (int i = 0; i < meld_card_values.Length; i++) {
                var meld_cards = new List<CCard>();
                for (int j = 0; j < meld_card_values[i].Length; j++) {
                    if (meld_card_values[i][j] < 0)
                        break;

                    CardItemController card_item = null;
                    CCard c = null;
                    Vector3 from_position = Vector3.zero;

                    // find killed card
                    c = turn_player.ListKilledCards.FirstOrDefault(
                        ec => ec.Value == meld_card_values[i][j]);
                    if (c == null) {
                        c = new CCard(GameId, meld_card_values[i][j], 0);
                        from_position = turn_player.CardsArea.transform.position;
                    } else {
                        var e_card = turn_player.ListKilledCardItems[turn_player.ListKilledCards.IndexOf(c)];
                        e_card.gameObject.SetActive(false);
                        from_position = e_card.gameObject.transform.position;
                    }

                    int card_index = turn_player.CardsUsedCount;
                    turn_player.CardsUsedCount++;
                    card_item = turn_player.ListCardItems[card_index];

                    card_item.show(c.SpriteName, true);
                    card_item.setDepth(depth++);

                    int client_position = ListPlayers.IndexOf(turn_player);
                    if (client_position == 0)
                        card_position = MainPlayerCardArea3.transform.position;
                    var position = card_position - GameConfigs.CardOnBoardOffsetY * (i + meld_count) +
                        GameConfigs.CardOnBoardOffset * (i + meld_count + j);
                    card_item.onMoveCard(from_position, position, 0.25f);

                    meld_cards.Add(c);
                }
                turn_player.ListMelds.Add(meld_cards);
                depth += 4;
            }
        }

        // After melds are shown every gamble card is greyed out.
        foreach (var card_item in turn_player.ListGambleCardItems) {
            card_item.Background.color = new Color32(100, 100, 100, 255);
        }

        SoundController.play(SoundController.Instance.DealCard);
    }

    /// <summary>
    /// For the local turn player only: enters SET_SEND_CARD, stores the server's triples of card
    /// value, receiving player id and meld index, marks each one selected and highlights those
    /// cards in the hand.
    /// </summary>
    void onSetPlayerSendCards(int[][] send_card_datas) {
        if (TurnPlayer.Id != Mine.Id)
            return;
        SubStatus = PhomStatus.SET_SEND_CARD;
        btnSendCards.SetActive(true);
        btnCancelSendCards.SetActive(true);

        TurnPlayer.ListSendCardDatas = new List<SendCardData>();
        TurnPlayer.ListSendCardSelected = new List<bool>();
        for (int i = 0; i < send_card_datas.Length; i++) {
            int card_value = send_card_datas[i][0];
            int player_id = send_card_datas[i][1];
            int meld_index = send_card_datas[i][2];
            var card_data = new SendCardData(card_value, player_id, meld_index);
            TurnPlayer.ListSendCardDatas.Add(card_data);
            TurnPlayer.ListSendCardSelected.Add(true);

            var card = TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);
            card.Selected = true;
            var card_item = TurnPlayer.ListCardItems[card.Index];
            card_item.onSelectCard(true);
        }
    }

    /// <summary>
    /// Checks the chosen sends before sending them. For each player with melds it clones the melds,
    /// adds the selected cards aimed at that player and requires PhomRule.checkCardsIsMeld to
    /// accept every meld; any failure stops without a send.
    /// </summary>
    public void onSendCardClick() {
        for (int i = 0; i < ListPlayerIds.Count; i++) {
            var player = (PhomPlayerController)getPlayerByIndex(i);
            var melds = player.ListMelds;
            if (melds == null || melds.Count == 0)
                continue;
            var checked_melds = new List<List<CCard>>();
            foreach (var meld in melds) {
                var cloned_cards = PhomRule.cloneCards(meld);
                checked_melds.Add(cloned_cards);
            }

            // send cards to this player
            for (int j = 0; j < TurnPlayer.ListSendCardDatas.Count; j++) {
                if (!TurnPlayer.ListSendCardSelected[j])
                    continue;
                var card_data = TurnPlayer.ListSendCardDatas[j];
                if (card_data.PlayerId == player.Id) {
                    var card = new CCard(GameId, card_data.CardValue, 0);
                    // MeldIndex picks the receiver's meld; it must be within that player's meld
                    // count.
                    checked_melds[card_data.MeldIndex].Add(card);
                }
            }

            foreach (var meld in checked_melds) {
                if (!PhomRule.checkCardsIsMeld(meld)) {
                    return;
                }
            }
        }

        // Each selected send becomes a [card value, player id, meld index] triple, in the same
        // order as the server's data.
        var results_ = new List<int[]>();
        for (int i = 0; i < TurnPlayer.ListSendCardDatas.Count; i++) {
            if (!TurnPlayer.ListSendCardSelected[i])
                continue;
            var result_ = new List<int>();
            result_.Add(TurnPlayer.ListSendCardDatas[i].CardValue);
            result_.Add(TurnPlayer.ListSendCardDatas[i].PlayerId);
            result_.Add(TurnPlayer.ListSendCardDatas[i].MeldIndex);
            results_.Add(result_.ToArray());
        }

        var data = new Dictionary<byte, object>();
        data[1] = PhomStatus.SEND_CARD;
        // Key 2 is left out when nothing is selected, which sends the same message as cancelling.
        if (results_.Count > 0)
            data[2] = results_.ToArray();
        MessageSender.MTurn(data);

        btnSendCards.SetActive(false);
        btnCancelSendCards.SetActive(false);
        SoundController.play(SoundController.Instance.DealCard);
    }

    /// <summary>
    /// Cancelling sends SEND_CARD with no card data, so the server moves on without changes.
    /// </summary>
    public void onCancelSendCardsClick() {
        var data = new Dictionary<byte, object>();
        data[1] = PhomStatus.SEND_CARD;
        MessageSender.MTurn(data);

        btnSendCards.SetActive(false);
        btnCancelSendCards.SetActive(false);
    }

    /// <summary>
    /// Applies sends from the server: each card joins the receiver's meld and its item moves to the
    /// end of that meld row, using the same row layout and 1/3 client-position shift as
    /// onPlayerShowMelds.
    /// </summary>
    void onPlayerSendCards(int[][] send_card_datas) {
        for (int i = 0; i < send_card_datas.Length; i++) {
            int card_value = send_card_datas[i][0];
            int player_id = send_card_datas[i][1];
            int meld_index = send_card_datas[i][2];
            var card = new CCard(GameId, card_value, 0);
            var receive_player = (PhomPlayerController)getPlayerById(player_id);
            receive_player.ListMelds[meld_index].Add(card);
            CardItemController card_item = null;

            var card_position = receive_player.CardsArea3.transform.position;
            int receive_player_client_position = ListPlayers.IndexOf(receive_player);
            if (receive_player_client_position == 1 || receive_player_client_position == 3)
                card_position += GameConfigs.CardOnBoardOffsetY * (receive_player.ListMelds.Count / 2f);

            // The new card goes after the meld's last card: column meld_index + Count - 1 with the
            // card already added.
            var position = card_position - GameConfigs.CardOnBoardOffsetY * meld_index +
                GameConfigs.CardOnBoardOffset * (meld_index + receive_player.ListMelds[meld_index].Count - 1);

            // The local sender moves the real hand card; for another sender a fresh item from the
            // next CardsUsedCount slot is shown face up and moved from where that item is.
            if (TurnPlayer.Id == Mine.Id) {
                card = TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);
                card_item = TurnPlayer.ListCardItems[card.Index];
                // Depth is 30 + 5 per meld index plus the meld's card count, so the card lies
                // above the cards of its meld.
                card_item.setDepth(
                    30 + 5 * meld_index + receive_player.ListMelds[meld_index].Count);
                card_item.onZoomOut(0.25f);
                card_item.Opened = true;

                TurnPlayer.ListCards.Remove(card);
                TurnPlayer.onSortCards();
            } else {
                card_item = TurnPlayer.ListCardItems[TurnPlayer.CardsUsedCount++];
                card_item.show(card.SpriteName, true);
                card_item.setDepth(
                    30 + 5 * meld_index + receive_player.ListMelds[meld_index].Count);
            }

            card_item.onMoveCard(card_item.transform.position, position, 0.25f);
        }
    }

    /// <summary>
    /// Shows the end of a round: the first player with rank 0 is the winner, every other player
    /// plays the pay effect toward them and shows a result, balances are updated, and after the
    /// wait the board returns to waiting.
    /// </summary>
    public System.Collections.IEnumerator onEndGame(OperationResponse operation_response) {
        // update balance
        int[] rank_in_boards = (int[])operation_response[1];
        long[] balances = (long[])operation_response[2];
        long[] result_balances = (long[])operation_response[3];
        // All arrays are indexed in getPlayerByIndex order.
        long[] chips = (long[])operation_response[4];

        int wait_time = 0;

        // set win deal text
        BasePlayerController max_player = null;
        for (int i = 0; i < rank_in_boards.Length; i++) {
            if (rank_in_boards[i] == 0) {
                max_player = getPlayerByIndex(i);
                max_player.setResult(rank_in_boards[i], result_balances[i]);
                break;
            }
        }

        if (max_player != null) {
            // The 5 s wait only applies when a winner exists; with no rank 0 player results are
            // skipped and the wait is 0.
            wait_time = 5;
            for (int i = 0; i < rank_in_boards.Length; i++) {
                var player = (PhomPlayerController)getPlayerByIndex(i);
                player.CardPoint.SetActive(false);
                if (player.Id == max_player.Id)
                    continue;
                player.MoneyEffect.onPay(max_player.gameObject.transform.position);
                player.setResult(rank_in_boards[i], result_balances[i]);
            }
        }

        ListCardsArea.SetActive(false);

        setPlayerBalances(balances, chips);

        // Viewing state is read before the wait, so a status change during the wait does not
        // change whether onWait runs.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        yield return new WaitForSeconds(wait_time);
        if (!viewing)
            onWait();
    }
}
