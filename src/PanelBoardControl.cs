/*
 * Drives the board-list panel: room and currency toggles, the find, create and quick-play buttons,
 * and the game title. Awake binds each assigned button to a handler, and OnEnable sets the toggles
 * to match GameController.CurrentRoomId and TypeMoneyBet. Choosing a room or currency, or
 * refreshing, stores the choice in GameController, shows the loading state and requests a board
 * list for the current game, room and currency. Find and create open popups held by
 * GameController.Instance, and quick play sends its request directly.
 */
using System;
using UnityEngine;

public class PanelBoardControl : MonoBehaviour
{
    public UIButton btnBinhDan, btnDaiGia, btnTrieuPhu, btnVip;
    public UIButton btnFindBoard, btnQuickPlay, btnCreateBoard;
    public UIButton btnZen, btnGold;
    public UILabel GameNameLb;
    void Awake()
    {
        // Each binding is skipped when its button is unassigned; EventDelegate.Set replaces the
        // button's existing onClick delegates rather than adding to them.
        if (btnBinhDan != null)
            EventDelegate.Set(btnBinhDan.onClick, delegate ()
            {
                onChooseBoardClick(RoomType.BINH_DAN);
            });
        if (btnDaiGia != null)
            EventDelegate.Set(btnDaiGia.onClick, delegate()
            {
                onChooseBoardClick(RoomType.DAI_GIA);
            });
        if (btnTrieuPhu != null)
            EventDelegate.Set(btnTrieuPhu.onClick, delegate()
            {
                onChooseBoardClick(RoomType.TRIEU_PHU);
            });
        if (btnVip != null)
            EventDelegate.Set(btnVip.onClick, delegate()
            {
                onChooseBoardClick(RoomType.VIP);
            });
        if (btnZen != null)
            EventDelegate.Set(btnZen.onClick, delegate()
            {
                onChooseMoneyClick(TypeMoney.Zen);
            });
        if (btnGold != null)
            EventDelegate.Set(btnGold.onClick, delegate()
            {
                onChooseMoneyClick(TypeMoney.Gold);
            });

        if (btnFindBoard != null)
            EventDelegate.Set(btnFindBoard.onClick, delegate()
            {
                onFindBoardClick();
            });
        if (btnQuickPlay != null)
            EventDelegate.Set(btnQuickPlay.onClick, delegate()
            {
                onQuickPlayClick();
            });
        if (btnCreateBoard != null)
            EventDelegate.Set(btnCreateBoard.onClick, delegate()
            {
                onCreateBoardClick();
            });
    }

    void OnEnable()
    {
        // Both currency toggles are cleared before one is set; any value other than Gold,
        // including Unknown, selects Zen. These toggles and the room toggles are used without null
        // checks, so all must be assigned.
        btnGold.GetComponent<UIToggle>().Set(false, true);
        btnZen.GetComponent<UIToggle>().Set(false, true);
        if (GameController.TypeMoneyBet == TypeMoney.Gold)
            btnGold.GetComponent<UIToggle>().Set(true, true);
        else btnZen.GetComponent<UIToggle>().Set(true, true);

        btnBinhDan.GetComponent<UIToggle>().Set(false, true);
        btnDaiGia.GetComponent<UIToggle>().Set(false, true);
        btnTrieuPhu.GetComponent<UIToggle>().Set(false, true);
        btnVip.GetComponent<UIToggle>().Set(false, true);
        // A room id outside the four cases selects BINH_DAN.
        switch (GameController.CurrentRoomId)
        {
            case RoomType.BINH_DAN:
                btnBinhDan.GetComponent<UIToggle>().Set(true, true);
                break;
            case RoomType.DAI_GIA:
                btnDaiGia.GetComponent<UIToggle>().Set(true, true);
                break;
            case RoomType.TRIEU_PHU:
                btnTrieuPhu.GetComponent<UIToggle>().Set(true, true);
                break;
            case RoomType.VIP:
                btnVip.GetComponent<UIToggle>().Set(true, true);
                break;
            default: btnBinhDan.GetComponent<UIToggle>().Set(true, true);
                break;
        }
    }


    public GameCode GameId { get; set; }
    public void SetGameCode(GameCode code, string name)
    {
        GameId = code;
        // A null or empty name falls back to AppUtils.GetGameName(code); either way the title is
        // shown in upper case.
        GameNameLb.text = (string.IsNullOrEmpty(name) ? AppUtils.GetGameName(code) : name).ToUpper();
    }

    public void onChooseBoardClick(RoomType roomId)
    {
        GameController.CurrentRoomId = roomId;
        GameController.onLoading(false);
        // The request pairs the new room with the stored currency, while onChooseMoneyClick pairs
        // the new currency with the stored room.
        MessageSender.MBoardListRequest(GameController.CurrentGameId, roomId, GameController.TypeMoneyBet);
    }
    public void onChooseMoneyClick(TypeMoney moneyCode)
    {
        GameController.TypeMoneyBet = moneyCode;
        GameController.onLoading(false);
        MessageSender.MBoardListRequest(GameController.CurrentGameId, GameController.CurrentRoomId, moneyCode);
    }

    public void onFindBoardClick()
    {
        GameController.Instance.PopupFindBoard.gameObject.SetActive(true);
    }
    public void onCreateBoardClick()
    {
        GameController.Instance.PopupCreateBoard.gameObject.SetActive(true);
    }
    public void onQuickPlayClick()
    {
        MessageSender.MQuickPlay();
    }

    public void onRefresh()
    {
        GameController.onLoading(false);
        MessageSender.MBoardListRequest(GameController.CurrentGameId, GameController.CurrentRoomId, GameController.TypeMoneyBet);
    }
    public void onClose()
    {
        // Only an active panel sets CurrentScreen back to LIST_GAMES, so a second close does
        // nothing.
        if (this.gameObject.activeSelf)
        {
            GameController.CurrentScreen = ScreenCode.LIST_GAMES;
            this.gameObject.SetActive(false);
        }
    }
}
