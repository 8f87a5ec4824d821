/*
 * Shows a friend's formatted name and Zen and Gold balances. It keeps the friend's id and full
 * name so that a click opens the reply popup for that friend.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour
{
    public GameObject AvatarDefault;
    public UILabel lblName;
    public UILabel lblBalanceZen;
    public UILabel lblBalanceGold;
    public UITexture Avatar;

    public int FriendId
    {
        get;
        set;
    }

    public string FriendName
    {
        get;
        set;
    }

    public void show(CPlayer player)
    {
        this.lblName.text = AppUtils.formatUsername(player.DisplayName, 9);
        this.lblBalanceZen.text = AppUtils.FormatMoney(player.Balance);
        this.lblBalanceGold.text = AppUtils.FormatMoney(player.BalanceGold);
        FriendId = player.Id;
        // Stores the full display name, not the shortened label text, for the reply popup.
        FriendName = player.DisplayName;
    }

    public void OnClick()
    {
        GameController.Instance.onOpenPopupReply(FriendId, FriendName);
    }
}
