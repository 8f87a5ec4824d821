/*
 * One player row in an invite list: it shows the name and Zen balance, and clicks on the check
 * control go to the caller's callback. The caller sets the check mark through onSelect.
 */
using UnityEngine;

public class InviteToPlayItem : MonoBehaviour
{
    public GameObject iconChecked;
    public GameObject AvatarDefault;
    public UILabel lblName;
    public UILabel lblBalance;
    public UITexture Avatar;
    EndCallback ActionWhenClick;

    public void show(CPlayer player, EndCallback callback)
    {
        this.lblName.text = AppUtils.formatUsername(player.DisplayName, 9);
        this.lblBalance.text = AppUtils.FormatMoney(player.Balance);
        ActionWhenClick = callback;
        // Each show clears the check icon, so a reused row starts unselected.
        iconChecked.SetActive(false);
    }

    public void onCheckedClick()
    {
        if (ActionWhenClick != null)
        {
            ActionWhenClick();
        }
    }

    public void onSelect(bool selected)
    {
        iconChecked.SetActive(selected);
    }
}
