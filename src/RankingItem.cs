/*
 * Fills one ranking row with its position, name and formatted balance. The row background
 * alternates: even positions get an empty sprite name, and odd positions get "nen-chat".
 */
using UnityEngine;
using Assets.Kp.Lobby;

public class RankingItem : MonoBehaviour {
    public UISprite Bg;
    public UILabel STT;
    public UILabel Name;
    public UILabel Balance;

    public void SetContent(int stt,string name, long balance) {
        STT.text = stt.ToString();
        Name.text = name;
        Balance.text = AppUtils.FormatMoney(balance,true,string.Empty,string.Empty);
        if(stt % 2 == 0) {
            Bg.spriteName = string.Empty;
        } else {
            Bg.spriteName = "nen-chat";
        }
    }
}
