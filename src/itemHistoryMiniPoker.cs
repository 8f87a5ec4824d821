/*
 * Represents one history row. loadData shows the row and fills it from a server entry laid out as
 * [round id, time text, bet, card indices, win], turning each card index into a sprite name
 * through listNameCard.
 */
using UnityEngine;
using System.Collections.Generic;

public class itemHistoryMiniPoker : MonoBehaviour
{
    public UILabel txPhien;
    public UILabel txTime;
    public UILabel txBet;
    public List<UISprite> listSprResult;
    public string[] listNameCard = { "1_bich", "1_chuon", "1_ro", "1_co", "2_bich", "2_chuon", "2_ro", "2_co", "3_bich", "3_chuon", "3_ro", "3_co", "4_bich", "4_chuon", "4_ro", "4_co", "5_bich", "5_chuon", "5_ro", "5_co", "6_bich", "6_chuon", "6_ro", "6_co", "7_bich", "7_chuon", "7_ro", "7_co", "8_bich", "8_chuon", "8_ro", "8_co", "9_bich", "9_chuon", "9_ro", "9_co", "10_bich", "10_chuon", "10_ro", "10_co", "j_bich", "j_chuon", "j_ro", "j_co", "q_bich", "q_chuon", "q_ro", "q_co", "k_bich", "k_chuon", "k_ro", "k_co" };
    public UILabel txWin;
    public void loadData(object[] data) {
        this.gameObject.SetActive(true);
        txPhien.text = ((long)data[0]).ToString();
        txTime.text = (string)data[1];
        txBet.text = AppUtils.FormatMoney((long)data[2], true);
        int[] arr = (int[])data[3];
        // listSprResult needs at least as many sprites as arr has entries, and each card index
        // must be between 0 and 51.
        for (int i = 0; i < arr.Length; i++)
        {
            listSprResult[i].spriteName = listNameCard[arr[i]];
        }
        txWin.text = AppUtils.FormatMoney((long)data[4], true);
    }
}
