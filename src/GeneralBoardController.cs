/*
 * Runs the in-table controls for the current board as a scene singleton: Awake publishes the
 * instance and OnDestroy clears it, so GetInstance returns null when no board controller is alive.
 * Leaving always goes through onBackClick, which the Escape key also fires when no popup is open.
 * It chooses between a direct exit request, a confirm dialog or a plain exit, based on the game,
 * the match count, the board status and whether the local player is only viewing. The ready and
 * edit-bet handlers change readiness with the server and show or hide the ready button.
 * ShowChangeBalance floats a win or loss label using one shared tween, and the remaining methods
 * show, hide or place the chat input, the mini-game list, the jackpot and a test card panel.
 */
using Holoville.HOTween;
using SimpleJSON;
using UnityEngine;

public class GeneralBoardController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so if a second controller overwrites it, destroying
    /// either one leaves the shared reference null.
    /// </summary>
    private static GeneralBoardController instance;

    public static GeneralBoardController GetInstance()
    {
        return instance;
    }

    public GameObject BoardObject;
    public UISprite btnBackBg;
    public UILabel lblInfor;
    public UILabel lblInfor2;

    public UILabel MoneyWinLb;
    public UILabel MoneyLostLb;

    public GameObject btnReady;
    public GameObject lblViewing;

    public GameObject btnEditBet;

    public GameObject btnChat;
    public GameObject inputChat;
    public PanelListMiniInGame PanelListMiniInGame;
    public GameObject BoardInfo;
    public GameObject Jackpot;
    public GameObject iconDealer;
    public PopupSetCard PopupSetCard;

    TouchScreenKeyboard keyboard;

    /// <summary>
    /// Only read here: when true, the TLMN_NEW exit skips its money-loss confirmation, and the
    /// waiting-board prompt uses the cancel-leave text.
    /// </summary>
    [HideInInspector]
    public bool waitToQuit = false;

    /// <summary>
    /// The one balance tween that may be running; it is killed before a new one starts so two
    /// floating labels never animate together, and it is reset to null when a tween completes.
    /// </summary>
    private Tweener lastTween;

    void Awake()
    {
        instance = this;
        // Both labels start hidden; ShowChangeBalance turns on only the one that matches the sign
        // of the amount.
        MoneyWinLb.gameObject.SetActive(false);
        MoneyLostLb.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void setBoardInfos(CGame game, RoomType room_id, long board_id, long bet)
    {
        // Produces the game name, then "B" and the board id, then the room type as text from
        // Utils.convertEnum, all separated by commas.
        lblInfor.text = game.Name + ", B" + board_id + ", " + Utils.convertEnum(room_id);
        lblInfor2.text = Localization.Get("bet") + " " + AppUtils.FormatMoney(bet, true, NameTypeMoney.Get(GameController.TypeMoneyBet));
    }

    public void init()
    {
        btnReady.SetActive(false);
    }
    public void onReadyClick()
    {
        // Readiness is sent and the button hidden at once, without waiting for a server reply.
        MessageSender.MReady(true);
        btnReady.SetActive(false);
    }

    public bool getWaitToQuit()
    {
        return waitToQuit;
    }

    public void onBackClick()
    {
        // The special TLMN_NEW path needs an existing, active board; every other game or state
        // goes through onExitRequest.
        if (GameController.CurrentGameId == GameCode.TLMN_NEW && GameController.CurrentBoard != null && GameController.CurrentBoard.gameObject.activeSelf)
        {
            // A seated player leaving after at least one match sends the exit flag true, either
            // directly when waitToQuit is already set or after a confirm warning about losing
            // money.
            if (GameController.CurrentBoard.matchCount > 0 && Mine.Status != PlayerStatus.VIEWING)
            {
                if (waitToQuit)
                {
                    MessageSender.MExitBoardRequest(true);
                }
                else
                {
                    GameController.showConfirm(false, Localization.Get("quit_lose_money_confirm"), delegate()
                    {
                        MessageSender.MExitBoardRequest(true);
                    });
                }
            }
            else
            {
                // A viewer, or a player leaving before any match, exits with false and gets no
                // dialog.
                MessageSender.MExitBoardRequest(false);
            }
        }
        else
        {
            onExitRequest();
        }
    }
    /// <summary>
    /// A seated player on an active waiting board gets a different exit path: poker sends exit true
    /// at once, while other games first withdraw readiness and show the ready button, then ask for
    /// confirmation. If the dialog is dismissed, the player stays un-ready with the button visible.
    /// Every other case exits with false.
    /// </summary>
    private void onExitRequest()
    {
        if (GameController.CurrentBoard != null
            && GameController.CurrentBoard.gameObject.activeSelf
            && GameController.CurrentBoard.Status == BoardStatus.WAITING
            && Mine.Status != PlayerStatus.VIEWING)
        {
            if (GameController.CurrentGameId != GameCode.POKER)
            {
                // Readiness is withdrawn before the dialog appears, so the player is not ready
                // while deciding; the button lets them ready up again if they stay.
                MessageSender.MReady(false);
                btnReady.SetActive(true);
                GameController.showConfirm(false, waitToQuit ? Localization.Get("cancel_leave_board") : Config.GetText("TXT_QUEST_QUIT_BOARD"), delegate()
                {
                    MessageSender.MExitBoardRequest(true);
                });
            }
            else
            {
                MessageSender.MExitBoardRequest(true);
            }
        }
        else
        {
            MessageSender.MExitBoardRequest(false);
        }
    }

    /// <summary>
    /// Acts only on a waiting board and only when the local player is ready: readiness is
    /// withdrawn, and the ready button comes back for every game except poker.
    /// </summary>
    public void onEditBetClick()
    {
        if (GameController.CurrentBoard == null
            || GameController.CurrentBoard.Status != BoardStatus.WAITING)
        {
            return;
        }

        BasePlayerController mine = GameController.CurrentBoard.getPlayerById(Mine.Id);
        if (mine.Ready)
        {
            MessageSender.MReady(false);
            if (GameController.CurrentGameId != GameCode.POKER)
            {
                btnReady.SetActive(true);
            }
        }
    }

    public void onChatClick()
    {
        inputChat.gameObject.SetActive(true);
    }

    public void onSendChat()
    {
    }

    public void hideChat()
    {
        inputChat.gameObject.SetActive(false);
    }

    public void onSettingClick()
    {
        GameController.Instance.PopupSettings.show();
    }

    /// <summary>
    /// Does nothing for a zero amount or when the hierarchy is inactive. Otherwise it resets both
    /// labels to the origin and replaces any running tween, so a call made during an animation
    /// restarts it cleanly. On completion the label is hidden, returned to the origin and lastTween
    /// is cleared.
    /// </summary>
    public void ShowChangeBalance(long amount)
    {
        if (!gameObject.activeInHierarchy || amount == 0) return;
        MoneyWinLb.transform.localPosition = Vector3.zero;
        MoneyLostLb.transform.localPosition = Vector3.zero;
        // Without this kill, an earlier tween would keep moving a label that was just reset to
        // zero.
        if (lastTween != null)
        {
            lastTween.Kill();
            lastTween = null;
        }
        if (amount > 0)
        {
            MoneyWinLb.text = "+" + AppUtils.FormatMoney(amount);
            MoneyWinLb.gameObject.SetActive(true);
            MoneyLostLb.gameObject.SetActive(false);
            // The relative flag makes the label rise 100 units above its start point (zero) over
            // 1.5 seconds.
            lastTween = HOTween.To(MoneyWinLb.transform, 1.5f, new TweenParms()
                .Prop("localPosition", new Vector3(0, 100, 0), true)
                .OnComplete(delegate()
                {
                    MoneyWinLb.gameObject.SetActive(false);
                    MoneyWinLb.transform.localPosition = Vector3.zero;
                    lastTween = null;
                })
            );
        }
        else
        {
            // The amount is negative here, so its negation is positive: for example, -2500 shows
            // "-" followed by FormatMoney(2500).
            MoneyLostLb.text = "-" + AppUtils.FormatMoney(-amount);
            MoneyWinLb.gameObject.SetActive(false);
            MoneyLostLb.gameObject.SetActive(true);
            lastTween = HOTween.To(MoneyLostLb.transform, 1.5f, new TweenParms()
                .Prop("localPosition", new Vector3(0, 100, 0), true)
                .OnComplete(delegate()
                {
                    MoneyLostLb.gameObject.SetActive(false);
                    MoneyLostLb.transform.localPosition = Vector3.zero;
                    lastTween = null;
                })
            );
        }
    }

    public void showMiniGameInBoard()
    {
        PanelListMiniInGame.show();
    }
    public void onClosePnMG()
    {
        if (PanelListMiniInGame.gameObject.activeSelf)
        {
            PanelListMiniInGame.gameObject.SetActive(false);
        }
    }
    public void hiddenBoard()
    {
        BoardObject.SetActive(false);
    }

    /// <summary>
    /// The card-setting popup opens only in test mode, on a board that has an owner.
    /// </summary>
    public void showTestDealCardPanel()
    {
        if (PopupSetCard != null && GameController.CurrentBoard != null && GameController.IsTest)
        {
            var owner = GameController.CurrentBoard.getOwner();
            if (owner != null)
            {
                PopupSetCard.gameObject.SetActive(true);
            }
        }
    }

    void OnEnable()
    {
        // Runs every time the component is enabled, which undoes any earlier hiddenBoard call.
        BoardObject.SetActive(true);
    }

    public void HideJackPot()
    {
        Jackpot.SetActive(false);
    }
    public void ShowJackPot()
    {
        Jackpot.SetActive(true);
    }
    /// <summary>
    /// Only "center" is handled: the jackpot takes BoardInfo's local position with x set to 0. Any
    /// other string leaves it where it is, and ResetPosJackPot restores the fixed x.
    /// </summary>
    public void SetPosJackPot(string pos)
    {
        if (pos == "center")
        {
            var BoardInfopos = BoardInfo.transform.localPosition;
            BoardInfopos.x = 0;
            Jackpot.transform.localPosition = BoardInfopos;
        }
    }
    public void ResetPosJackPot()
    {
        var BoardInfopos = BoardInfo.transform.localPosition;
        BoardInfopos.x = 414;
        Jackpot.transform.localPosition = BoardInfopos;
    }
    public void OnJackPotClick()
    {
        // All games (GameCode.ALL), where OnJackPotMiniGameClick passes a mini-game code.
        GameController.Instance.PopupJPHistory.Game = GameCode.ALL;
        GameController.Instance.PopupJPHistory.gameObject.SetActive(true);
    }

    public void OnJackPotMiniGameClick(GameCode game)
    {
        GameController.Instance.PopupJPHistory.Game = game;
        GameController.Instance.PopupJPHistory.gameObject.SetActive(true);
    }
}
