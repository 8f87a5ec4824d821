/*
 * Manages one player's hand and on-seat labels for a card game on top of BasePlayerController:
 * sorting and laying out the hand, toggling selection with optional guided auto-selection,
 * revealing cards and showing end-of-round results. Each CCard in ListCards holds its own
 * selection flag and finds its on-screen item in ListCardItems through its Index. Guided selection
 * asks SamRule for a playable group and then selects hand cards by matching Value. onOpenAllCards
 * draws items from CardsUsedCount onward, so that counter keeps growing across calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;

public class SamPlayerController : BasePlayerController
{
    public bool StraightSorted { get; set; }
    public int CardsUsedCount { get; set; }
    public GameObject RemainCardsArea;
    public int RemainCard { get; set; }
    public bool EmptyCards
    {
        // True only at exactly zero; a negative count reads as not empty.
        get { return RemainCard == 0; }
    }

    public GameObject iconRegisterKnock0;
    public GameObject iconRegisterKnock1;

    public UILabel lblRemainCards;
    public override void setStatus(PlayerStatus status)
    {
        base.setStatus(status);
        // The null check lets a seat without a remain-cards area still take status changes.
        if (RemainCardsArea != null)
        {
            RemainCardsArea.SetActive(false);
        }
    }


    public void onSortCards(bool change_sort_type)
    {
        // ListCards is passed by ref and may be replaced, so the loop below reads the sorted
        // order. Each card's slot comes from its sorted position: the third card gets depth 2 and
        // slides to CardsArea plus 2 × CardOnHandOffset over 0.25 s. All selections are cleared.
        SamRule.sortCards(ref ListCards);

        Vector3 firstCardPosition = this.CardsArea.transform.position;

        foreach (CCard card in ListCards)
        {
            card.Selected = false;
            CardItemController item = this.ListCardItems[card.Index];
            int idx = ListCards.IndexOf(card);
            item.setDepth(idx);
            item.onMoveCard(item.gameObject.transform.position, firstCardPosition + (idx * GameConfigs.CardOnHandOffset), 0.25f, true);
        }
    }

    public void onSelectCards(int card_index, bool guide = false)
    {        
        CardItemController item = this.ListCardItems[card_index];
        // Opened items and a missing board are ignored before any click sound plays.
        if (item.Opened || GameController.CurrentBoard == null)
        {
            return;
        }
                
        SoundController.play(SoundController.Instance.ClickCard, 1.0f, 1.0f);

        CCard card = this.ListCards.FirstOrDefault(c => c.Index == card_index);
        SamBoardController board = (SamBoardController)GameController.CurrentBoard;

        // Guidance runs only when selecting a card; deselecting always falls through to a plain
        // toggle.
        if (guide && !card.Selected)
        {
            // An empty board means a leading play, so the tapped card is selected first and then
            // combined with every card already selected.
            if (board.BoardCards == null || board.BoardCards.Count == 0)
            {
                card.Selected = !card.Selected;
                item.onSelectCard(card.Selected);
                
                /*Không có hand đưa lên và đang là chuẩn bị giao đầu --> guide theo trong tay xuống*/
                List<CCard> operators = new List<CCard>();
                foreach (var c in this.ListCards)
                {
                    if (!c.Selected) continue;

                    operators.Add(c);
                }

                // With two or more selected, SamRule may propose a group, which replaces the
                // selection. Otherwise all are cleared and the toggle flips the card from false
                // back to true, leaving only the tapped card selected.
                if (operators.Count > 1)
                {
                    List<CCard> guide_list = SamRule.getCardsCanGamble2(this.ListCards, operators, card);
                    if (guide_list != null)
                    {
                        doSelectGambleCards(guide_list);
                        return;
                    }

                    doUnSelectAllCards();
                    card.Selected = !card.Selected;
                    item.onSelectCard(card.Selected);
                }
            }
            else
            {
                // With cards on the board, SamRule looks for a group containing the tapped card to
                // play against them. If none is found, the tapped card, unselected per the guard
                // above, ends up as the only selection.
                List<CCard> guide_list = SamRule.getCardsCanGamble(board.BoardCards, this.ListCards, card);
                if (guide_list != null)
                {
                    doSelectGambleCards(guide_list);
                    return;
                }
                
                doUnSelectAllCards();

                card.Selected = !card.Selected;
                item.onSelectCard(card.Selected);
            }
        }
        else
        {
            card.Selected = !card.Selected;
            item.onSelectCard(card.Selected);
        }
    }

    /// <summary>
    /// Cards are kept by Value rather than by reference, because the guide list may hold CCard
    /// instances other than those in the hand.
    /// </summary>
    private void doUnSelectAllCards(List<CCard> unless = null)
    {
        foreach (CCard card in this.ListCards)
        {
            if (unless != null)
            {
                CCard selected_card = unless.FirstOrDefault(c => c.Value == card.Value);
                if (selected_card != null) continue;
            }
            card.Selected = false;
            CardItemController item = ListCardItems[card.Index];
            item.onSelectCard(false);
        }
    }

    private void doSelectGambleCards(List<CCard> can_gamble_cards)
    {
        // Cards outside the group are cleared first; group cards are then set selected and
        // redrawn.
        doUnSelectAllCards(can_gamble_cards);
        foreach (CCard can_gameble_card in can_gamble_cards)
        {
            CCard card = this.ListCards.FirstOrDefault(c => c.Value == can_gameble_card.Value);
            card.Selected = true;
            CardItemController item = ListCardItems[card.Index];
            item.onSelectCard(true);
        }
    }

    public void setRankInBoard(int win, int status_lose)
    {
        // Zero shows nothing. Any other value besides 1 and -1 shows the effect with its previous
        // text.
        if (win == 0) return;
        EndGameEffect.SetActive(true);
        RemainCardsArea.SetActive(false);
        if (win == 1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_NHAT");
        }
        else if (win == -1)
        {
            // status_lose picks the loss label: -1 one key, 0 another, anything else a third.
            if (status_lose != -1)
            {
                EndGameEffect.GetComponentInChildren<UILabel>().text =
                    Config.GetText(status_lose == 0 ? "SAM_DEN_LANG" : "SAM_THOI_2");
            }else
            {
                EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_BET");
            }
        }
    }

    public void setResultKnock(bool knock)
    {
        // Both outcomes hide the remain-cards area before setting the label.
        EndGameEffect.SetActive(true);
        RemainCardsArea.SetActive(false);
        if (knock)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_CHAT_SAM");
        }
        else
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_BET");
        }
    }

    public void setResultGambleAllCards(bool win)
    {
        EndGameEffect.SetActive(true);
        if (win)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_TOI_TRANG");
        }
        else
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_CONG");
        }

        // The scale tween restarts from its start, so repeated calls replay the animation.
        TweenScale ts = EndGameEffect.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    public void setResultRemainCard(RemainCardType type)
    {
        EndGameEffect.gameObject.SetActive(true);
        // NONE shows the effect but keeps whatever text it held.
        if (type == RemainCardType.NONE)
        {
            return;
        }
        else if (type == RemainCardType.TWO)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_THOI_2");
        }
        else if (type == RemainCardType.FOUR_OF_KIND)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_THOI_TU_QUY");
        }
        else if (type == RemainCardType.STRAIGHT_PAIR)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("SAM_THOI_DOI_THONG");
        }
    }


    public void onOpenAllCards(int[] card_values, int client_position)
    {
        int depth = 0;

        Vector3 startCardPosition = this.CardsArea.transform.position;
        Vector3 offset = GameConfigs.CardOnBoardOffset2;
        // Seat 1 lays cards leftward: with 5 cards and offset.x 0.3 the first starts 1.5 left of
        // CardsArea and the last lands 0.3 left of it. Seat 2 centres on CardsArea2 with half the
        // count (5 / 2 = 2). Other seats start at CardsArea. The z always comes from CardsArea.
        if (client_position == 1)
        {
            Vector3 pos = this.CardsArea.transform.position;
            startCardPosition = new Vector3(pos.x - offset.x * card_values.Length, pos.y, startCardPosition.z);
        }
        else if (client_position == 2)
        {
            Vector3 pos = this.CardsArea2.transform.position;
            int count1row = card_values.Length / 2;
            startCardPosition = new Vector3(pos.x - offset.x * count1row, pos.y, startCardPosition.z);

        }

        for (int i = 0; i < card_values.Length; i++)
        {
            CCard card = new CCard(GameId, card_values[i], i);
            // Post-increment makes each revealed card take the next unused item.
            CardItemController item = this.ListCardItems[CardsUsedCount++];
            item.show(card.SpriteName, true);
            item.onMoveCard(item.gameObject.transform.position, startCardPosition, 0.25f, true);

            startCardPosition += offset;
            // Rising depth draws each later card above the one before it.
            item.setDepth(depth++);
        }
    }

    public void setRemainCards(bool active)
    {
        // Only other players with a positive count show the area; the label text updates either
        // way.
        RemainCardsArea.SetActive(active && RemainCard > 0 && (Id != Mine.Id));
        lblRemainCards.text = RemainCard.ToString();
    }

    public IEnumerator onRegisterKnock(bool effect)
    {
        // The coroutine positions the final icon by seat index. With effect, icon0 shows for 1 s
        // and hides, then after 0.1 s icon1 appears.
        iconRegisterKnock1.transform.localPosition = GameConfigs.ListIconRegisterKnockPositions[this.ClientPosition];
        if (effect)
        {
            iconRegisterKnock0.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            iconRegisterKnock0.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
        iconRegisterKnock1.SetActive(true);
    }
}
