/*
 * Drives one seat at a card-game table. init places the seat's widgets from per-game, per-slot
 * tables in GameConfigs and leaves the seat empty. setData fills the player's properties and
 * updates the labels two frames later. setStatus hides every optional indicator and then shows the
 * ones the new status needs. Turns are timed through FillTimer, and round results animate a win or
 * lose label chosen by the sign of ResultBalance. Optional widgets are null-checked, while
 * iconReady, iconOwner, AvatarDefault, AvatarPlus, Avatar, InfosArea and both PanelChat entries
 * must be assigned.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class BasePlayerController : MonoBehaviour
{
    public GameObject iconOwner;
    public GameObject iconReady;
    public GameObject iconSkipTurn;
    public GameObject InfosArea;
    public GameObject AvatarDefault;
    public GameObject AvatarPlus;
    public GameObject CardsArea;
    public GameObject CardsArea2;
    public GameObject CardsArea3;
    public GameObject iconDealer;
    public GameObject iconOneCard;
    public FillTimer FillTimer;
    public UILabel lblName;
    public UILabel lblBalance;
    public UILabel lblChip;
    public UILabel lblWinBalance;
    public UILabel lblLoseBalance;
	public UITexture Avatar;
    public UISprite iconResult;
    public GameObject IconResultPooled;
    public GameObject IconPooled;
    public GameObject TotalTimer;
    private String nameAvatar;

    public MoneyEffect MoneyEffect;
    public MoneyEffect MoneyPooledEffect;
    public ChipEffect ChipEffect;

    public GameObject[] PanelChat;
    public UISprite[] BackgroundChat;
    public UILabel[] lblChat;

    public TotalTimer mTotalTimerScript;

    public List<CardItemController> ListCardItems;

    public GameObject EndGameEffect;
    #region Fields
    #region Networking
    /// <summary>
    /// Picks the label that shows the round result: zero or positive uses lblWinBalance and
    /// negative uses lblLoseBalance. ResultBalance must therefore be set before this is read.
    /// </summary>
    protected UILabel lblResultBalance
    {
        get { return ResultBalance >= 0 ? lblWinBalance : lblLoseBalance; }
    }
    // Identify
    [HideInInspector]
    public GameCode GameId { get; set; }

    /// <summary>
    /// Looks up the game in GameController.ListGames whose Id equals GameId, giving null when none
    /// matches. init dereferences it, so GameId must name a listed game.
    /// </summary>
    private CGame Game
    {
        get { return GameController.ListGames.FirstOrDefault(game => game.Id == GameId); }
    }

    public int Id { get; set; }

    public string Name { get; set; }

    public string DisplayName { get; set; }

    public long Balance { get; set; }

    public long Chip { get; set; }

    public long Bet { get; set; }

    /// <summary>
    /// Assigned by setStatus, which also resets the widgets to match the status.
    /// </summary>
    public PlayerStatus Status { get; set; }

    public int ClientPosition { get; set; }

    public int RankInBoard { get; set; }

    public long ResultBalance { get; set; }

    public bool Ready { get; set; }

    /// <summary>
    /// Resting spot of the result label for this seat, taken from GameConfigs in init.
    /// setResultBalance slides the label to it from 150 units away.
    /// </summary>
    protected Vector3 ResultBalancePosition { get; set; }

    public List<CCard> ListCards;

    public int Level { get; set; }

    public String DeviceOs { get; set; }

    public int WinTimes { get; set; }

    public int LoseTimes { get; set; }

    public String Location { get; set; }

    public String RegisterTime { get; set; }

    public String StatusText { get; set; }

    public long Zen = 0;
    public long Gold = 0;

    /// <summary>
    /// World position of the money or chip effect once init has placed it. It is set only when one
    /// of those effects exists.
    /// </summary>
    public Vector3 MoneyEffectPosition { get; set; }

    /// <summary>
    /// Which of the two chat bubbles onChat uses: 0 for seats left of x = 0, 1 otherwise.
    /// </summary>
    private int PanelChatIndex { get; set; }
    #endregion
    #endregion

    #region Public methods
    /// <summary>
    /// Activates the seat for game_id at table slot client_position. It moves each widget to a
    /// position indexed first by game and then by slot, so client_position must be valid in every
    /// table used. It ends with status NONE, so the seat starts empty.
    /// </summary>
    public void init(GameCode game_id, int client_position)
    {
        gameObject.SetActive(true);

        GameId = game_id;
        gameObject.transform.localPosition = GameConfigs.PlayerUIPositions[GameId][client_position];

        if (MoneyEffect != null)
        {
            MoneyEffect.gameObject.transform.localPosition = GameConfigs.MoneyEffectPositions[GameId][client_position];
            MoneyEffect.gameObject.SetActive(false);
            // Read after localPosition is set so the stored world position reflects the new
            // placement.
            MoneyEffectPosition = MoneyEffect.gameObject.transform.position;
        }

        if (ChipEffect != null)
        {
            // The chip effect reuses the money-effect position table. When both effects exist,
            // MoneyEffectPosition ends up holding the chip effect's world position.
            ChipEffect.gameObject.transform.localPosition = GameConfigs.MoneyEffectPositions[GameId][client_position];
            ChipEffect.gameObject.SetActive(false);
            MoneyEffectPosition = ChipEffect.gameObject.transform.position;
        }

        if (iconDealer != null)
        {
            iconDealer.SetActive(false);
            // In SAM the dealer icon keeps its prefab position. Other games use a table indexed by
            // slot only, not by game.
            if (GameId != GameCode.SAM)
            {
                iconDealer.transform.localPosition = GameConfigs.ListIconDealerPositions[client_position];
            }
        }
        PanelChat[0].SetActive(false);
        PanelChat[1].SetActive(false);
        CardsArea.gameObject.transform.localPosition = GameConfigs.ListCardPositions[GameId][client_position];
        if (CardsArea2 != null)
        {
            CardsArea2.gameObject.transform.localPosition = GameConfigs.ListCardPositions2[GameId][client_position];
        }
        if (CardsArea3 != null)
        {
            CardsArea3.gameObject.transform.localPosition = GameConfigs.ListCardPositions3[GameId][client_position];
        }
        ResultBalancePosition = GameConfigs.ResultBalancePositions[GameId][client_position];
        ClientPosition = client_position;
        setStatus(PlayerStatus.NONE);
        int total_card = Game.MaxPlayerInBoard == 6 ? 3 : 2;
    }

    /// <summary>
    /// Copies the player's data into properties and applies the status at once, but leaves the
    /// name, ready and money labels to postSetInfo.
    /// </summary>
    public void setData(int id, string name, string display_name, long balance, long bet, PlayerStatus status, bool ready, int win_time, int lose_time, String register_time, String status_text, String device_os, String location, int level, long chip)
    {
        Id = id;
        Name = name;
        DisplayName = display_name;
        Balance = balance;
        Bet = bet;

        // setStatus runs before Ready is assigned, so its iconReady update uses the previous value
        // until postSetInfo sets the icon from ready. With status NONE it also overwrites Id with
        // -1 and clears Ready.
        setStatus(status);
        Ready = ready;
        WinTimes = win_time;
        LoseTimes = lose_time;
        RegisterTime = register_time;
        StatusText = status_text;
        DeviceOs = device_os;
        Location = location;
        Level = level;
        Chip = chip;
        StartCoroutine(postSetInfo(status, ready, display_name, chip, balance));
    }

    /// <summary>
    /// Waits two frames, then updates the labels. The ready icon is shown only when the status is
    /// not PLAYING; for example, PLAYING with ready true hides it. When a chip label exists, the
    /// chip is shown instead of the balance.
    /// </summary>
    IEnumerator postSetInfo(PlayerStatus status, bool ready, string display_name, long chip, long balance)
    {
        yield return 0;
        yield return 0;
        iconReady.SetActive(status == PlayerStatus.PLAYING ? false : ready);
        // The display name is shortened by AppUtils.formatUsername with a limit of 9.
        lblName.text = AppUtils.formatUsername(display_name, 9);

        if (lblBalance != null)
        {
            lblBalance.text = AppUtils.FormatMoney(balance);
        }
        if (lblChip != null)
        {
            lblChip.gameObject.SetActive(true);
            lblChip.text = AppUtils.FormatMoney(chip);
            if (lblBalance != null)
            {
                lblBalance.gameObject.SetActive(false);
            }
        }
        else if (lblBalance != null)
        {
            lblBalance.gameObject.SetActive(true);
        }
    }

    public void setOwner(Boolean active)
    {
        iconOwner.SetActive(active);
    }

    /// <summary>
    /// Hides every optional indicator first, then enables what the new status needs; subclasses can
    /// override it. NONE marks an empty seat: Id becomes -1, Ready becomes false, and the plus
    /// avatar replaces the info area.
    /// </summary>
    public virtual void setStatus(PlayerStatus status)
    {
        Status = status;
        AvatarDefault.SetActive(false);
        AvatarPlus.SetActive(false);
        Avatar.gameObject.SetActive(false);
        InfosArea.SetActive(true);
        if (lblWinBalance != null)
        {
            lblWinBalance.gameObject.SetActive(false);
        }
        if (lblLoseBalance != null)
        {
            lblLoseBalance.gameObject.SetActive(false);
        }

        if (iconOneCard != null)
        {
            iconOneCard.gameObject.SetActive(false);
        }

        if (EndGameEffect != null)
        {
            EndGameEffect.SetActive(false);
        }

        if (IconResultPooled != null)
        {
            IconResultPooled.gameObject.SetActive(false);
        }

        if (IconPooled != null)
        {
            IconPooled.gameObject.SetActive(false);
        }

        if (iconSkipTurn != null)
        {
            iconSkipTurn.SetActive(false);
        }

        if (MoneyEffect != null)
        {
            MoneyEffect.gameObject.SetActive(false);
        }

        if (MoneyPooledEffect != null)
        {
            MoneyPooledEffect.gameObject.SetActive(false);
        }

        if (TotalTimer != null)
        {
            TotalTimer.SetActive(false);
        }

        if (mTotalTimerScript != null)
        {
            mTotalTimerScript.gameObject.SetActive(false);
        }

        switch (status)
        {
            case PlayerStatus.NONE:
                Id = -1;
                AvatarPlus.SetActive(true);
                InfosArea.SetActive(false);
                Ready = false;
                iconOwner.SetActive(false);
                PanelChat[0].SetActive(false);
                PanelChat[1].SetActive(false);
                break;
            case PlayerStatus.FINISHED:
                AvatarDefault.SetActive(true);
                break;
            case PlayerStatus.PLAYING:
                AvatarDefault.SetActive(true);
                if (mTotalTimerScript != null)
                {
                    mTotalTimerScript.gameObject.SetActive(true);
                }
                break;
            case PlayerStatus.VIEWING:

                break;
            default:
                break;
        }
        // Uses Ready as it stands now, which is false after NONE.
        iconReady.SetActive(Ready);

        // Checks the global current game, not GameId. Outside POKER, each status change hides the
        // turn timer, chip effect and card items; in POKER they keep their state.
        if (GameController.CurrentGameId != GameCode.POKER)
        {
            FillTimer.gameObject.SetActive(false);
            if (ChipEffect != null)
            {
                ChipEffect.gameObject.SetActive(false);
            }
            if (ListCardItems.Count > 0)
            {
                foreach (CardItemController card in ListCardItems)
                {
                    card.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stores the new balance first, then animates the label from the old value to the new one.
    /// Without a label only the property changes.
    /// </summary>
    public void setBalance(long balance)
    {
        long old_balance = Balance;
        Balance = balance;
        if (lblBalance != null)
        {
            Utils.effectChangeNumber(old_balance, balance, lblBalance);
        }
    }

    public void setChip(long chip)
    {
        long old_chip = Chip;
        Chip = chip;
        if (lblChip == null)
        {
            return;
        }
        Utils.effectChangeNumber(old_chip, chip, lblChip);
    }

    public void onReady(Boolean ready)
    {
        iconReady.SetActive(ready);
    }

    public void onStartTurn(int total, int start, bool hasCallback = false)
    {
        startTimer(total, start, hasCallback);
    }

    public void onEndTurn()
    {
        stopTimer();
    }

    /// <summary>
    /// Replaces ListCards with one CCard per value, passing each value's index as the card's
    /// position. An empty array gives an empty list.
    /// </summary>
    public void setCards(int[] cards)
    {
        ListCards = new List<CCard>();
        for (int i = 0; i < cards.Length; i++)
        {
            CCard card = new CCard(GameId, cards[i], i);
            ListCards.Add(card);
        }
    }

    /// <summary>
    /// Rank 0 counts as a win and rank 1 as a loss; other ranks change neither counter.
    /// ResultBalance is assigned before lblResultBalance is read, so the fade restarts on the label
    /// matching the new sign.
    /// </summary>
    public virtual void setResult(int rank_in_board, long result_balance)
    {
        RankInBoard = rank_in_board;
        ResultBalance = result_balance;
        TweenAlpha tween_alpha = lblResultBalance.gameObject.GetComponent<TweenAlpha>();
        tween_alpha.ResetToBeginning();
        tween_alpha.PlayForward();
        setResultBalance(result_balance);
        if (rank_in_board == 0)
        {
            //WIN
            WinTimes++;
        }
        else if (rank_in_board == 1)
        {
            //LOSE
            LoseTimes++;
        }
    }

    /// <summary>
    /// Shows the signed amount and slides the label to ResultBalancePosition, starting 150 units
    /// toward y = 0. A target above zero starts below it, and one at or below zero starts above it;
    /// for example, target y 200 starts at y 50.
    /// </summary>
    protected void setResultBalance(long result_balance)
    {
        ResultBalance = result_balance;
        // Zero counts as a gain and gets the plus sign.
        string math_symbol = ResultBalance >= 0 ? "+" : "-";
        lblResultBalance.gameObject.SetActive(true);
        lblResultBalance.text = AppUtils.FormatMoney(result_balance, true, string.Empty, math_symbol);
        TweenPosition tween_position = lblResultBalance.gameObject.GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        if (ResultBalancePosition.y > 0f)
        {
            tween_position.from.Set(ResultBalancePosition.x, ResultBalancePosition.y - 150, ResultBalancePosition.z);
        }
        else
        {
            tween_position.from.Set(ResultBalancePosition.x, ResultBalancePosition.y + 150, ResultBalancePosition.z);
        }
        tween_position.to.Set(ResultBalancePosition.x, ResultBalancePosition.y, ResultBalancePosition.z);
        tween_position.PlayForward();
    }

    /// <summary>
    /// Coroutine to be run with StartCoroutine. It shows the end-game banner with one of two
    /// localized texts chosen by sign and plays the same result animation as setResult, without
    /// touching rank or the win and lose counters. Both the banner and the label are hidden after
    /// 2.5 seconds.
    /// </summary>
    public IEnumerator setResultSpecialTurn(long result_balance)
    {
        EndGameEffect.gameObject.SetActive(true);
        if (result_balance >= 0)
        {
           EndGameEffect.GetComponentInChildren<UILabel>().text = Localization.Get("PHOM_AN");
        }
        else
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Localization.Get("PHOM_THUA");
        }

        ResultBalance = result_balance;
        TweenAlpha tween_alpha = lblResultBalance.gameObject.GetComponent<TweenAlpha>();
        tween_alpha.ResetToBeginning();
        tween_alpha.PlayForward();

        setResultBalance(result_balance);

        yield return new WaitForSeconds(2.5f);

        EndGameEffect.SetActive(false);
        lblResultBalance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Empties the seat and stops its turn timer.
    /// </summary>
    public virtual void onExit()
    {
        setStatus(PlayerStatus.NONE);
        onEndTurn();
    }
    #endregion
    #region Timer
    /// <summary>
    /// Called when the FillTimer expires for a turn started with hasCallback. It is empty here so
    /// that subclasses can override it.
    /// </summary>
    public virtual void endTimeCallback()
    {

    }

    /// <summary>
    /// Does nothing without a FillTimer. setup receives 1f and total, and startTimer receives
    /// start. hasCallback adds endTimeCallback as the expiry callback.
    /// </summary>
    public void startTimer(int total, int start, bool hasCallback = false)
    {
        if (FillTimer != null)
        {
            FillTimer.gameObject.SetActive(true);
            if (hasCallback)
            {
                FillTimer.setup(1f, total, new EndCallback(endTimeCallback));
            }
            else
            {
                FillTimer.setup(1f, total);
            }
            FillTimer.startTimer(start);
        }
    }

    public void stopTimer()
    {
        if (FillTimer != null)
        {
            FillTimer.stopTimer();
        }
    }
    #endregion

    #region Actions
    public void onSkipTurn()
    {
        iconSkipTurn.SetActive(true);
        SoundController.play(SoundController.Instance.SkipTurn);
    }

    /// <summary>
    /// NGUI click handler. On an empty seat it opens the invite popup only when Mine is not
    /// VIEWING, a board exists, the player with Mine.Id is on it, and either the game is XOC_DIA or
    /// that player is not PLAYING. On an occupied seat it opens the info popup for this player.
    /// </summary>
    private void OnClick()
    {
        if (Status == PlayerStatus.NONE)
        {
            //Chon cho ngoi
            if (Mine.Status == PlayerStatus.VIEWING || GameController.CurrentBoard == null)
            {
                return;
            }
            BasePlayerController my_player = GameController.CurrentBoard.getPlayerById(Mine.Id);
            if (my_player == null)
            {
                return;
            }
            if (GameId != GameCode.XOC_DIA && my_player.Status == PlayerStatus.PLAYING)
            {
                return;
            }
            GameController.Instance.PopupInviteToPlay.show();
        }
        else
        {
            GameController.Instance.PopupPlayerInfosInboard.show(this);
        }
    }

    /// <summary>
    /// Coroutine that shows message in a bubble and hides it after 8 seconds. Label width is 14 per
    /// character, capped at 170, and the background adds 30. For example, 10 characters give 140
    /// and 170, and 20 characters give 170 and 200.
    /// </summary>
    public IEnumerator onChat(String message)
    {
        if (gameObject.transform.localPosition.x >= 0)
        {
            PanelChatIndex = 1;
        }
        else
        {
            PanelChatIndex = 0;
        }
        PanelChat[PanelChatIndex].SetActive(true);
        
        lblChat[PanelChatIndex].text = message;
        int text_count = message.Length;
        int label_width = 14 * text_count;
        lblChat[PanelChatIndex].width = label_width > 170 ? 170 : label_width;
        BackgroundChat[PanelChatIndex].width = lblChat[PanelChatIndex].width + 30;
        yield return new WaitForSeconds(8);
        PanelChat[PanelChatIndex].SetActive(false);
    }
    #endregion
}
