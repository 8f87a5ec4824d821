/*
 * Seat controller for the Xoc Dia table that adds a dealer icon, a card point display, a bet
 * effect and a money label to BasePlayerController. setStatus hides the card points and removes
 * the dealer icon when the seat becomes NE. setResult plays a win or lose sound for the local
 * player and hides the win and loss labels after 3 seconds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
public class XocDiaPlayerController : BasePlayerController
{
    /// <summary>
    /// True when every item in ListCardItems is opened, and also when the list is empty.
    /// </summary>
    public bool AllCardOpened
    {
        get
        {
            foreach (var item in ListCardItems)
            {
                if (item.Opened == false) return false;
            }
            return true;
        }
    }
    public UISprite XocDiaIconDealer;
    public GameObject CardPoint;
    public UILabel lblCardPoint;

    public override void setStatus(PlayerStatus status)
    {
        base.setStatus(status);
        CardPoint.SetActive(false);
        switch (status)
        {
            case PlayerStatus.NE:
                SetDealer(false);
                break;
        }
    }

    public void onBet(bool effect = true, bool create = false)
    {
        // Passes the current Bet to MoneyEffect for the bet animation.
        MoneyEffect.onBet(Bet, effect, create);
    }

    public override void setResult(int rank_in_board, long win_balance)
    {
        base.setResult(rank_in_board, win_balance);
        // Rank 0 plays the win sound and any other rank plays the lose sound, only when this seat
        // is the local player.
        if (rank_in_board == 0)
        {
            if (Id == Mine.Id)
                SoundController.play(SoundController.Instance.Win, 1f, 1f);
        }
        else
        {
            if (Id == Mine.Id)
                SoundController.play(SoundController.Instance.Lose, 1f, 1f);
        }
        StartCoroutine(hideMoneyChange(3f));
    }

    private IEnumerator hideMoneyChange(float delay)
    {
        yield return new WaitForSeconds(delay);
        lblWinBalance.gameObject.SetActive(false);
        lblLoseBalance.gameObject.SetActive(false);
    }

    public override void onExit()
    {
        base.onExit();
    }

    public void UpdateMoney(long money)
    {
        // Skips the update when the seat has no balance label.
        if (lblBalance != null)
        {
            lblBalance.text = AppUtils.FormatMoney(money, true);
        }
    }

    public void SetDealer(bool isDealer)
    {
        XocDiaIconDealer.gameObject.SetActive(isDealer);
    }
}
