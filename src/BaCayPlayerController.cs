/*
 * Adds the three-card game's per-player visuals to the base player: the point badge, the pot
 * marker, and an end-of-round banner whose text and sound follow the result code. AllCardOpened
 * tells the board when every card has been flipped. setStatus and setResult both hide the point
 * badge.
 */
using UnityEngine;

public class BaCayPlayerController : BasePlayerController
{
    public GameObject CardPoint;
    public GameObject AvaPooled;

    public UILabel lblCardPoint;

    /// <summary>
    /// True when no card is still closed, including when there are no card items at all.
    /// </summary>
    public bool AllCardOpened
    {
        get
        {
            foreach (CardItemController card_item in ListCardItems)
                if (!card_item.Opened) return false;
            return true;
        }
    }

    public override void setStatus(PlayerStatus status)
    {
        base.setStatus(status);

        CardPoint.SetActive(false);

    }

    /// <summary>
    /// Plays the chip effect for the current Bet. The board passes create = true when it restores
    /// bets.
    /// </summary>
    public void onBet(bool effect = true, bool create = false)
    {
        MoneyEffect.onBet(Bet, effect, create);
    }


    public override void setResult(int rank_in_board, long win_balance)
    {
        base.setResult(rank_in_board, win_balance);

        CardPoint.SetActive(false);
        CardsArea.SetActive(false);

        EndGameEffect.SetActive(true);
        // WIN, SAP_DE and YELLOW_GREEN play the win sound and LOSE plays the lose sound, only for
        // the local player. Any other code shows the banner with its previous text.
        if (rank_in_board == (int)BacayResult.WIN)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_THANG");

            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win);
            }
        }
        else if (rank_in_board == (int)BacayResult.LOSE)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_THUA");

            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Lose);
            }
        }
        else if (rank_in_board == (int)BacayResult.SAP_DE)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_SAP");

            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win);
            }
        }
        else if (rank_in_board == (int)BacayResult.YELLOW_GREEN)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_SAP_DAY");

            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win);
            }
        }

        // The banner's scale tween restarts from the beginning each round.
        TweenScale tween = EndGameEffect.GetComponent<TweenScale>();
        tween.ResetToBeginning();
        tween.PlayForward();

    }

    public override void onExit()
    {
        base.onExit();

    }

}
