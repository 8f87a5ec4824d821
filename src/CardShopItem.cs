/*
 * One card purchase entry. init fills its labels and icon and builds RechargeItem. OnClick hands
 * that object to the OnRechargeClick subscriber, if one is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Class gắn vào item Mua thẻ
/// </summary>
public class CardShopItem : MonoBehaviour
{
    public UILabel lbPrice;
    public UILabel lbValue;
    public UISprite ItemIcon;
    public int index;
    public SDKRecharseCoinObject RechargeItem;
    public Action<SDKRecharseCoinObject> OnRechargeClick;

    public void init(int price, int value, int icon_index)
    {
        // The labels show price and value times 1000, while RechargeItem keeps the raw figures.
        // For example, price 20 displays as FormatMoney(20000) but productPrice stays 20.
        lbPrice.text = AppUtils.FormatMoney(price * 1000);
        lbValue.text = AppUtils.FormatMoney(value * 1000);
        // Icon index 9 uses "coins1-0". Any other index uses "coins" plus index+1 clamped to 1..9.
        if (icon_index == 9)
        {
            ItemIcon.spriteName = "coins1-0";
        }
        else
        {
            ItemIcon.spriteName = "coins" + Mathf.Clamp(icon_index + 1, 1, 9);
        }
        ItemIcon.MakePixelPerfect();
        ItemIcon.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

        RechargeItem = new SDKRecharseCoinObject
        {
            mRecharseName = string.Format("Mua {0} Zen", AppUtils.Format(value)),
            mRecharseAmount = value,
            productPrice = price,
            mExtGame = "WelsaLin",
            build_number = GameController.Instance.Version,
            build_version = GameController.Instance.Version
        };
    }

    public void OnClick()
    {
        if (OnRechargeClick != null) OnRechargeClick(RechargeItem);
    }
}
