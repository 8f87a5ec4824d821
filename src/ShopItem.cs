/*
 * One Zen-to-Gold shop entry. ShopPanel fills its index, values, icon and subscription days.
 * CashIn asks the player to confirm, then ShopClient sends PurchaseItem with that index and the
 * loading indicator shows.
 */
using Assets.Kp.Shop;
using UnityEngine;

/// <summary>
/// Class gắn vào item Zen -> Gold
/// </summary>
public class ShopItem : MonoBehaviour
{
    [HideInInspector]
    public int index;

    public UISprite ItemIcon;
    public UILabel Value;
    public UILabel OutValue;
    public UISprite OutIcon;
    public GameObject SubItem;
    public UILabel SubContentLb;
    public void SetGoldIcon(int index)
    {
        // The icon sprite follows the position. Index 9 uses "coins1-0", and any other index uses
        // "coins" plus index+1 clamped to 1..9; for example, 2 gives "coins3" and 12 gives
        // "coins9".
        if (index == 9)
        {
            ItemIcon.spriteName = "coins1-0";
        }
        else
        {
            ItemIcon.spriteName = "coins" + Mathf.Clamp(index + 1, 1, 9);
        }
        ItemIcon.MakePixelPerfect();
        ItemIcon.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
    }

    public void SetValue(long _value)
    {
        Value.text = AppUtils.FormatMoney(_value);
    }

    public void SetOutValue(long _value)
    {
        OutValue.text = AppUtils.FormatMoney(_value);
    }


    public void CashIn()
    {
        string msg = Localization.Get("gold_subscription_confirm");
        // day is -1 until SetSubsciption runs; only 7, 15 and 30 add an extra localized line to
        // the confirmation.
        if (day == 7)
        {
            msg += '\n' + Localization.Get("gold_confirm_1");
        }
        else if (day == 15)
        {
            msg += '\n' + Localization.Get("gold_confirm_2");
        }
        else if (day == 30)
        {
            msg += '\n' + Localization.Get("gold_confirm_3");            
        }
        GameController.showConfirm(false, msg, delegate
         {
		    ShopClient.GetInstance().PurchaseItem(index);
		    GameController.onLoading(true);
         });
    }

    private int day = -1;
    public void SetSubsciption(int day = 0)
    {
        this.day = day;
        // Zero or negative days hide the sub-item and centre the value. For example, 15 shows 15
        // followed by the localized "_day" text and left-aligns the value.
        if (day <= 0)
        {
            SubItem.SetActive(false);
            Value.alignment = NGUIText.Alignment.Center;
        }
        else
        {
            SubContentLb.text = day + Localization.Get("_day");
            SubItem.SetActive(true);
            Value.alignment = NGUIText.Alignment.Left;
        }
    }
}
