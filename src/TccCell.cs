/*
 * Manages one betting cell. It keeps confirmed and pending bet amounts per board slot, in separate
 * arrays for Zen and Gold, and moves money between the pending amounts and the linked TccPlayer's
 * working balance. A click adds the cell's preset amount to the pending bet when the player can
 * cover it; clearCurrentBet returns this board's pending bet, and resetUserBet returns every
 * pending amount. CellMoneyType picks which pair of arrays and which balance each method touches.
 * init must run first because it builds the arrays and wires the click, and setUser must run
 * before a click or clear reaches the player.
 */
using UnityEngine;

public class TccCell : MonoBehaviour
{
    public bool IsClick { get; set; }
    /// <summary>
    /// Index into the per-board bet and colour arrays, which init builds with a size argument of 3,
    /// so it must stay within 0–2.
    /// </summary>
    public int BoardNumber { get; set; }

    public UILabel lbTotalBet;
    public UILabel lbUserBet;
    private UIPanel lbCurrentPlayer;
    public GameObject NewSprite;

    private Color[] CurrentColor;
    private Color[] NewColor;

    public TypeCell Type;
    /// <summary>
    /// Stake added per click, set through setAmount; the handler built in init reads this field at
    /// click time, so a later change takes effect on the next click.
    /// </summary>
    private long Amount;
    private TccPlayer CurrentPlayer;

    public long TotalBet;
    /// <summary>
    /// Confirmed bets per board slot; pending bets live in the Temp arrays, and the label shows the
    /// sum of both.
    /// </summary>
    public long[] UserBetZen;
    public long[] UserBetGold;

    public long[] TempUserBetZen;
    public long[] TempUserBetGold;

    public TypeMoney CellMoneyType;

