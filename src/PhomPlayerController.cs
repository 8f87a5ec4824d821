/*
 * One seat of a Phom table. PhomBoardController keeps the seat's cards here: the hand (ListCards,
 * NumCard dealt), the discards (ListGambleCards), the cards eaten from the previous player
 * (ListKilledCards, which must end up in melds), the melds shown (ListMelds) and the cards the
 * server offers to send to others' melds. Card items are a pool of 26 per seat: for the local
 * player each hand card has its own item (CCard.Index), for the others items are taken in turn,
 * discards from CardsGambleCount and shown melds and the opened hand from CardsUsedCount.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhomPlayerController : BasePlayerController
{
    public GameObject CardPoint;
    public UILabel lblCardPoint;

    public PhomStatus SubStatus { get; set; }
    public int NumCard { get; set; }
    public int CardsGambleCount { get; set; }
    public int CardsUsedCount { get; set; }

    public List<CCard> ListKilledCards { get; set; }
    public List<CCard> ListGambleCards { get; set; }
    public List<CardItemController> ListKilledCardItems { get; set; }
    public List<CardItemController> ListGambleCardItems { get; set; }
    public List<SendCardData> ListSendCardDatas { get; set; }
    public List<bool> ListSendCardSelected { get; set; }
    public List<List<CCard>> ListMelds { get; set; }

    // Puts the melds first (eaten cards inside them), then the cards near a meld, then the rest,
    // and lays the hand out again with no card selected.
    public void onSortCards()
    {
        PhomRule.sortCards(ref ListCards, ListKilledCards ?? new List<CCard>());
        Vector3 position = CardsArea.transform.position;
        for (int i = 0; i < ListCards.Count; i++)
        {
            ListCards[i].Selected = false;
            CardItemController item = ListCardItems[ListCards[i].Index];
            item.onSelectCard(false);
            item.setDepth(i);
            item.onMoveCard(item.gameObject.transform.position, position + GameConfigs.CardOnHandOffset * i, 0.25f);
        }
    }

    // A tap on a hand card: while cards to send are offered it picks or drops that card's send,
    // while melds are being shown it toggles the card, otherwise it selects that card alone.
    public void onSelectCards(int card_index, PhomStatus sub_status)
    {
        CardItemController item = ListCardItems[card_index];
        CCard card = ListCards.FirstOrDefault(c => c.Index == card_index);
        if (item.Opened || card == null)
            return;
        SoundController.play(SoundController.Instance.ClickCard);

        if (sub_status == PhomStatus.SET_SEND_CARD && ListSendCardDatas != null)
        {
            int send = ListSendCardDatas.FindIndex(data => data.CardValue == card.Value);
            if (send < 0)
                return;
            ListSendCardSelected[send] = !ListSendCardSelected[send];
            card.Selected = ListSendCardSelected[send];
        }
        else if (sub_status == PhomStatus.SET_SHOW_MELD)
        {
            card.Selected = !card.Selected;
        }
        else
        {
            bool selected = !card.Selected;
            foreach (CCard other in ListCards.Where(c => c.Selected))
            {
                other.Selected = false;
                ListCardItems[other.Index].onSelectCard(false);
            }
            card.Selected = selected;
        }
        item.onSelectCard(card.Selected);
    }

    // The place of the seat at the finish: a knock ("ù") for the winner when there was one,
    // otherwise first to last.
    public void onSetRankInBoard(PhomKnockType knock_type, int rank_in_board, bool phom)
    {
        string key;
        if (rank_in_board == 0 && knock_type == PhomKnockType.FULL)
            key = "PHOM_U_TRON";
        else if (rank_in_board == 0 && knock_type == PhomKnockType.NORMAL)
            key = "PHOM_U";
        else
            key = new[] { "PHOM_NHAT", "PHOM_NHI", "PHOM_BA" }.ElementAtOrDefault(rank_in_board) ?? "PHOM_BET";
        showEndText(Localization.Get(key));
    }

    // A player who has no meld to show ("móm").
    public void onNotHaveAnyMeld()
    {
        showEndText(Localization.Get("PHOM_MOM"));
    }

    void showEndText(string text)
    {
        EndGameEffect.SetActive(true);
        EndGameEffect.GetComponentInChildren<UILabel>().text = text;
    }

    // Lays the cards left in another player's hand face up, and, when nobody knocked, shows the
    // points of the hand that decide the places.
    public void onOpenAllCards(int[] card_values, int client_position, bool knocked)
    {
        List<CCard> cards = card_values.Select((value, i) => new CCard(GameId, value, i)).ToList();
        if (Id != Mine.Id)
        {
            Vector3 offset = GameConfigs.CardOnBoardOffset2;
            Vector3 position = CardsArea.transform.position;
            if (client_position == 1)
                position -= offset * cards.Count;
            for (int i = 0; i < cards.Count; i++)
            {
                CardItemController item = ListCardItems[CardsUsedCount++];
                item.show(cards[i].SpriteName, true);
                item.setDepth(i);
                item.onMoveCard(item.gameObject.transform.position, position + offset * i, 0.25f);
            }
        }
        CardPoint.SetActive(!knocked);
        lblCardPoint.text = PhomRule.getRemainCardsSum(cards) + " " + Config.GetText("TXT_POINT");
    }

    // Eating a card shows the amount it won; eating the last card of a round shows "ăn chốt".
    public IEnumerator setResultKilledCard(long win_balance, bool killed_last_round_card)
    {
        IEnumerator effect = setResultSpecialTurn(win_balance);
        effect.MoveNext();
        if (killed_last_round_card)
            EndGameEffect.GetComponentInChildren<UILabel>().text = Localization.Get("PHOM_AN_CHOT");
        yield return effect.Current;
        effect.MoveNext();
    }
}
