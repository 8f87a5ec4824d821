/*
 * Holds the player's betting balances for the table. Zen and Gold read and write the shared
 * amounts on Mine, while BalanceZen and BalanceGold are local working balances that cells draw
 * stakes from and that refresh their label on every set. When Mine reports a change, the label is
 * instead recomputed from Mine's amount minus committed and pending bets. Reset reloads the
 * working balances from Mine and clears all bet counters.
 */
using UnityEngine;

public class TccPlayer : MonoBehaviour
{
    public UILabel lbBalanceZen;
    public UILabel lbBalanceGold;
    [HideInInspector]
    public long TempBetZen;
    [HideInInspector]
    public long TempBetGold;
    [HideInInspector]
    public long ZenBet;
    [HideInInspector]
    public long GoldBet;
    private long _Zen;
    private long _Gold;
    public long Zen
    {
        get { return Mine.Zen; }
        set { Mine.Zen = value; }
    }
    public long Gold
    {
        get { return Mine.Gold; }
        set { Mine.Gold = value; }
    }
    public long BalanceZen
    {
        get { return _Zen; }
        set
        {
            this._Zen = value;
            OnTccPlayerZenChange();
        }
    }
    public long BalanceGold
    {
        get { return _Gold; }
        set
        {
            this._Gold = value;
            OnTccPlayerGoldChange();
        }
    }
    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so Mine does not keep calling a destroyed
        // player.
        Mine.OnZenChange += OnZenChange;
        Mine.OnGoldChange += OnGoldChange;
    }

    private void OnDestroy()
    {
        Mine.OnZenChange -= OnZenChange;
        Mine.OnGoldChange -= OnGoldChange;
    }

    public void Reset()
    {
        TempBetGold = 0;
        TempBetZen = 0;
        ZenBet = 0;
        GoldBet = 0;
        // Going through the setters also redraws both labels.
        BalanceZen = Mine.Zen;
        BalanceGold = Mine.Gold;
    }

    public GameObject ZenObject;
    public GameObject CoinObject;

    public void showZen()
    {
        ZenObject.SetActive(true);
        CoinObject.SetActive(false);
    }
    public void showCoin()
    {
        ZenObject.SetActive(false);
        CoinObject.SetActive(true);
    }

    #region -- Event Callback Methods --

    private void OnTccPlayerZenChange()
    {
        if (lbBalanceZen != null)
        {
            lbBalanceZen.text = AppUtils.FormatMoney(BalanceZen);
        }
    }

    private void OnTccPlayerGoldChange()
    {
        if (lbBalanceGold != null)
        {
            lbBalanceGold.text = AppUtils.FormatMoney(BalanceGold);
        }
    }

    /// <summary>
    /// Example: Mine.Zen 10000, ZenBet 3000 and TempBetZen 2000 show 5000; bets above the amount
    /// show 0. Only the label changes, so BalanceZen keeps its old value until something sets it.
    /// </summary>
    private void OnZenChange()
    {
        long total = Mine.Zen - (ZenBet + TempBetZen);
        long newValueBalance = total > 0 ? total : 0;
        if (lbBalanceZen != null)
        {
            lbBalanceZen.text = AppUtils.FormatMoney(newValueBalance);
        }
    }

    // Event Callback OnGoldChange;
    private void OnGoldChange()
    {
        long total = Mine.Gold - (GoldBet + TempBetGold);
        long newValueBalance = total > 0 ? total : 0;
        
        if (lbBalanceGold != null)
        {
            lbBalanceGold.text = AppUtils.FormatMoney(newValueBalance);
        }
    }



    #endregion
    
 
}
