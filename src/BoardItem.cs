/*
 * Fills one row of a board list from a CBoard: the id, the required bet formatted as money, a
 * shortened name and a "players / max" count. A click on the row runs the callback given to init.
 */
using UnityEngine;

public class BoardItem : MonoBehaviour
{
    public UITexture Bg;
    public UILabel lblId;
    public UILabel lblBet;
    public UILabel lblMaxPlayer;
    public UILabel lblName;
    EndCallback ActionWhenClick;

    public void init(CBoard board_data, EndCallback callback)
    {
        this.setId(board_data.Id);
        this.setBet(board_data.MoneyRequire);
        if (!string.IsNullOrEmpty(board_data.Name))
        {
            // Names longer than 20 characters become their first 17 plus "...", so a 25-character
            // name shows as 20 characters. The shortened name is written back into
            // board_data.Name.
            board_data.Name = board_data.Name.Length > 20 ? board_data.Name.Substring(0, 17) + "..." : board_data.Name;
        }
        setName(string.Format("{0}", board_data.Name));
        setNumPlayer(board_data.NumPlayer, board_data.MaxPlayer);

        ActionWhenClick = callback;
    }

    /// <summary>
    /// NGUI click message; it does nothing until init has stored a callback.
    /// </summary>
    void OnClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
    }

    public void setNumPlayer(int num_player, int max_player)
    {
        lblMaxPlayer.text = num_player + " / " + max_player;
    }

    public void setBet(long bet)
    {
        lblBet.text = AppUtils.FormatMoney(bet);
    }

    public void setName(string name)
    {
        lblName.text = name;
    }
    public void setId(long Id)
    {
        lblId.text = Id.ToString();
    }
}
