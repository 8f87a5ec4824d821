/*
 * Fills one gift history row with a number, time and value plus a Gold or Zen suffix.
 */
using UnityEngine;

public class GiftEventHistoryItem : MonoBehaviour {
    public UILabel SttLb;
    public UILabel TimeLb;
    public UILabel ValueLb;
    public UISprite Bg;

    public void SetData(int stt,string time,TypeMoney typeMoney,long value)
    {
        // stt is zero-based, so index 0 shows as 1; even indices get the "nen-chat" background,
        // which makes the rows alternate.
        SttLb.text = (stt + 1).ToString();
        if (stt % 2 != 0) Bg.spriteName = string.Empty;
        else Bg.spriteName = "nen-chat";
        TimeLb.text = time;
        ValueLb.text = AppUtils.FormatMoney(value, true) + (typeMoney == TypeMoney.Gold ? " Gold" : " Zen");
    }
}
