/*
 * Fills one history row. Each per-cell bet becomes a line that names the cell by casting its index
 * to TypeCell, and the first three shake values are shown one per line as TypeCell names, so
 * result_shake needs at least three entries.
 */
using UnityEngine;

public class TccItemHistory : MonoBehaviour
{
    public UILabel
        lblTurnId;

    public UILabel
       lblTime;

    public UILabel
       lblBet;

    public UILabel
        lblCellBet;

    public UILabel
        lblResult;

    public UILabel
        lblX2X3;

    public UILabel
        lblReward;



    public void show(string turn_id,  string time, long bet, long[] cell_bet , int[] result_shake, string x2x3 , long reward)
    {
        lblTurnId.text = turn_id;
        lblTime.text = time;
        lblBet.text = AppUtils.FormatMoney(bet);
        string cellResult = string.Empty;
        for (int i = 0; i < cell_bet.Length; i++)
        {
            cellResult += string.Format("{0} : {1}\n", ((TypeCell)i).ToString() , AppUtils.FormatMoney(cell_bet[i]));
        }
        lblCellBet.text = cellResult;
        lblResult.text = string.Format("{0}\n{1}\n{2}", (TypeCell)result_shake[0], (TypeCell)result_shake[1], (TypeCell)result_shake[2]);
        lblX2X3.text = x2x3;
        lblReward.text = AppUtils.FormatMoney(reward, false);
    }
}
