/*
 * Renders one row of card exchange history: time, type, amount, count and Zen lost as text, plus
 * card serials and codes parsed from a JSON array of PhoneCard objects.
 */
using UnityEngine;
using LitJson;

public class ChangeCardItem : MonoBehaviour
{
    public UILabel lblTime;
    public UILabel lblType;
    public UILabel lblNumber;
    public UILabel lblZenLost;
    public UILabel lblCardCode;
    public UILabel lblAmount;

    public void showText(string time, string type_card, int amount, int number, long zen_lost, string card_code)
    {
        lblTime.text = time;
        lblType.text = type_card;
        lblAmount.text = AppUtils.FormatMoney(amount);
        lblNumber.text = number.ToString();
        lblZenLost.text = AppUtils.FormatMoney(zen_lost);
        var cards = JsonMapper.ToObject<System.Collections.Generic.List<PhoneCard>>(card_code);
        var str = string.Empty;
        for (var i = 0; i < cards.Count; i++)
        {
            // Each card adds a Serial/Mã pair on two lines, and cards are separated by a newline,
            // so two cards give four lines.
            if (i != 0) str += "\n";
            str += string.Format("Serial:{0} \n Mã:{1}", cards[i].CardSerial, cards[i].CardCode);
        }
        lblCardCode.text = str;
    }
}
