/*
 * Drives the three-card board on the client: it turns server responses into seat, bet, card and
 * pot visuals, and sends the local player's pot, bet and ready actions back through MessageSender.
 * onBoardInfosResponse rebuilds the whole table for the current sub-status when a board snapshot
 * arrives. onTurn applies one sub-status change at a time: pooling, pooled, betting, bet change,
 * card opening, finished and pot settlement. Both paths share SubStatus and CanPooled, which gate
 * the click handlers, and they read the auto flags that getDataAuto loads from PlayerPrefs.
 * onEndGame runs as a coroutine: it pays out, clears the pot icons, and sends ready again when
 * auto-play is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;

public class BaCayBoardController : BaseBoardController
{
    public GameObject btnBet;
    public GameObject btnOpenAll;
    public GameObject btnPooled;

    public UISprite sprNoti;

    public UILabel lblSubStatus;

    /// <summary>
    /// True while the local seated player may still pay into the pot. onPooledClick sends nothing
    /// while it is false, and it turns false once the server reports this player's own POOLED turn.
    /// </summary>
    private bool CanPooled;

    /// <summary>
    /// Last sub-status taken from a snapshot or a turn. onPlayerClickCard only opens cards while it
    /// equals OPEN_CARD.
    /// </summary>
    private BaCayStatus SubStatus { get; set; }

    /// <summary>
    /// Mirrors of the three UI toggles, loaded per board by getDataAuto and set by setStateAuto.
    /// They make onTurn and onEndGame act without a click.
    /// </summary>
    private bool IsAutoPlay;
    private bool IsAutoPooled;
    private bool IsMaxBet;
    public UIToggle AutoPlay;
    public UIToggle AutoPooled;
    public UIToggle MaxBet;

    /// <summary>
    /// Lets onBoardInfosResponse start the invite tutorial only on the first snapshot after init
    /// where the local player is not viewing.
    /// </summary>
    public bool checkTutorial;
    public BaCayTutorial Tutorial;

    /// <summary>
    /// Base names of the PlayerPrefs entries; the stored key appends the local player's id, e.g.
    /// AutoPlayBacay-42 for id 42. setStateAuto switches on these same literal strings, so changing
    /// one here also needs its case label changed.
    /// </summary>
    private string KEY_AUTO_PLAY = "AutoPlayBacay";
    private string KEY_AUTO_POOLED = "AutoPooledBacay";
    private string KEY_MAX_BET = "MaxBetBacay";

    void Awake()
    {
        GameId = GameCode.BA_CAY;
    }

    protected override void init()
    {
        base.init();
        Inited = true;
        CanPooled = false;
        checkTutorial = true;

    }

    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        getDataAuto();

        // Clears pot markers left from an earlier round before the snapshot re-applies them.
        foreach (int player_id in ListPlayerIds)
        {
            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(player_id);
            player.AvaPooled.SetActive(false);
            player.IconResultPooled.SetActive(false);
        }

        // The sub-status comes from entry 21 and is compared with >= below. A later stage
        // therefore also runs every earlier block, in enum order, and each block overrides what
        // the previous one showed.
        SubStatus = (BaCayStatus)(int)operation_response[(byte)21];

        // Everything is hidden first, so each block below only turns on what its stage needs.
        btnBet.SetActive(false);
        sprNoti.gameObject.SetActive(false);
        btnOpenAll.SetActive(false);
        btnPooled.SetActive(false);
        lblSubStatus.gameObject.SetActive(false);
        ListCardsArea.SetActive(false);

        if (Mine.Status != PlayerStatus.VIEWING)
        {
            CanPooled = true;
        }


        if (SubStatus >= BaCayStatus.POOLING)
        {
            sprNoti.gameObject.SetActive(true);

            // Entry 25 holds the ids already in the pot and entry 26 the stake per player.
            List<int> list_player_pooled = new List<int>((int[])operation_response[(byte)25]);
            long value_pooled = (long)operation_response[(byte)26];

            doSetPooled(list_player_pooled);

            btnPooled.SetActive(true);

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                // A seated player who has already paid into the pot cannot pay again.
                CanPooled = !list_player_pooled.Contains(Mine.Id);

                // The pot label shows stake times number of payers, e.g. 1000 with 3 payers ends
                // at 3000.
                if (list_player_pooled.Any(x => x == Mine.Id))
                    UpdateTextPooled("lblTotal", value_pooled, list_player_pooled.Count);
            }
        }
        if( SubStatus >= BaCayStatus.BETTING )
        {
            // Once betting has started the pot notice no longer applies, so it is hidden again.
            sprNoti.gameObject.SetActive(false);

            long[] bets = (long[])operation_response[(byte)22];
            doSetBet(bets, false);

            ListCardsArea.SetActive(false);

            // The bet button is offered only to a seated non-owner who still has a positive amount
            // left to bet, and only while betting is the current stage.
            if (Mine.Status != PlayerStatus.VIEWING && SubStatus == BaCayStatus.BETTING && Owner.Id != Mine.Id && getMaxCanBet() > 0)
                btnBet.SetActive(true);
        }
        if (SubStatus >= BaCayStatus.OPEN_CARD)
        {

            for (int i = 0; i < ListPlayerIds.Count; ++i)
            {
                BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;
                // Only the local player's own cards are known (entry 23). Every other player gets
                // face-down cards with an empty sprite and no click handler.
                if (player.Id == Mine.Id)
                {
                    int[] player_cards = (int[])operation_response[(byte)23];
                    player.setCards(player_cards);

                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        // card_index is a fresh local on each pass, so each click callback opens
                        // its own card.
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        if (SubStatus == BaCayStatus.OPEN_CARD)
                            card_item.show(player.ListCards[card_index].SpriteName, false, delegate () { onPlayerClickCard(player_id, card_index); });
                        else
                            card_item.show(player.ListCards[card_index].SpriteName, false, null);
                    }
                }
                else
                {
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.show(string.Empty, false, null);
                    }
                }
            }
            // Cards snap into place without the deal animation, because this is a rebuild rather
            // than a new deal.
            StartCoroutine(doDealCards(false));

            if (SubStatus == BaCayStatus.OPEN_CARD)
            {
                btnOpenAll.SetActive(false);
            }

        }

        if (SubStatus == BaCayStatus.FINISHED)
        {
            // Entry 24 holds each player's cards in ListPlayerIds order. Each player's reveal runs
            // as its own coroutine.
            int[][] cards = (int[][])operation_response[(byte)24];
            BacayType[] types = (BacayType[])operation_response[(byte)25];

            for (int i = 0; i < cards.Length; ++i)
            {
                StartCoroutine(doOpenAllCard(i, cards[i]));
            }

        }
        if (SubStatus == BaCayStatus.CALCULATE_POOLED)
        {
            Dictionary<int, long> result_pooled = (Dictionary<int, long>)operation_response[(byte)32];

            // An empty result means nobody paid into the pot. Returning here also skips the
            // tutorial check at the end of this method.
            if (result_pooled.Count <= 0)
                return;

            // The winner is the first entry whose amount equals the largest. With {3:500, 7:900}
            // it is player 7; on a tie, the entry enumerated first wins.
            int player_id = result_pooled.FirstOrDefault(x => x.Value == result_pooled.Values.Max()).Key;

            int[] win_rank_in_boards = (int[])operation_response[(byte)24];
            long[] win_balances = (long[])operation_response[(byte)33];

            Vector3 end_position = getPlayerById(player_id).gameObject.transform.position;

            // Every player who paid sends chips to the winner's position.
            foreach (BasePlayerController player in ListPlayers)
            {
                if (result_pooled.ContainsKey(player.Id))
                    player.MoneyPooledEffect.onPay2(Vector3.zero, end_position);
            }

            BaCayPlayerController playerWin = (BaCayPlayerController)getPlayerById(player_id);
            playerWin.IconResultPooled.SetActive(true);
            UpdateTextPooled("lblTotal", 0, 0);
            btnPooled.SetActive(false);
        }
        if (Mine.Status != PlayerStatus.VIEWING && checkTutorial)
        {
            checkTutorial = false;
            Tutorial.StartInviteTutorial(ListPlayers);
            Tutorial.IsStart = false;

        }
    }

    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);
        CanPooled = true;
    }

    public override void onTurn(OperationResponse operation_response)
    {
        base.onTurn(operation_response);

        btnBet.SetActive(false);
        sprNoti.gameObject.SetActive(false);
        btnOpenAll.SetActive(false);
        lblSubStatus.gameObject.SetActive(false);

        // Entry 1 carries the sub-status; what the remaining entries mean depends on it.
        BaCayStatus status = (BaCayStatus)(int)operation_response[(byte)1];

        if (status == BaCayStatus.POOLED)
        {
            sprNoti.gameObject.SetActive(true);
            lblSubStatus.gameObject.SetActive(true);

            int player_id = (int)operation_response[(byte)2];
            long value_pooled = (long)operation_response[(byte)3];
            int number_player_pooled = (int)operation_response[(byte)4];
            long new_balance = (long)operation_response[(byte)5];

            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(player_id);

            // Pot label, balance and avatar marker change in the effect's callback, so they update
            // when the chips reach the pot rather than when the message arrives.
            player.MoneyPooledEffect.onPooled(player.transform.position, Vector3.zero, delegate ()
            {
                UpdateTextPooled("lblTotal", value_pooled, number_player_pooled);
                player.setBalance(new_balance);
                player.AvaPooled.SetActive(true);
            });

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                // CanPooled is closed by the server's report of this player's own payment, not by
                // the click itself.
                if (player_id == Mine.Id) CanPooled = false;

            }

        } 
        else if (status == BaCayStatus.POOLING)
        {
            // Releases the tutorial's second step, which waits for IsStart to become true.
            Tutorial.IsStart = true;
            sprNoti.gameObject.SetActive(true);

            SubStatus = status;

            int timer = (int)operation_response[(byte)2];
            doStartTurnTimer(null, timer);

            showSubStatus(BaCayStatus.POOLING);

            btnPooled.SetActive(true);

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                // A spectator never gets to pay into the pot.
                CanPooled = true;
            }
            else
            {
                CanPooled = false;
            }

            // Auto-pot sends the payment immediately. This comes after CanPooled is set, so
            // onPooledClick does not block it.
            if (IsAutoPooled)
            {
                onPooledClick();
            }

        }
        else if (status == BaCayStatus.BETTING)
        {
            sprNoti.gameObject.SetActive(false);
            SubStatus = status;

            int timer = (int)operation_response[(byte)2];
            long[] bets = (long[])operation_response[(byte)3];

            doStartTurnTimer(null, timer);
            doSetBet(bets, true);

            if (Mine.Status != PlayerStatus.VIEWING && Owner.Id != Mine.Id && getMaxCanBet() > 0)
            {
                // With max-bet on, the largest allowed bet is sent at once instead of showing the
                // button. The guard above already ensures that amount is positive.
                if (IsMaxBet)
                {
                    onBetValueChange(getMaxCanBet());
                }
                else
                {
                    btnBet.SetActive(true);
                }
            }
   
            showSubStatus(BaCayStatus.BETTING);

            ListCardsArea.SetActive(false);
        }
        else if (status == BaCayStatus.CHANGE_BET)
        {
            int player_id = (int)operation_response[(byte)2];
            long bet_value = (long)operation_response[(byte)3];
            // Entry 4 is the owner's new total bet. It lowers what getMaxCanBet allows, so the
            // button check below is repeated against it.
            Owner.Bet = (long)operation_response[(byte)4];

            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(player_id);
            player.Bet = bet_value;
            player.onBet();
            if (Mine.Status != PlayerStatus.VIEWING && Owner.Id != Mine.Id && getMaxCanBet() > 0)
                 btnBet.SetActive(true);
 
        }
        else if (status == BaCayStatus.OPEN_CARD)
        {
            SubStatus = status;
            int timer = (int)operation_response[(byte)2];
            doStartTurnTimer(null, timer);

            for (int i = 0; i < ListPlayerIds.Count; ++i)
            {
                BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;
                if (player.Id == Mine.Id)
                {
                    // Entry 3 holds the local player's own cards for the new deal.
                    int[] player_cards = (int[])operation_response[(byte)3];
                    player.setCards(player_cards);

                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
						// init resets each card before it is shown again for the new deal.
						card_item.init();
                        card_item.show(player.ListCards[card_index].SpriteName, false, delegate () { onPlayerClickCard(player_id, card_index); });

                    }
                }
                else
                {
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
						card_item.init();
                        card_item.show(string.Empty, false, null);
                    }
                }
            }

            StartCoroutine(doDealCards(true));

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                btnOpenAll.SetActive(false);
            }
                // The bet slider is closed because betting is over once cards are dealt.
                GameController.Instance.PopupSlider.gameObject.SetActive(false);   


            showSubStatus(BaCayStatus.OPEN_CARD);

        }
        else if (status == BaCayStatus.FINISHED)
        {
            SubStatus = status;
            int[][] cards = (int[][])operation_response[(byte)2];
            BacayType[] types = (BacayType[])operation_response[(byte)3];

            // The loop runs over ListPlayerIds.Count, so cards must hold one array per player in
            // that order.
            for (int i = 0; i < ListPlayerIds.Count; ++i)
            {
                StartCoroutine(doOpenAllCard(i, cards[i]));
            }

        }
        else if (status == BaCayStatus.CALCULATE_POOLED)
        {
            SubStatus = status;
            Dictionary<int, long> result_pooled = (Dictionary<int, long>)operation_response[(byte)2];

            // With nobody in the pot, only the label and button are reset.
            if (result_pooled.Count <= 0)
            {
                UpdateTextPooled("lblTotal", 0, 0);
                btnPooled.SetActive(false);
                return;
            }

            int player_id = result_pooled.FirstOrDefault(x => x.Value == result_pooled.Values.Max()).Key;

            long[] win_balances = (long[])operation_response[(byte)4];

            Vector3 end_position = getPlayerById(player_id).gameObject.transform.position;

            // This path moves chips with onPooled and no callback, whereas the snapshot path uses
            // onPay2.
            foreach (BasePlayerController player in ListPlayers)
            {
                if (result_pooled.ContainsKey(player.Id))
                    player.MoneyPooledEffect.onPooled(Vector3.zero, end_position, null);
            }

            BaCayPlayerController playerWin = (BaCayPlayerController)getPlayerById(player_id);
            playerWin.IconResultPooled.SetActive(true);
            UpdateTextPooled("lblTotal", 0, 0);
            btnPooled.SetActive(false);


        }

    }

    /// <summary>
    /// Applies bets by index, so bets[i] belongs to ListPlayerIds[i]. The owner's Bet is stored
    /// too, but its chip effect is not shown. effect chooses whether the chips animate.
    /// </summary>
    private void doSetBet(long[] bets, bool effect)
    {
        for (int i = 0; i < ListPlayerIds.Count; ++i)
        {
            BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
            player.Bet = bets[i];
            if (player.Id != Owner.Id)
                player.onBet(effect, true);
        }
    }

    /// <summary>
    /// Shows the pot marker for every id in ids.
    /// </summary>
    private void doSetPooled(List<int> ids)
    {
        foreach (int id in ids)
        {
            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(id);
            player.AvaPooled.SetActive(true);
        }
    }

    /// <summary>
    /// With effect, deals three rounds of one card per player from the table centre, 0.15 s apart,
    /// then fans the cards out. Four players take 12 × 0.15 = 1.8 s, plus 0.5 s before sorting.
    /// Without effect, cards go straight to their final position and rotation.
    /// </summary>
    private IEnumerator doDealCards(bool effect)
    {
        ListCardsArea.SetActive(true);
        if (effect)
        {
            for (int i = 0; i < ListPlayerIds.Count; ++i)
            {
                BasePlayerController player = getPlayerByIndex(i);
                player.CardsArea.SetActive(true);
            }

            // Three rounds, one per card slot, so every player needs at least three card items.
            for (int j = 0; j < 3; ++j)
            {
                for (int i = 0; i < ListPlayerIds.Count; ++i)
                {
                    BasePlayerController player = getPlayerByIndex(i);
                    CardItemController card_item = player.ListCardItems[j];
					card_item.init();
                    Vector3 end_position = player.CardsArea.transform.position;
                    if (player.Id == Mine.Id)
                    {
                        card_item.onMoveCard(Vector3.zero, end_position, 0.3f, true);
                        // Opened is reset so AllCardOpened stays false until the player flips
                        // every card.
                        card_item.Opened = false;
                        SoundController.play(SoundController.Instance.DealCard);
                    }
                    else
                        card_item.onMoveCard(Vector3.zero, end_position, 0.3f, true);

                    yield return new WaitForSeconds(0.15f);
                }
            }

            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < ListPlayerIds.Count; ++i)
            {
                BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
                foreach (CardItemController card_item in player.ListCardItems)
                {
                    int card_index = player.ListCardItems.IndexOf(card_item);
                    // Positions come from GameConfigs by slot index, so every player's hand uses
                    // the same layout.
                    Vector3 position = GameConfigs.BaCayCardPositions[card_index];
                    card_item.onSortCard(position);
                }
            }
        }
        else
        {
            for (int i = 0; i < ListPlayerIds.Count; ++i)
            {
                BasePlayerController player = getPlayerByIndex(i);
                player.CardsArea.SetActive(true);
                foreach (CardItemController card_item in player.ListCardItems)
                {
                    int card_index = player.ListCardItems.IndexOf(card_item);
                    Vector3 position = GameConfigs.BaCayCardPositions[card_index];
                    Quaternion rotation = GameConfigs.BaCayCardRotations[card_index];

                    card_item.onSortCardNotEffect(position, rotation);
                }
            }
            yield return null;
  
        }
             // Hides the shared deck area once dealing has finished.
             ListCardsArea.SetActive(false);
    }

    /// <summary>
    /// Flips one of the local player's cards. Clicks for other players, or outside OPEN_CARD, are
    /// ignored.
    /// </summary>
    private void onPlayerClickCard(int player_id, int card_index)
    {

        if (player_id != Mine.Id || SubStatus != BaCayStatus.OPEN_CARD)
            return;

        BaCayPlayerController player = (BaCayPlayerController)getPlayerById(player_id);
        player.ListCardItems[card_index].onOpenCard(0.22f, 0f);

        SoundController.play(SoundController.Instance.ClickCard);

        if (player.AllCardOpened)
        {
            // The point is the sum of rank+1 over the cards, reduced to 1..10. Ranks 0, 4 and 8
            // give 1+5+9 = 15, then (15−1) % 10 + 1 = 5; a sum of 20 gives 10.
            int point = 0;
            foreach (CCard card in player.ListCards)
                point += (int)card.Rank + 1;
            point = ((point - 1) % 10) + 1;

            player.lblCardPoint.text = point.ToString() + " " + Config.GetText("TXT_POINT");
            player.CardPoint.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the button and opens the shared slider, bounded by the board bet and getMaxCanBet. The
    /// chosen value arrives in onBetValueChange.
    /// </summary>
    public void onBetClick()
    {
        btnBet.SetActive(false);
        GameController.Instance.PopupSlider.show(this.Bet, getMaxCanBet(), (this.Bet), onBetValueChange);
    }

    /// <summary>
    /// Only sends a request; the pot state changes when the server answers with a POOLED turn.
    /// </summary>
    public void onPooledClick()
    {
        if (CanPooled)
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data[(byte)21] = BaCayStatus.POOLED;
            MessageSender.MTurn(data);
        }
    }

    private void onBetValueChange(long bet_value)
    {
        // A zero value sends nothing.
        if (bet_value == 0)
            return;
        
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data[(byte)1] = bet_value;
        data[(byte)21] = BaCayStatus.CHANGE_BET;
        MessageSender.MTurn(data);
    }

    /// <summary>
    /// Statuses other than the three listed keep the previous text, but still replay the fade and
    /// slide tweens from the start.
    /// </summary>
    private void showSubStatus(BaCayStatus status)
    {
        if (status == BaCayStatus.POOLING)
        {
            lblSubStatus.text = Config.GetText("TXT_BA_CAY_POOLED");
        }
        else if (status == BaCayStatus.BETTING)
        {
            lblSubStatus.text = Config.GetText("TXT_BA_CAY_BETTING");
        }
        else if (status == BaCayStatus.OPEN_CARD)
        {
            lblSubStatus.text = Config.GetText("TXT_BA_CAY_OPEN_CARD");
        }

        lblSubStatus.gameObject.SetActive(true);

        TweenAlpha tweenAlpha = lblSubStatus.gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();

        TweenPosition tweenPosition = lblSubStatus.gameObject.GetComponent<TweenPosition>();
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
    }

    /// <summary>
    /// Reveals one player's cards at the end of the round and then pops up the point. It is skipped
    /// when the point is already shown, which happens after the local player has opened every card
    /// by hand.
    /// </summary>
    private IEnumerator doOpenAllCard(int player_index, int[] cards)
    {
        BaCayPlayerController player = (BaCayPlayerController)getPlayerById(ListPlayerIds[player_index]);
        player.setCards(cards);

        if (!player.CardPoint.activeSelf)
        {

            int order = 0;
            int point = 0;
            foreach (CCard card in player.ListCards)
                point += (int)card.Rank + 1;
            point = ((point - 1) % 10) + 1;

            player.lblCardPoint.text = point.ToString() + " " + Config.GetText("TXT_POINT");

            foreach (CardItemController card_item in player.ListCardItems)
            {
                if (!card_item.Opened)
                {
                    int card_index = player.ListCardItems.IndexOf(card_item);
                    card_item.show(player.ListCards[card_index].SpriteName, false, null);
                    card_item.onOpenCard(0.22f, 0f);
                    order = order + 1;
                    SoundController.play(SoundController.Instance.DealCard);
                    // Waits grow with each card: three unopened cards wait 0.22, 0.44 and 0.66 s,
                    // then 0.44 s more pass before the point appears.
                    yield return new WaitForSeconds((float)0.22 * order);
                }
            }
            yield return new WaitForSeconds((float)0.22 * (order - 1));
            player.CardPoint.SetActive(true);
            TweenScale tween = player.CardPoint.GetComponent<TweenScale>();
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    /// <summary>
    /// All arrays are indexed like ListPlayerIds. A non-owner with WIN, SAP_DE or YELLOW_GREEN gets
    /// chips moving to their own seat; any other non-owner sends chips to the owner. The owner only
    /// gets its result.
    /// </summary>
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        int[] rank_in_boards = (int[])operation_response[(byte)1];
        long[] balances = (long[])operation_response[(byte)2];
        long[] result_balances = (long[])operation_response[(byte)3];
        long[] chips = (long[])operation_response[(byte)4];

        for (int i = 0; i < rank_in_boards.Length; ++i)
        {
            BasePlayerController player = getPlayerById(ListPlayerIds[i]);
            if (ListPlayerIds[i] != Owner.Id)
            {
                if (rank_in_boards[i] == (int)BacayResult.WIN || rank_in_boards[i] == (int)BacayResult.SAP_DE || rank_in_boards[i] == (int)BacayResult.YELLOW_GREEN)
                {
                    /* Effect Money Run to Current Player */
                    player.MoneyEffect.onMove(player.gameObject.transform.position);

                }
                else
                {
                    /* Effect Money Run to Owner Player */
                    player.MoneyEffect.onMove(Owner.gameObject.transform.position);

                }

            }
            player.setResult(rank_in_boards[i], result_balances[i]);

        }
        setPlayerBalances(balances, chips);

        ListCardsArea.SetActive(false);


        // Viewing status is read before the 4 s pause. After the pause, onWait is skipped for a
        // spectator.
        bool viewing = (Mine.Status == PlayerStatus.VIEWING);

        yield return new WaitForSeconds(4);
        if (!viewing)
            onWait();

        foreach (BasePlayerController player in this.ListPlayers)
        {
            BaCayPlayerController _player = (BaCayPlayerController)player;
            _player.AvaPooled.SetActive(false);
            _player.IconResultPooled.SetActive(false);
        }
        // Auto-play sends ready right away and hides the manual ready button.
        if (IsAutoPlay)
        {
            MessageSender.MReady(true);
            this.GeneralBoardController.btnReady.SetActive(false);
        }
    }

    /* HELPER FUNCTION */
    public long getMaxCanBet()
    {
        // Caps the bet at eight times the board bet, the player's balance, and the owner's
        // uncommitted balance. Example: board bet 100 gives 800, balance 500 caps it to 500, minus
        // own bet 100 gives 400, and owner balance 1000 with bet 700 caps it to 300.
        long maxCanBet = Bet * 8;
        if (maxCanBet > MinePlayer.Balance)
            maxCanBet = MinePlayer.Balance;

        maxCanBet = maxCanBet - MinePlayer.Bet;


        if (maxCanBet > Owner.Balance - Owner.Bet)
            maxCanBet = Owner.Balance - Owner.Bet;

        return maxCanBet;
    }
    /// <summary>
    /// Loads the three flags and pushes them into the toggles. Each flag is false unless its stored
    /// entry belongs to this board and the board is PLAYING.
    /// </summary>
    public void getDataAuto()
    {
   
        IsAutoPlay = getStateAuto(KEY_AUTO_PLAY);
        AutoPlay.value = IsAutoPlay;
        IsAutoPooled = getStateAuto(KEY_AUTO_POOLED);
        AutoPooled.value = IsAutoPooled;
        IsMaxBet = getStateAuto(KEY_MAX_BET);
        MaxBet.value = IsMaxBet;
    }
    public void onAutoPlayCheck()
    {
       
        setStateAuto(KEY_AUTO_PLAY);
    }
    public void onAutoPooledCheck()
    {
        setStateAuto(KEY_AUTO_POOLED);
    }
    public void onMaxBetCheck()
    {
        setStateAuto(KEY_MAX_BET);
    }

    /// <summary>
    /// Stores the opposite of the toggle's value at call time, together with the board id. A toggle
    /// reading true stores State False.
    /// </summary>
    public void setStateAuto(string key)
    {
           
        AutoPlayData data = new AutoPlayData();

        data.BoardId = Id.ToString();

        switch (key)
        {
            case "AutoPlayBacay":
                 bool tmpAutoPlay = AutoPlay.value;
                 if (tmpAutoPlay == true)
                 {
                     IsAutoPlay = false;
                 }
                 else
                 {
                     IsAutoPlay = true;
                 }
                 data.State = IsAutoPlay.ToString();
                break;
            case "AutoPooledBacay":
                bool tmpAutoPooled = AutoPooled.value;
                if (tmpAutoPooled == true)
                {
                    IsAutoPooled = false;
                }
                else
                {
                    IsAutoPooled = true;
                }
                data.State = IsAutoPooled.ToString();
                break;
            case "MaxBetBacay":
                 bool tmpMaxBet = MaxBet.value;
                 if (tmpMaxBet == true)
                 {
                     IsMaxBet = false;
                 }
                 else
                 {
                     IsMaxBet = true;
                 }
                 data.State = IsMaxBet.ToString();
                 break;
        }

        // The JSON goes under key-MineId, the same key getStateAuto and clearAuto build.
        string array_key = String.Format("{0}-{1}", key, Mine.Id) ;  
        PlayerPrefs.SetString(array_key, JsonMapper.ToJson(data));

    }

    /// <summary>
    /// An entry from another board is overwritten with an empty string, and one read while the
    /// board is not PLAYING is deleted; both cases return false.
    /// </summary>
    public bool getStateAuto(string key)
    {
        string array_key = String.Format("{0}-{1}", key, Mine.Id);

        string JsonData = PlayerPrefs.GetString(array_key, string.Empty);
        if (JsonData != string.Empty) 
        {
            AutoPlayData data = JsonMapper.ToObject<AutoPlayData>(JsonData);
            /* kiem tra tableid phai giong voi tableid da luu */
            string boardId = data.BoardId;
            string State = data.State;
            // State is compared with "True", the text bool.ToString produces in setStateAuto.
            if ((boardId.Equals(Id.ToString()))) {
                //kiêm tra có nên lây giá trị đó lên  khi bàn chơi kết thúc hay không
                if ((Status == BoardStatus.PLAYING))
                {
                    return (State.Equals("True")) ? true : false;
                }
                else
                {
                    clearAuto(array_key);
                    return false;
                }
               
            }
            else
            {
                PlayerPrefs.SetString(array_key, string.Empty);
                return false;
            }
        }
        else
        {
            return false;
        }
       
    }
    /// <summary>
    /// An empty key deletes all three entries for the local player; any other key is deleted as
    /// given.
    /// </summary>
    public void clearAuto(string key = "")
    {
        if (key == string.Empty)
        {
            PlayerPrefs.DeleteKey(String.Format("{0}-{1}", KEY_AUTO_PLAY, Mine.Id));
            PlayerPrefs.DeleteKey(String.Format("{0}-{1}", KEY_AUTO_POOLED, Mine.Id));
            PlayerPrefs.DeleteKey(String.Format("{0}-{1}", KEY_MAX_BET, Mine.Id));
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
    /// <summary>
    /// Counts the label from value×(n−1) up to value×n. Value 1000 with n 3 runs from 2000 to 3000;
    /// the default n 0 runs from −value to 0.
    /// </summary>
    public void UpdateTextPooled(string game_object, long value_pooled, int number_player = 0)
    {
        Transform transform = btnPooled.transform.FindChild(game_object);
        UILabel text = transform.GetComponent<UILabel>();
        if (text != null)
        {
            Utils.effectChangeNumber(value_pooled * (number_player - 1), value_pooled * (number_player), text);
        }
    }

}

/// <summary>
/// JSON shape that setStateAuto writes and getStateAuto reads with LitJson. Both fields are
/// strings, and State holds True or False.
/// </summary>
public class AutoPlayData
{
    public string BoardId;
    public string State;

}
