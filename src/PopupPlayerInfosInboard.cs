/*
 * Fills a player profile popup from a BasePlayerController and keeps that player's id and display
 * name, which the kick, add-friend and gift handlers later send. show must run before those
 * handlers, because they read the stored id. Escape or the close button only hides the popup.
 */
using UnityEngine;

public class PopupPlayerInfosInboard : MonoBehaviour
{
    private int PlayerId
    {
        get;
        set;
    }

    private string PlayerName
    {
        get;
        set;
    }

    public UILabel lblUsername;
    public UILabel lblName;
    public UILabel lblZen;
    public UILabel lblGold;
    public UILabel lblStatusText;
    public UILabel lblRegisterDate;
    public UILabel lblLevel;
    public UILabel lblAchievement;
    public UILabel lblLocation;
    public UILabel lblDeviceOs;

    public UISprite Avatar;
    public UISprite AvatarDefault;

    public UIButton btnMakeFriend;
    public UIButton btnSendBalance;

    public GameObject btnKickOut;

    #region unity events
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
    }
    #endregion

    public void show(BasePlayerController player)
    {
        gameObject.SetActive(true);

        this.lblUsername.text = player.Name;
        this.lblName.text = player.DisplayName;
        this.lblZen.text = "Zen: " + AppUtils.FormatMoney(player.Zen);
        this.lblGold.text = "Gold: " + AppUtils.FormatMoney(player.Gold);
        // An empty status leaves the label blank, and any other status is wrapped in double
        // quotes.
        this.lblStatusText.text = player.StatusText.Length == 0 ? string.Empty : string.Format("\"{0}\"", player.StatusText);
        this.lblRegisterDate.text = Config.GetText("TXT_REGISTER_DATE") + player.RegisterTime;
        this.lblLevel.text = Config.GetText("TXT_LEVEL") + player.Level.ToString();;
        this.lblAchievement.text = Config.GetText("TXT_ACHIEVEMENT") + player.WinTimes + "/" + player.LoseTimes;
        this.lblLocation.text = player.Location;

        string os = string.Empty;
        // Maps the device OS string to a short tag. String comparison is case-sensitive, so any
        // value not listed, including a differently cased one, falls back to EDT.
        if (player.DeviceOs == "ANDROID") os = "AND";
        else if (player.DeviceOs == "WEB") os = "WEB";
        else if (player.DeviceOs == "IOS") os = "IOS";
        else if (player.DeviceOs == "WP8") os = "WP8";
        else if (player.DeviceOs == "WINDOWS") os = "WIN";
        else os = "EDT";
        this.lblDeviceOs.text = os;

        // Kick is offered only for another player whose status is FINISHED, and only when the
        // local player owns the board. Add-friend shows for anyone but oneself.
        this.btnKickOut.SetActive(player.Id != Mine.Id && player.Status == PlayerStatus.FINISHED && Mine.IsBoardOwner);
        this.btnMakeFriend.gameObject.SetActive(player.Id != Mine.Id);

        this.PlayerId = player.Id;
        this.PlayerName = player.DisplayName;
    }

    public void onCloseClick()
    {
        gameObject.SetActive(false);
    }

    public void onKickOutClick()
    {
        string str_msg = Config.GetText("TXT_KICK") + string.Format("\"{0}\"", PlayerName) + Config.GetText("TXT_OUT_BOARD");
        // Runs only if showConfirm invokes it. It hides the popup and then sends the kick for the
        // stored id.
        EndCallback end = delegate()
        {
            this.gameObject.SetActive(false);
            MessageSender.MKickPlayerOutBoard(this.PlayerId);
        };

        GameController.showConfirm(false, str_msg, end, null);
    }

    public void onMakeFriendClick()
    {
        MessageSender.MAddFriend(this.PlayerId);
    }

    public void onAcceptAddFriend()
    {

    }

    /// <summary>
    /// Sends the gift to the stored player and then closes the popup.
    /// </summary>
    void onGiftItemClick(GiftInBoardCode gift_id)
    {
        MessageSender.MSendGift(this.PlayerId, gift_id);
        this.gameObject.SetActive(false);
    }
}
