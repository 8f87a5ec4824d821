/*
 * Fills one jackpot ranking row with rank, name and formatted balance, and colours the background
 * black for even ranks and white for odd ones.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
public class JPItem : MonoBehaviour
{
    public UISprite Bg;
    public UILabel STT;
    public UILabel Name;
    public UILabel Balance;

    public void SetContent(int stt, string name,long balance)
    {
        STT.text = stt.ToString();
        Name.text = name;
        Balance.text = AppUtils.FormatMoney(balance);
        if (stt%2==0)
        {
            Bg.color = Color.black;
        }
        else
        {
            Bg.color = Color.white;
        }
    }
}
