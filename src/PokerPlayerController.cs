/*
 * Drives one seat's poker-specific display on top of BasePlayerController: floating money texts, a
 * staged chip-move animation, blind icons, the hand-rank label and the end-of-hand banner. Money
 * texts are pooled in listItemTextPlus, and an inactive entry is reused before a new child is
 * created under listTextPlusMoney. onBet reads the board from GameController.CurrentBoard and
 * compares a first bet with the board's bet to pick an effect type for ChipEffect. setStatusWin
 * and setResult both fill the EndGameEffect label, play the win or lose sound only for the local
 * player's seat, and replay its TweenScale.
 */
#region Using Directives

using System.Collections.Generic;
using UnityEngine;

#endregion

public class PokerPlayerController : BasePlayerController {
    public GameObject CardType;
    public GameObject iconBB;
    public GameObject iconSB;
    public UILabel lblCardType;
    public UILabel lblStatusPlayer;
    public List<TweenPosition> listTwpMove;
    public GameObject listTextPlusMoney;
    public GameObject itemPlusMoney;

    /// <summary>
    /// Entries are only ever added, never removed; an entry counts as free when it is inactive in
    /// the hierarchy.
    /// </summary>
    public List<GameObject> listItemTextPlus = new List<GameObject>();

    /// <summary>
    /// Takes the first pooled label that is inactive in the hierarchy, or, if there is none, clones
    /// itemPlusMoney and names it by its pool position (with 2 items the new one is
    /// "textPlusMoney3"). Either way the object ends up active with its UILabel text set to conten.
    /// </summary>
    public void showTextPlusMoney(string conten) {
        GameObject g = null;
        for (int i = 0; i < listItemTextPlus.Count; i++) {
            if (!listItemTextPlus[i].activeInHierarchy) {
                g = listItemTextPlus[i];
                break;
            }
        }
        if (g == null) {
            g = Instantiate(itemPlusMoney);
            g.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
            g.transform.parent = listTextPlusMoney.transform;
            // Setting transform.parent keeps the world scale, so local scale is reset to one to
            // match the container.
            g.transform.localScale = Vector3.one;
            g.SetActive(true);
            g.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(g);
        } else {
            g.SetActive(true);
            g.GetComponent<UILabel>().text = conten;
        }
    }


    /// <summary>
    /// Coroutine that replays each tween in listTwpMove from _from to _to in world space over
    /// timeMove seconds, starting each one timeDelay after the previous. For example, three tweens
    /// with a 0.1 s delay start at 0, 0.1 and 0.2 s, and the coroutine waits one more delay after
    /// the last start.
    /// </summary>
    public System.Collections.IEnumerator effectMoveListChip(Vector3 _to, Vector3 _from, float timeMove, float timeDelay) {
        for (int i = 0; i < listTwpMove.Count; i++) {
            listTwpMove[i].worldSpace = true;
            listTwpMove[i].gameObject.SetActive(true);
            listTwpMove[i].to = _to;
            listTwpMove[i].from = _from;
            listTwpMove[i].duration = timeMove;
            // Resetting before PlayForward makes a tween that already played start again from
            // _from.
            listTwpMove[i].ResetToBeginning();
            listTwpMove[i].PlayForward();
            yield return new WaitForSeconds(timeDelay);
        }
    }
    
    public override void setStatus(PlayerStatus status) {
        base.setStatus(status);
    }

    /// <summary>
    /// Stores bet and picks an effect type: on a first bet, half the board bet gives 1, the full
    /// board bet gives 2, and anything else gives 0. With a board bet of 200 and first_bet true,
    /// 100 gives 1, 200 gives 2 and 150 gives 0. With no current board nothing happens and Bet
    /// keeps its old value.
    /// </summary>
    public void onBet(long bet, bool effect, bool first_bet = false) {
        if (GameController.CurrentBoard != null) {
            // The cast requires the current board to be a PokerBoardController; any other board
            // type throws InvalidCastException.
            PokerBoardController board = (PokerBoardController) GameController.CurrentBoard;
            Bet = bet;
            int type = 0;
            if (Bet == board.Bet / 2 && first_bet) {
                type = 1;
            } else if (Bet == board.Bet && first_bet) {
                type = 2;
            }
            // The animated effect is requested only for type 0 and only when effect is true.
            ChipEffect.onBet(type, Bet, (effect && type == 0), MoneyEffectPosition);
        }
    }

