using UnityEngine;

// One row of the Up/Down history popup: a round's session, time, bet, card, note and win.
public class UpDownPopUpHistoryItem : MonoBehaviour
{
    public UISprite Bg;
    public UILabel lblSession;
    public UILabel lblTime;
    public UILabel lblBet;
    public UpDownHistoryItem Card;
    public UILabel lblNote;
    public UILabel lblWin;

    public void SetData(int idx, int session, string time, long bet, int cardNumber, int cardType, string note, long win)
    {
        Bg.enabled = idx % 2 != 0;
        lblSession.text = session.ToString();
        lblTime.text = time;
        lblBet.text = AppUtils.FormatMoney(bet, true);
        Card.SetCard(cardNumber, cardType);
        lblNote.text = note;
        lblWin.text = AppUtils.FormatMoney(win, true);
    }
}