    public void init()
    {
        IsClick = true;
        CurrentColor = Utils.PopulateOneDimension<Color>(Color.cyan, null, 3);
        NewColor = Utils.PopulateOneDimension<Color>(Color.yellow, null, 3);
        TempUserBetZen = Utils.PopulateOneDimension<long>(0, null, 3);
        TempUserBetGold = Utils.PopulateOneDimension<long>(0, null, 3);
        UserBetZen = Utils.PopulateOneDimension<long>(0, null, 3);
        UserBetGold = Utils.PopulateOneDimension<long>(0, null, 3);

        // Requires a UIButton on the same object; EventDelegate.Set replaces the existing click
        // handlers, so calling init again does not stack clicks.
        UIButton btn = GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, () => { onClickCell(Type, Amount); });
    }

    public void setAmount(long amount)
    {
        this.Amount = amount;
    }

    public void setUser(TccPlayer player)
    {
        this.CurrentPlayer = player;
    }

    public void updateTotalBet(long value)
    {
        this.TotalBet = value;
        lbTotalBet.text = AppUtils.FormatMoney(value);
    }

    /// <summary>
    /// Writes a confirmed amount for the current board, replacing it rather than adding to it, and
    /// leaves the pending amount untouched; the label then shows just this value, without pending.
    /// </summary>
    public void updateUserBet(long value)
    {
        this.lbUserBet.color = Color.cyan;
        long newValue = value;
        if (CellMoneyType == TypeMoney.Zen)
        {
            this.UserBetZen[BoardNumber] = value;
            this.lbUserBet.color = NewColor[BoardNumber];

            newValue = value;
            lbUserBet.text = AppUtils.FormatMoney(newValue);
        }
        else
        {
            this.UserBetGold[BoardNumber] = value;
            this.lbUserBet.color = NewColor[BoardNumber];
            newValue = value;
            lbUserBet.text = AppUtils.FormatMoney(newValue);
        }
    }

    /// <summary>
    /// Redraws the label as confirmed plus pending; e.g. 2000 confirmed and 500 pending shows 2500
    /// in the highlight colour, while 0 pending leaves it cyan.
    /// </summary>
    public void showUserBet()
    {
        lbUserBet.color = Color.cyan;
        if (CellMoneyType == TypeMoney.Zen)
        {
            lbUserBet.text = AppUtils.FormatMoney(UserBetZen[BoardNumber] + TempUserBetZen[BoardNumber]);
            if (TempUserBetZen[BoardNumber] > 0)
            {
                lbUserBet.color = NewColor[BoardNumber];
            }
        }
        else
        {
            lbUserBet.text = AppUtils.FormatMoney(UserBetGold[BoardNumber] + TempUserBetGold[BoardNumber]);
            if (TempUserBetGold[BoardNumber] > 0)
            {
                lbUserBet.color = NewColor[BoardNumber];
            }
        }

    }

    /// <summary>
    /// Moves value from the player's balance into this board's pending bet. Example: BalanceZen
    /// 5000, value 1000 and pending 0 give pending 1000, player TempBetZen 1000 and BalanceZen
    /// 4000. A value equal to the whole balance is allowed; a larger one only shows a toast and
    /// changes nothing.
    /// </summary>
    public void addUserBet(long value)
    {
        if ((CellMoneyType == TypeMoney.Zen))
        {
            if (CurrentPlayer.BalanceZen >= value)
            {
                TempUserBetZen[BoardNumber] = TempUserBetZen[BoardNumber] + value;
                CurrentPlayer.TempBetZen += value;
                CurrentPlayer.BalanceZen = CurrentPlayer.BalanceZen - value;

                lbUserBet.text = AppUtils.FormatMoney(TempUserBetZen[BoardNumber] + UserBetZen[BoardNumber]);
                lbUserBet.color = NewColor[BoardNumber];
            }
            else
            {
                GameController.showToast(Config.GetText("TXT_CALL_KHONG_HOP_LE"));
            }
        }
        else
        {
            if (CurrentPlayer.BalanceGold >= value)
            {
                TempUserBetGold[BoardNumber] = TempUserBetGold[BoardNumber] + value;
                CurrentPlayer.TempBetGold += value;
                CurrentPlayer.BalanceGold = CurrentPlayer.BalanceGold - value;

                lbUserBet.text = AppUtils.FormatMoney(TempUserBetGold[BoardNumber] + UserBetGold[BoardNumber]);
                lbUserBet.color = NewColor[BoardNumber];
            }
            else
            {
                GameController.showToast(Config.GetText("TXT_CALL_KHONG_HOP_LE"));
            }
        }
    }

    /// <summary>
    /// Returns this board's pending amount to the balance; the player's TempBetZen or TempBetGold
    /// is set to 0 outright, not reduced by this cell's share.
    /// </summary>
    public void clearCurrentBet()
    {
        if ((CellMoneyType == TypeMoney.Zen))
        {
            CurrentPlayer.BalanceZen += TempUserBetZen[BoardNumber];
            TempUserBetZen[BoardNumber] = 0;

            CurrentPlayer.TempBetZen = 0;
            lbUserBet.text = AppUtils.FormatMoney(UserBetZen[BoardNumber]);
        }
        else
        {
            CurrentPlayer.BalanceGold += TempUserBetGold[BoardNumber];
            TempUserBetGold[BoardNumber] = 0;

            CurrentPlayer.TempBetGold = 0;
            lbUserBet.text = AppUtils.FormatMoney(UserBetGold[BoardNumber]);
        }
        lbUserBet.color = CurrentColor[BoardNumber];
    }

    /// <summary>
    /// While IsClick is false, a click is dropped without touching any balance.
    /// </summary>
    private void onClickCell(TypeCell type, long value)
    {
        if (IsClick)
        {
            addUserBet(value);
        }
    }

    public void changeColorWin()
    {
        NewSprite.SetActive(true);
    }

    /// <summary>
    /// Refunds every pending slot of both currencies to the player, not just the current board,
    /// then clears the pending amounts; confirmed amounts are cleared too unless isWhenConfirm is
    /// true. With no player set, the refunds are skipped but the arrays are still cleared.
    /// </summary>
    public void resetUserBet(bool isWhenConfirm = false)
    {
        NewSprite.SetActive(false);
        for (int i = 0; i < TempUserBetZen.Length; i++)
        {
            if (CurrentPlayer != null)
            {
                CurrentPlayer.BalanceZen += TempUserBetZen[i];
                CurrentPlayer.lbBalanceZen.text = AppUtils.FormatMoney(CurrentPlayer.BalanceZen);
            }
        }

        for (int i = 0; i < TempUserBetGold.Length; i++)
        {
            if (CurrentPlayer != null)
            {
                CurrentPlayer.BalanceGold += TempUserBetGold[i];
                CurrentPlayer.lbBalanceGold.text = AppUtils.FormatMoney(CurrentPlayer.BalanceGold);
            }
        }

        if (!isWhenConfirm)
        {
            Utils.PopulateOneDimension<long>(0, UserBetZen, 0);
            Utils.PopulateOneDimension<long>(0, UserBetGold, 0);
        }
        Utils.PopulateOneDimension<long>(0, TempUserBetZen, 0);
        Utils.PopulateOneDimension<long>(0, TempUserBetGold, 0);

        if (CurrentPlayer != null)
        {
            CurrentPlayer.TempBetZen = 0;
            CurrentPlayer.TempBetGold = 0;
        }


        // The label ends up showing the confirmed amount for the current board in the cell's
        // currency, which is 0 unless isWhenConfirm kept it.
        lbUserBet.text = AppUtils.FormatMoney(CellMoneyType == TypeMoney.Zen ? UserBetZen[BoardNumber] : UserBetGold[BoardNumber]);
        lbUserBet.color = Color.cyan;
        NewSprite.SetActive(false);
    }

    public void resetTotalBet()
    {
        TotalBet = 0;
        lbTotalBet.text = AppUtils.FormatMoney(TotalBet);
    }

    /// <summary>
    /// Spawns a floating label from a prefab at the cell's position, five depth steps above the
    /// cell's sprite so it draws on top; only a win gets text and colour.
    /// </summary>
    public void showEffectBalance(long value, bool isWinning)
    {
        GameObject effect = Utils.createGO(ResourceControllers.prefabBetBalanceItem, this.gameObject, new Vector3(), gameObject.transform.position);
        UILabel lbEffect = effect.GetComponent<UILabel>();
        lbEffect.depth = gameObject.GetComponent<UISprite>().depth + 5;
        if (isWinning)
        {
            lbEffect.color = Color.yellow;
            lbEffect.text = "+" + AppUtils.FormatMoney(value);
        }

    }
}