    public void ShowBB() {
        iconBB.SetActive(true);
    }

    public void HideBB() {
        iconBB.SetActive(false);
    }

    public void ShowSB() {
        iconSB.SetActive(true);
    }

    public void HideSB() {
        iconSB.SetActive(false);
    }
    #region REGION: Poker board

    /// <summary>
    /// Shows the CardType panel and sets its label from the Config text for the hand rank. A value
    /// not matched here, such as NONE, leaves the panel shown with its previous text.
    /// </summary>
    public void setCardType(PokerCardType card_type) {
        CardType.SetActive(true);
        if (card_type == PokerCardType.HIGH_CARD) {
            lblCardType.text = Config.GetText("TXT_POKER_HIGH_CARD");
        } else if (card_type == PokerCardType.ONE_PAIR) {
            lblCardType.text = Config.GetText("TXT_POKER_ONE_PAIR");
        } else if (card_type == PokerCardType.TWO_PAIR) {
            lblCardType.text = Config.GetText("TXT_POKER_TWO_PAIR");
        } else if (card_type == PokerCardType.THREE_OF_KIND) {
            lblCardType.text = Config.GetText("TXT_POKER_THREE_OF_KIND");
        } else if (card_type == PokerCardType.STRAIGHT) {
            lblCardType.text = Config.GetText("TXT_POKER_STRAIGHT");
        } else if (card_type == PokerCardType.FLUSH) {
            lblCardType.text = Config.GetText("TXT_POKER_FLUSH");
        } else if (card_type == PokerCardType.FULL_HOUSE) {
            lblCardType.text = Config.GetText("TXT_POKER_FULL_HOUSE");
        } else if (card_type == PokerCardType.FOUR_OF_KIND) {
            lblCardType.text = Config.GetText("TXT_POKER_FOUR_OF_KIND");
        } else if (card_type == PokerCardType.STRAIGHT_FLUSH) {
            lblCardType.text = Config.GetText("TXT_POKER_STRAIGHT_FLUSH");
        }
    }

    /// <summary>
    /// Status 1 shows the POKER_THANG text and -1 the POKER_THUA text, each with its sound only
    /// when this seat is the local player (Id equals Mine.Id). Any other status keeps the old label
    /// text but still shows and replays the effect.
    /// </summary>
    public void setStatusWin(int status) {
        EndGameEffect.SetActive(true);
        if (status == 0) {
        }
        if (status == 1) {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THANG");
            if (Id == Mine.Id) {
                SoundController.play(SoundController.Instance.Win, 1f, 1f);
            }
        }
        if (status == -1) {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THUA");
            if (Id == Mine.Id) {
                SoundController.play(SoundController.Instance.Lose, 1f, 1f);
            }
        }
        // Resetting before PlayForward replays the scale animation from its start each time a
        // result is shown.
        TweenScale ss = EndGameEffect.GetComponent<TweenScale>();
        ss.ResetToBeginning();
        ss.PlayForward();
    }

    #endregion

    #region Result
    /// <summary>
    /// Runs the base result handling first, then hides the hand-rank panel and the card area. Rank
    /// 0 counts as the win and every other rank as a loss, with the same sound and animation
    /// handling as setStatusWin.
    /// </summary>
    public override void setResult(int rank_in_board, long win_balance) {
        base.setResult(rank_in_board, win_balance);
        CardType.SetActive(false);
        CardsArea.SetActive(false);
        EndGameEffect.SetActive(true);

        switch (rank_in_board) {
            case 0:
                EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THANG");
                if (Id == Mine.Id) {
                    SoundController.play(SoundController.Instance.Win, 1f, 1f);
                }
                break;
            default:
                EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THUA");
                if (Id == Mine.Id) {
                    SoundController.play(SoundController.Instance.Lose, 1f, 1f);
                }
                break;
        }
        TweenScale ss = EndGameEffect.GetComponent<TweenScale>();
        ss.ResetToBeginning();
        ss.PlayForward();
    }
    #endregion

    public override void onExit() {
        base.onExit();
    }
}
